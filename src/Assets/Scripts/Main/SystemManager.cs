/*
 * At startup sets a 1440-wide fullscreen resolution keeping the device's aspect ratio, a 60 fps
 * target with vertical sync off, and single-touch input.
 */
using UnityEngine;

public class SystemManager : MonoBehaviour
{
    private void Awake ()
    {
        ResolutionAndFrameRateSetting ();
        TouchSetting ();
    }

    /// <summary>
    /// 设置分辨率和帧率
    /// </summary>
    private void ResolutionAndFrameRateSetting ()
    {
        // 设备屏幕的宽高比
        float deviceWidth = Screen.width;
        float deviceHeight = Screen.height;

        // 设置分辨率
        int standardWidth = 1440;
        // For a 1080 by 2340 screen the height becomes 3120.
        int standardHeight = Mathf.RoundToInt (standardWidth * deviceHeight / deviceWidth);
        Screen.SetResolution (standardWidth, standardHeight, true, 0);

        // 设置目标帧率为 60
        Application.targetFrameRate = 60;

        // 关闭垂直同步
        QualitySettings.vSyncCount = 0;
    }

    private void TouchSetting ()
    {
        // 禁用多点触摸
        Input.multiTouchEnabled = false;
    }
}
