using UnityEngine;

public class MBEBlackyShootingBehavior : MonoBehaviour
{
    public Vector3 targetPos;
    public float targetTime;

    Vector3 direction;
    float speed;

    void Start()
    {
        GetDirectionAndSpeed();
        Destroy(gameObject, 10f);
    }

    void GetDirectionAndSpeed()
    {
        direction = (targetPos - transform.position).normalized;
        speed = (targetPos - transform.position).magnitude / targetTime;
    }

    void Update()
    {
        transform.Translate(direction * speed * Time.deltaTime);
        if (PlanetManager.access.GetTransformR(transform) <= PlanetManager.PlanetR)
        {
            MusicManager.access.PlaySoundEffect("butterfly", Vector3.zero, 0.6f, 1f);
            FXAnimationEmitter.SpawnFX("SmokeSpawn1", transform.position, transform.rotation, 24, 0.3f, ColorManager.access.BlackyColor, false, 0f);
            Destroy(gameObject);
        }

        if (Vector3.Distance(PlayerManager.access.transform.position, transform.position) <= PlayerManager.radius + 0.25f)
        {
            MusicManager.access.PlaySoundEffect("butterfly", Vector3.zero, 0.6f, 1f);
            FXAnimationEmitter.SpawnFX("SmokeSpawn1", transform.position, transform.rotation, 24, 0.3f, ColorManager.access.BlackyColor, false, 0f);
            LevelManager.access.GameOver();
            Destroy(gameObject);
        }
    }
}
