/*
 * Runs a collectible's behaviour as coroutine states. It waits until the player comes within
 * energy range, then asks PlayerManager for a ring. Once it has a ring, it follows the player and
 * scans for an unclaimed Blacky, then flies at the one it picks to damage it and explode. Each
 * Start helper stops its coroutine's previous run before starting a new one, so restarting a state
 * never leaves duplicates. If the chosen Blacky disappears, the Whity goes back to following and
 * scanning. An uncollected Whity is destroyed once the player has moved 30 degrees past spawnW.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WhityBehavior : MonoBehaviour
{
    /// <summary>
    /// Angular spawn position, compared with PlayerManager.currentW in the same radian units.
    /// </summary>
    public float spawnW;
    protected int damage = 1;
    protected float radius;
    protected bool Eaten = false;
    /// <summary>
    /// Set to the ring index returned by AssignWhity and used as the base offset above the player's
    /// radius.
    /// </summary>
    protected float baseR;
    /// <summary>
    /// Set to a random value between 1 and 2.5 on collection; it is the low end of the chaseRatio
    /// range.
    /// </summary>
    protected float baseRatio = 1f;
    protected float chaseRatio = 1f;
    protected float maxChaseDist = 1f;
    protected float checkRadius = 6;
    protected TrailRenderer trail;

    /// <summary>
    /// Handles to the running coroutines, kept so each can be stopped before it is restarted.
    /// </summary>
    IEnumerator checkPlayerDistCoroutine;
    IEnumerator chasePlayerCoroutine;
    IEnumerator checkBlackyCoroutine;
    IEnumerator chaseBlackyCoroutine;

    protected virtual void Start()
    {
        radius = transform.localScale.x / 2;
        StartCheckPlayerDist();
    }

    protected void StartCheckPlayerDist()
    {
        if (checkPlayerDistCoroutine != null) StopCoroutine(checkPlayerDistCoroutine);
        checkPlayerDistCoroutine = CheckPlayerDist();
        StartCoroutine(checkPlayerDistCoroutine);
    }

    protected void StartChasePlayer()
    {
        if (chasePlayerCoroutine != null) StopCoroutine(chasePlayerCoroutine);
        chasePlayerCoroutine = ChasePlayer();
        StartCoroutine(chasePlayerCoroutine);
    }

    protected void StartCheckBlacky()
    {
        if (checkBlackyCoroutine != null) StopCoroutine(checkBlackyCoroutine);
        checkBlackyCoroutine = CheckBlacky();
        StartCoroutine(checkBlackyCoroutine);
    }

    protected void StartChaseBlacky(BlackyBehavior master)
    {
        if (chasePlayerCoroutine != null) StopCoroutine(chasePlayerCoroutine);
        if (checkBlackyCoroutine != null) StopCoroutine(checkBlackyCoroutine);
        if (chaseBlackyCoroutine != null) StopCoroutine(chaseBlackyCoroutine);
        chaseBlackyCoroutine = chaseBlacky(master);
        StartCoroutine(chaseBlackyCoroutine);
    }

    IEnumerator CheckPlayerDist()
    {
        while (!Eaten)
        {
            // A -1 from AssignWhity counts as a refusal, and the distance check repeats next
            // frame.
            if (Vector3.Distance(PlayerManager.access.transform.position, transform.position) <= PlayerManager.energyRadius)
            {
                float ringIndex = PlayerManager.access.AssignWhity(transform);

                if (ringIndex != -1)
                {
                    baseR = ringIndex;
                    baseRatio = Random.Range(1f, 2.5f);
                    Eaten = true;
                    MusicManager.access.PlaySoundEffect("litup2C6", Vector3.zero, 0.6f, 1);
                    SpawnRingExpand(5, 0.05f, ColorManager.access.WhityColor);
                    StartChasePlayer();
                    StartCheckBlacky();
                    yield break;
                }
            }
            // 30 degrees is about 0.524 radians, so with spawnW 1.0 the Whity is destroyed once
            // currentW passes about 1.524; this check runs whether or not the player is in range.
            if (PlayerManager.currentW > spawnW + 30 * Mathf.Deg2Rad)
            {
                Destroy(gameObject);
                yield break;
            }
            yield return null;
        }
    }

    protected virtual IEnumerator ChasePlayer()
    {
        Vector3 velocity = Vector3.zero;
        float chaseR = 2f;

        while (true)
        {
            chaseRatio = PlayerManager.currentR.Remap(PlanetManager.PlanetR,
                            PlanetManager.PlanetCeil, baseRatio, baseRatio + 1);
            chaseR = baseR + chaseRatio.Remap(1, 2, 0, 1);
            var targetPos = PlanetManager.access.GetTransformPosition(PlayerManager.currentR + chaseR, PlayerManager.currentW);
            transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, chaseRatio * maxChaseDist);
            yield return null;
        }
    }


    private IEnumerator CheckBlacky()
    {
        // Scanning begins 0.1 seconds after the Whity starts following the player.
        yield return new WaitForSeconds(0.1f);
        while (true)
        {
            // Only colliders on the Blacky layer within checkRadius are candidates.
            Collider2D[] blackies = Physics2D.OverlapCircleAll(transform.position, checkRadius, 1 << LayerMask.NameToLayer("Blacky"));

            // Among Blackies whose aimedWhity is null, the highest level wins and ties go to the
            // lowest id; for example, from levels 2 (id 5), 3 (id 9) and 3 (id 4), it picks level
            // 3, id 4.
            int masterBroIndex = -1;
            int masterID = int.MaxValue;
            int masterLevel = 0;

            for (int i = 0; i < blackies.Length; i++)
            {
                if (blackies[i].GetComponent<BlackyBehavior>() != null)
                {
                    var bro = blackies[i].GetComponent<BlackyBehavior>();
                    if (bro.aimedWhity == null)
                    {
                        if (bro.level > masterLevel)
                        {
                            masterLevel = bro.level;
                            masterID = bro.id;
                            masterBroIndex = i;
                        }
                        else if (bro.level == masterLevel && bro.id < masterID)
                        {
                            masterID = bro.id;
                            masterBroIndex = i;
                        }
                    }
                }
            }

            if (masterBroIndex != -1)
            {
                var master = blackies[masterBroIndex].GetComponent<BlackyBehavior>();
                // Setting aimedWhity claims the Blacky so other Whities skip it; StartChaseBlacky
                // then stops this scan and the player chase.
                master.aimedWhity = transform;
                StartChaseBlacky(master);
            }

            yield return null;
        }
    }

    protected virtual IEnumerator chaseBlacky(BlackyBehavior master)
    {
        Vector3 velocity = Vector3.zero;
        float cRatio = 1;
        float cTime = 0.5f;
        while (true)
        {
            if (master != null)
            {
                // The smoothing time counts down to zero over half a second, so the Whity closes
                // in faster the longer the chase lasts.
                cRatio = Mathf.Max(0, cRatio - Time.deltaTime / cTime);
                transform.position = Vector3.SmoothDamp(transform.position, master.transform.position, ref velocity, cRatio);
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
                // The target was destroyed, so the Whity goes back to following the player and
                // scanning.
                StartChasePlayer();
                StartCheckBlacky();
                yield break;
            }
            yield return null;
        }
    }

    private Transform SpawnRingExpand(float endSize, float duration, Color color)
    {
        // Loads the prefab from Resources on every call and sets it to grow from size 3 to endSize
        // over duration; CheckPlayerDist ignores the returned transform.
        var ring = Instantiate(Resources.Load("Effects/PrefebEffects/RingExpand"), transform.position, Quaternion.identity) as GameObject;
        var ringEffect = ring.GetComponent<RingExpandEffect>();
        ringEffect.startSize = 3;
        ringEffect.endSize = endSize;
        ringEffect.duration = duration;
        ringEffect.ringColor = color;
        return ring.transform;
    }

}
