using UnityEngine;

public class OrbitBeanBehavior : BeanBehavior
{
    public Vector3 originPos;
    public float eclipse;
    public float orbitSpeed;
    public float r;
    public float startW;
    Vector3 deltaPos;

    protected override void Start()
    {
        base.Start();
    }

    protected override void Movement()
    {
        deltaPos.x = r * Mathf.Sin(Time.time * orbitSpeed + startW);
        deltaPos.y = eclipse * r * Mathf.Cos(Time.time * orbitSpeed + startW);

        transform.position = originPos + deltaPos;
    }
}
