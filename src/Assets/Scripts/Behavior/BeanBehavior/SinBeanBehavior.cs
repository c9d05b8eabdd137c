using UnityEngine;

public class SinBeanBehavior : BeanBehavior
{
    public float spawnR;
    public float startAngle;

    public float rSpeed = 1;
    public float amp = 1;
    public float sinT;

    float lifeTime;

    Vector3 deltaPos = Vector3.zero;

    protected override void Movement()
    {
        lifeTime += Time.deltaTime;
        float currentAmp = amp * Mathf.Sin(2 * Mathf.PI * (startAngle + lifeTime * rSpeed) / sinT);
        float currentR = spawnR + currentAmp;

        deltaPos.x = Mathf.Sin(startAngle * Mathf.Deg2Rad) * currentR;
        deltaPos.y = Mathf.Cos(startAngle * Mathf.Deg2Rad) * currentR;

        transform.position = PlanetManager.access.transform.position + deltaPos;
    }
}
