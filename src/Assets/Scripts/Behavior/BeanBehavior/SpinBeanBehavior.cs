using System;
using UnityEngine;

public class SpinBeanBehavior : BeanBehavior
{
    public Vector3 originPos;
    public float spinSpeed;
    float r;
    float currentW;
    Vector3 deltaPos;

    protected override void Start()
    {
        base.Start();
        r = Vector3.Distance(transform.position, originPos);
        float x = transform.position.x - originPos.x;
        float y = transform.position.y - originPos.y;
        currentW = Mathf.Atan2(x, y);

        GameObject trailObj = Instantiate(Resources.Load("Object/Trail/"+LevelManager.access.MapName+"BeanTrail"), transform.position, Quaternion.identity) as GameObject;
        trailObj.transform.SetParent(transform);
        trailRenderer = trailObj.GetComponent<TrailRenderer>();
    }

    protected override void Movement()
    {
        currentW += spinSpeed * Mathf.Deg2Rad * Time.deltaTime;
        deltaPos.x = Mathf.Sin(currentW) * r;
        deltaPos.y = Mathf.Cos(currentW) * r;

        transform.position = originPos + deltaPos;
    }
}
