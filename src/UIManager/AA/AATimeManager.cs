using System;
using System.Globalization;
using UnityEngine;

public class AATimeManager : MonoBehaviour
{
    public static AATimeManager access;

    private void Awake()
    {
        access = this;
    }

    // 累计当天的游戏时长（秒）
    private void Update()
    {
        string today = Today();
        float played = PlayedTime(today) + Time.deltaTime;
        PlayerPrefs.SetString("last_datetime", today);
        PlayerPrefs.SetFloat("sum_online_time", played);
    }

    // 今日剩余游戏时间（秒）：游客60分钟，未成年人90分钟，成年人不限
    public int RemainingTime(AAUserType type)
    {
        if (type == AAUserType.ADULT)
            return int.MaxValue;

        int limit = (type == AAUserType.VISITOR || type == AAUserType.NULL) ? 60 * 60 : 90 * 60;
        return Math.Max(0, (int)(limit - PlayedTime(Today())));
    }

    private string Today()
    {
        return DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }

    // 记录的日期不是今天则从0开始
    private float PlayedTime(string today)
    {
        if (PlayerPrefs.GetString("last_datetime") != today)
            return 0;
        return PlayerPrefs.GetFloat("sum_online_time");
    }
}
