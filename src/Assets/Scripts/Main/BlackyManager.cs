using UnityEngine;

public class BlackyManager : MonoBehaviour
{
    public static BlackyManager access;

    private int blackyID;

    private void Awake ()
    {
        access = this;
    }

    // 每个新的黑豆获得递增的 id
    public int GetBlackyID ()
    {
        return blackyID++;
    }
}
