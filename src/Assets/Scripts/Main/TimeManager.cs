/*
 * Before the level starts, runs two repeating timers of 1.25 and about 0.417 seconds and reports
 * how long remains until each one next wraps.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public static TimeManager access;

    // 提示周期
    public float Cycle = 1 + 0.25f;
    public float minCycle = 1f / 3 + 1f / 12;

    public float cycleTime;
    public float minCycleTime;

    private void Awake ()
    {
        access = this;
    }

    private void Update ()
    {
        // 游戏开始时候就不进行计时
        if (LevelManager.access.hasLevelStarted)
            return;

        // 播放小提示的周期
        cycleTime += Time.deltaTime;
        // Subtracting the period instead of resetting keeps the overshoot, so wraps stay on
        // schedule.
        if (cycleTime > Cycle)
            cycleTime -= Cycle;

        // 播放特大提示的周期
        minCycleTime += Time.deltaTime;
        if (minCycleTime > minCycle)
            minCycleTime -= minCycle;
    }

    public float GetTimeToNextCycle ()
    {
        return Cycle - cycleTime;
    }

    public float GetTimeToNextMinCycle ()
    {
        return minCycle - minCycleTime;
    }
}
