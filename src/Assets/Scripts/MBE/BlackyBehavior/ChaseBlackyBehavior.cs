using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ChaseBlackyBehavior : BlackyBehavior
{
    protected TrailRenderer trail;

    IEnumerator chasePlayerCoroutine;
    IEnumerator checkBroCoroutine;
    IEnumerator chaseMasterCoroutine;

    protected int maxLevel = 10;

    float chaseRatio = 1;
    float maxChaseDist = 3;
    float chaseTime = 30;
    float maxChaseTime = 25;
    float checkRadius = 5;

    protected override void Start()
    {
        level = 1;
        base.Start();
        trail = transform.Find("Tail").GetComponent<TrailRenderer>();
        StartChasePlayer();
        StartCheckBro();
    }
    protected override void SyncParams()
    {
        base.SyncParams();
        trail.widthMultiplier = transform.localScale.x;
        trail.time = ExtensionMethods.Remap(level, 1, maxLevel, 0.3f, 0.8f);
    }

    void StartChasePlayer()
    {
        if (chasePlayerCoroutine != null)
        {
            StopCoroutine(chasePlayerCoroutine);
        }
        chasePlayerCoroutine = ChasePlayer();
        StartCoroutine(chasePlayerCoroutine);
    }
    void StartCheckBro()
    {
        if (checkBroCoroutine != null)
        {
            StopCoroutine(checkBroCoroutine);
        }
        checkBroCoroutine = CheckBro();
        StartCoroutine(checkBroCoroutine);
    }
    void StartChaseMaster(ChaseBlackyBehavior master)
    {
        if (chasePlayerCoroutine != null)
        {
            StopCoroutine(chasePlayerCoroutine);
        }
        if (checkBroCoroutine != null)
        {
            StopCoroutine(checkBroCoroutine);
        }
        if (chaseMasterCoroutine != null)
        {
            StopCoroutine(chaseMasterCoroutine);
        }
        chaseMasterCoroutine = chaseMasterBro(master);
        StartCoroutine(chaseMasterCoroutine);
    }

    IEnumerator ChasePlayer()
    {
        Vector3 velocity = Vector3.zero;
        float chaseR = 2f;
        while (true)
        {
            chaseRatio = Mathf.Max(0, chaseRatio - Time.deltaTime / chaseTime);
            chaseR = chaseRatio.Remap(1, 0, 2, 0);
            var targetPos = PlanetManager.access.GetTransformPosition(PlayerManager.currentR + chaseR, PlayerManager.currentW);

            transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, chaseRatio * maxChaseDist);
            yield return null;
        }

    }
    IEnumerator CheckBro()
    {
        yield return new WaitForSeconds(.1f);
        while (true)
        {
            Collider2D[] bros = Physics2D.OverlapCircleAll(transform.position, checkRadius, 1 << LayerMask.NameToLayer("Blacky"));
            int masterBroIndex = -1;
            int masterID = int.MaxValue;
            for (int i = 0; i < bros.Length; i++)
            {
                if (bros[i].GetComponent<ChaseBlackyBehavior>() != null)
                {
                    ChaseBlackyBehavior chaseBro = bros[i].GetComponent<ChaseBlackyBehavior>();
                    if (chaseBro.id < masterID && chaseBro.id < id)
                    {
                        masterBroIndex = i;
                        masterID = chaseBro.id;
                    }
                }
            }

            if (masterBroIndex != -1)
            {
                ChaseBlackyBehavior masterBro = bros[masterBroIndex].GetComponent<ChaseBlackyBehavior>();
                StartChaseMaster(masterBro);
            }
            yield return null;

        }
    }
    IEnumerator chaseMasterBro(ChaseBlackyBehavior master)
    {
        Vector3 velocity = Vector3.zero;
        float cRatio = 1;  // 1 - 0
        float cTime = 2;
        while (true)
        {
            if (master != null)
            {
                cRatio = Mathf.Max(0, cRatio - Time.deltaTime / cTime);
                transform.position = Vector3.SmoothDamp(transform.position, master.transform.position, ref velocity, cRatio);
                if (cRatio <= 0)
                {
                    master.AddLevel(level);
                    Destroy(gameObject);
                }
            }
            else
            {
                StartChasePlayer();
                StartCheckBro();
                yield break;
            }
            yield return null;
        }

    }
    public void AddLevel(int addLevel)
    {
        level = Mathf.Min(maxLevel, level + addLevel);
        chaseTime = ExtensionMethods.Remap(level, 1, maxLevel, maxChaseTime, 10f);
        ChangeSize();
    }
    public override void Damage(int decLevel)
    {
        level = Mathf.Max(0, level - decLevel);
        chaseTime = ExtensionMethods.Remap(level, 1, maxLevel, maxChaseTime, 10f);
        chaseRatio = Mathf.Min(1f, chaseRatio + (1 - chaseRatio) * 0.5f);
        EffectManager.access.StartCoroutine(EffectSpawner.SpawnPrefabEffect("BlackyExplode", 1, transform.position));
        ChangeSize();
    }
}
