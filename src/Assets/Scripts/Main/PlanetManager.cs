/*
 * Holds the planet's radius (50) and ceiling (58) and converts between world positions and polar
 * coordinates around this object's centre, with angles measured clockwise from straight up.
 */
using UnityEngine;

public class PlanetManager : MonoBehaviour
{
    public static PlanetManager access;

    // 星球半径
    public static float PlanetR;

    // 半径尖顶
    public static float PlanetCeil;

    private void Awake ()
    {
        access = this;
        PlanetR = 50;
        PlanetCeil = PlanetR + 8;
    }

    // 获取物体在星球的半径
    public float GetTransformR (Transform trans)
    {
        float deltaX = trans.position.x - transform.position.x;
        float deltaY = trans.position.y - transform.position.y;

        return Mathf.Sqrt (deltaX * deltaX + deltaY * deltaY);
    }

    // 获取物体在星球的角度
    public float GetTransformAngle (Transform trans)
    {
        Vector2 deltaPos = (trans.position - transform.position).normalized;
        // Atan2(x, y) gives degrees clockwise from +Y, and results fall in (0, 360], so directly
        // above is 360 and directly left is 270.
        float w = Mathf.Atan2 (deltaPos.x, deltaPos.y) * Mathf.Rad2Deg;
        if (w <= 0)
            w = 360 + w;
        return w;
    }

    // 物体在星球哪个朝向
    public Quaternion GetTransformRotation (Transform trans)
    {
        Vector2 deltaPos = (trans.position - transform.position).normalized;
        float w = Mathf.Atan2 (deltaPos.y, deltaPos.x) * Mathf.Rad2Deg;

        // Subtracting 90 turns the object's local up to point away from the planet centre.
        return Quaternion.AngleAxis (w - 90, Vector3.forward);
    }

    // 获取转换后的位置
    public Vector3 GetTransformPosition (float R, float W)
    {
        Vector3 deltaPos = transform.position;
        // W is in radians, unlike the degrees that GetTransformAngle returns.
        deltaPos.x += Mathf.Sin (W) * R;
        deltaPos.y += Mathf.Cos (W) * R;
        return deltaPos;
    }
}
