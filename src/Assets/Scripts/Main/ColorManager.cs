using UnityEngine;

public class ColorManager : MonoBehaviour
{
    public static ColorManager access;

    // 各种豆子的颜色，在场景中设定
    public Color WhityColor;
    public Color PinkyColor;
    public Color BlackyColor;
    public Color BlueyColor;

    private void Awake ()
    {
        access = this;
    }
}
