using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;

public class BeanBehavior : MonoBehaviour
{
    float radius;
    Transform player;
    public SpriteRenderer sprite;
    public SpriteRenderer halo;
    protected TrailRenderer trailRenderer;

    Vector3 chaseVelocity = Vector3.zero;

    bool Eaten = false;
    bool ZenChase = false;

    int playerLastCycle;
    float playerLastAngle;
    bool playerLastAnglePassed;

    bool Passed = false;

    protected virtual void Awake()
    {
        radius = transform.localScale.x / 2;
        if (sprite == null)
        {
            sprite = transform.Find("SolidCircle").GetComponent<SpriteRenderer>();
        }
        if (halo == null)
        {
            halo = transform.Find("Halo").GetComponent<SpriteRenderer>();
        }
    }
    protected virtual void Start()
    {
        player = PlayerManager.access.transform;
        float transformAngle = PlanetManager.access.GetTransformAngle(transform);
        playerLastCycle = Mathf.FloorToInt(PlayerManager.currentW * Mathf.Rad2Deg / 360);
        playerLastAngle = PlayerManager.currentW * Mathf.Rad2Deg % 360;
        playerLastAnglePassed = playerLastAngle >= transformAngle;
    }

    void Update()
    {
        if (ZenChase) return;
        CheckPlayerDist();
        if (!Eaten)
        {
            Movement();
            if (!Passed) { CheckPlayerPass(); }
        }
        else
        {
            ChasePlayer();
        }

    }

    void CheckPlayerDist()
    {
        if (!Eaten && Vector3.Distance(player.position, transform.position) <= PlayerManager.energyRadius + radius)
        {
            Eaten = true;
            transform.SetParent(player);
        }
    }
    void CheckPlayerPass()
    {
        float transformAngle = PlanetManager.access.GetTransformAngle(transform);
        int playerCurrentCycle = Mathf.FloorToInt(PlayerManager.currentW * Mathf.Rad2Deg / 360);
        float playerCurrentAngle = PlayerManager.currentW * Mathf.Rad2Deg % 360;

        if (playerCurrentCycle == playerLastCycle)
        {

            if (!playerLastAnglePassed && playerCurrentAngle >= transformAngle && Mathf.Abs(playerCurrentAngle - transformAngle) < 1f)
            {
                Passed = true;
                if (!LevelManager.access.Zenmode) { StartCoroutine(turn()); }
                else { StartZenChase(); }
            }
        }
        else
        {
            float calTransformAngle = transformAngle < 360 ? transformAngle : transformAngle + 360;
            if (playerLastAngle <= calTransformAngle && playerCurrentAngle >= calTransformAngle
                || (playerLastAngle >= calTransformAngle && playerCurrentAngle >= calTransformAngle && Mathf.Abs(playerCurrentAngle - calTransformAngle) < .5f))
            {
                Passed = true;
                if (!LevelManager.access.Zenmode) { StartCoroutine(turn()); }
                else { StartZenChase(); }
            }
        }

        playerLastCycle = playerCurrentCycle;
        playerLastAngle = playerCurrentAngle;
        playerLastAnglePassed = playerCurrentAngle >= transformAngle;
    }
    void ChasePlayer()
    {
        transform.localPosition = Vector3.SmoothDamp(transform.localPosition, Vector3.zero, ref chaseVelocity, 0.1f);

        if (Vector3.Distance(player.position, transform.position) <= PlayerManager.radius)
        {
            EffectManager.access.StartCoroutine(EffectSpawner.SpawnPrefabEffect("BeanBurst", 0.5f, transform.position));
            MusicManager.access.PlayBeanAudio("bean4", .3f);
            Destroy(gameObject);
        }
    }

    protected virtual void Movement()
    {

    }

    IEnumerator turn(float delay = 1f)
    {
        yield return new WaitForSeconds(delay);
        if (Eaten) { yield break; }
        halo.enabled = false;
        if (trailRenderer != null)
        {
            trailRenderer.enabled = false;
        }
        StartCoroutine(ColorLerp.SpriteColorLerp(sprite, sprite.color, ColorManager.access.BlackyColor, 1f, OnTurn));
        MusicManager.access.PlaySoundEffect("turn", transform.position, .1f, 2.5f);
    }

    void OnTurn()
    {
        string blacky = UnityEngine.Random.value > 0.5f ? "WanderBlacky" : "ChaseBlacky";
        Instantiate(Resources.Load("Object/Blacky/"+LevelManager.access.MapName+"/" + blacky), transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    void StartZenChase()
    {
        ZenChase = true;
        if (trailRenderer == null)
        {
            GameObject trailObj = Instantiate(Resources.Load("Object/Trail/"+LevelManager.access.MapName+"BeanTrail"), transform.position, Quaternion.identity) as GameObject;
            trailObj.transform.SetParent(transform);
            trailRenderer = trailObj.GetComponent<TrailRenderer>();
            trailRenderer.time = 0.1f;
        }
        StartCoroutine(ZenmodeChase());
    }
    IEnumerator ZenmodeChase()
    {
        Vector3 velocity = Vector3.zero;
        float chaseRatio = 1f;
        float chaseR = 0;
        float baseChaseR = UnityEngine.Random.Range(0f, 3f);
        float chaseTime = UnityEngine.Random.Range(1f, 5f);

        while (true)
        {
            chaseRatio = Math.Max(0, chaseRatio - Time.deltaTime / chaseTime);
            chaseR = chaseRatio.Remap(1, 0, baseChaseR, 0);
            var targetPos = PlanetManager.access.GetTransformPosition(PlayerManager.currentR + chaseR, PlayerManager.currentW);

            transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, chaseRatio);
            if (chaseRatio <= 0)
            {
                EffectManager.access.StartCoroutine(EffectSpawner.SpawnPrefabEffect("BeanBurst", 0.5f, transform.position));
                MusicManager.access.PlayBeanAudio("bean4", .3f);
                Destroy(gameObject);
            }
            yield return null;
        }
    }
}
