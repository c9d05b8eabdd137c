using UnityEngine;

public class MBEChaseBlackyBehavior : ChaseBlackyBehavior
{
    TrailRenderer TailShadow;
    protected override void Start()
    {
        base.Start();
        TailShadow = transform.Find("TailShadow").GetComponent<TrailRenderer>();
    }
    protected override void SyncParams()
    {
        radius = transform.localScale.x / 2;
        trail.widthMultiplier = transform.localScale.x;
        trail.time = ExtensionMethods.Remap(level, 1, maxLevel, 0.2f, 0.8f);

        TailShadow.widthMultiplier = transform.localScale.x;
        TailShadow.time = ExtensionMethods.Remap(level, 1, maxLevel, 0.3f, 1.0f);
        transform.rotation = PlanetManager.access.GetTransformRotation(transform);
    }

    void AlignWithSpeedDirection(Vector3 targetPos)
    {
        Vector2 dir = (targetPos - transform.position).normalized;
        float dirDeg = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(dirDeg, Vector3.forward);
    }
}
