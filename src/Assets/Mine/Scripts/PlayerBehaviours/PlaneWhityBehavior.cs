/*
 * A Whity variant that turns to face its movement. It starts rotated to match its place on the
 * planet. Its two chase coroutines repeat the base class steps and call AlignWithSpeedDirection
 * every frame, both while following the player and while flying at a Blacky.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlaneWhityBehavior : WhityBehavior
{

    protected override void Start()
    {
        base.Start();
        // PlanetManager supplies the starting rotation, so the object matches its position before
        // any chase begins.
        transform.rotation = PlanetManager.access.GetTransformRotation(transform);
    }

    protected override IEnumerator ChasePlayer()
    {
        Vector3 velocity = Vector3.zero;
        float chaseR = 2f;

        while (true)
        {
            // chaseRatio comes from the player's currentR through Remap with the
            // PlanetR..PlanetCeil and baseRatio..baseRatio+1 ranges; it widens the follow offset
            // and scales the SmoothDamp time, so a larger ratio makes the follow lag more.
            chaseRatio = PlayerManager.currentR.Remap(PlanetManager.PlanetR,
                            PlanetManager.PlanetCeil, baseRatio, baseRatio + 1);
            chaseR = baseR + chaseRatio.Remap(1, 2, 0, 1);
            var targetPos = PlanetManager.access.GetTransformPosition(PlayerManager.currentR + chaseR, PlayerManager.currentW);
            transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, chaseRatio * maxChaseDist);
            AlignWithSpeedDirection(PlayerManager.access.transform.position);
            yield return null;
        }
    }

    protected override IEnumerator chaseBlacky(BlackyBehavior master)
    {
        Vector3 velocity = Vector3.zero;
        float cRatio = 1;
        float cTime = 0.5f;
        while (true)
        {
            if (master != null)
            {
                // cRatio drops from 1 to 0 over cTime, so SmoothDamp's smoothing time shrinks and
                // the approach speeds up; at 60 fps it falls by about 0.033 per frame.
                cRatio = Mathf.Max(0,cRatio - Time.deltaTime / cTime);
                transform.position = Vector3.SmoothDamp(transform.position, master.transform.position, ref velocity, cRatio);
                AlignWithSpeedDirection(master.transform.position);
                // Once inside the Blacky's radius it deals damage, plays the sound and explosion
                // effect, and destroys itself.
                if (Vector3.Distance(master.transform.position, transform.position) <= master.radius)
                {
                    master.Damage(damage);
                    MusicManager.access.PlaySoundEffect("smash3", transform.position, 0.5f, 2.5f);
                    EffectManager.access.StartCoroutine(EffectSpawner.SpawnPrefabEffect("WhityExplode", 1f, transform.position));
                    Destroy(gameObject);
                }
            }
            else
            {
                // When the target is gone, following the player and scanning for Blackies both
                // start again.
                StartChasePlayer();
                StartCheckBlacky();
                yield break;
            }
            yield return null;
        }
    }

    private void AlignWithSpeedDirection(Vector3 targetPos)
    {
        // Only x and y of the direction are used; the Atan2 angle rotates the object about z so
        // its local x axis points at the target.
        Vector2 direction = (targetPos - transform.position).normalized;
        float deg = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(deg, Vector3.forward);
    }

}
