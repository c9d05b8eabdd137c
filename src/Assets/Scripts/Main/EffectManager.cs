using UnityEngine;

public class EffectManager : MonoBehaviour
{
    public static EffectManager access;

    // 特效协程挂在这里，不随产生特效的物体销毁
    private void Awake ()
    {
        access = this;
    }
}
