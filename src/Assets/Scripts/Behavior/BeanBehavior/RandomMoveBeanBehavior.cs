using UnityEngine;

public class RandomMoveBeanBehavior : BeanBehavior
{
    public Vector3 targetPos;
    Vector3 originPos;
    public float moveRange = 1.5f;
    float smoothTime = 0.3f;
    Vector3 velocity = Vector3.zero;

    protected override void Start()
    {
        base.Start();
        originPos = transform.position;
        targetPos = originPos;
    }

    protected override void Movement()
    {
        transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, smoothTime);
        if (Vector3.Distance(transform.position, targetPos) < 0.01f)
        {
            targetPos = originPos + (Vector3)Random.insideUnitCircle * moveRange;
        }
    }
}
