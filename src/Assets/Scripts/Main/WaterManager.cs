/*
 * Exposes this object's SpriteRenderer through the static waterSP, set in Awake.
 */
using UnityEngine;

public class WaterManager : MonoBehaviour
{
    public static WaterManager access;

    public static SpriteRenderer waterSP;

    private void Awake ()
    {
        access = this;
        waterSP = GetComponent<SpriteRenderer> ();
    }
}
