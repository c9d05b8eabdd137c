using System;
using UnityEngine;

public class JumpingBeanBehavior : BeanBehavior
{
    public float Vi;
    public float spawnR;
    public float currentW;
    float currentRSpeed;

    public float jumpHeight = 3f;
    float fallAcc = 15;
    bool Grounded = true;

    protected override void Start()
    {
        base.Start();
        GameObject trailObj = Instantiate(Resources.Load("Object/Trail/"+LevelManager.access.MapName+"BeanTrail"), transform.position, Quaternion.identity) as GameObject;
        trailObj.transform.SetParent(transform);
        trailRenderer = trailObj.GetComponent<TrailRenderer>();
    }

    protected override void Movement()
    {
        if (Grounded)
        {
            // v = sqrt(2gh)
            currentRSpeed = Mathf.Sqrt(2 * fallAcc * jumpHeight);
        }
        else
        {
            currentRSpeed -= fallAcc * Time.deltaTime;
        }
        float dR = currentRSpeed * Time.deltaTime;

        float currentR = Mathf.Max(PlanetManager.PlanetR, PlanetManager.access.GetTransformR(transform) + dR);
        Grounded = currentR == PlanetManager.PlanetR;
        currentW += Time.deltaTime * Vi;
        float x = Mathf.Sin(currentW) * currentR;
        float y = Mathf.Cos(currentW) * currentR;
        transform.position = PlanetManager.access.transform.position + new Vector3(x, y, 0);
    }
}
