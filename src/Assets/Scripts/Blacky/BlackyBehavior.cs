using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BlackyBehavior : MonoBehaviour
{
    public int id;
    public float radius = .5f;
    public int level = 1;

    public Transform aimedWhity;

    protected IEnumerator lerpSizeCoroutine;
    void Awake()
    {
        id = BlackyManager.access.GetBlackyID();
    }
    protected virtual void Start()
    {
        ChangeSize();
    }
    protected virtual void ChangeSize()
    {
        if (lerpSizeCoroutine != null)
        {
            StopCoroutine(lerpSizeCoroutine);
        }
        float scalePerLevel = 0.5f;
        float scale = 0.5f + level * scalePerLevel;
        lerpSizeCoroutine = SizeLerp.LerpSize(transform, transform.localScale.x, scale, 0.5f, 15, 0.01f);
        StartCoroutine(lerpSizeCoroutine);
    }

    protected virtual void Update()
    {
        CheckStatus();
        SyncParams();
    }
    protected virtual void SyncParams()
    {
        radius = transform.localScale.x / 2;
    }

    protected virtual void CheckStatus()
    {
        if (level == 0) { Destroy(gameObject); }

        if (Vector3.Distance(PlayerManager.access.transform.position, transform.position) <= PlayerManager.radius)
        {
            EffectManager.access.StartCoroutine(EffectSpawner.SpawnPrefabEffect("BlackyExplode", 1, transform.position));
            LevelManager.access.GameOver();
            Destroy(gameObject);
        }
    }

    public virtual void Damage(int decLevel)
    {
        level = Mathf.Max(0, level - decLevel);
        EffectManager.access.StartCoroutine(EffectSpawner.SpawnPrefabEffect("BlackyExplode", 1, transform.position));
    }
}
