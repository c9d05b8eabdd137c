using UnityEngine;

public class ItemManager : MonoBehaviour
{
    public static ItemManager access;

    // 新面豆在玩家前方的角度
    public float PinkySpawnAngle = 60f;

    private void Awake ()
    {
        access = this;
    }

    // 在玩家前方的星球上生成新的面豆
    public void CallSpawnPinky ()
    {
        Object pinky = Resources.Load ("Object/Pinky/" + LevelManager.access.MapName + "Pinky");
        Vector3 position = PlanetManager.access.GetTransformPosition (PlanetManager.PlanetR + 2, PlayerManager.currentW + PinkySpawnAngle * Mathf.Deg2Rad);
        Instantiate (pinky, position, Quaternion.identity);
    }
}
