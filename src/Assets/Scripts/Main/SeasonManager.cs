/*
 * Derives day, month, season and year from the player's total angle each frame after the level
 * starts, and broadcasts SeasonChange with the season name whenever it differs from the last
 * frame's.
 */
using System.Collections.Generic;
using UnityEngine;

public class SeasonManager : MonoBehaviour
{
    public static SeasonManager access;

    // 每移动一度对应的天数
    public float DayPerAngle = 0.08449074f;

    private float day;
    private float month;
    private float season;
    private float year;

    public List<string> Seasons = new List<string> { "Spring", "Summer", "Fall", "Winter" };
    private string lastSeason;

    private void Awake ()
    {
        access = this;
    }

    private void Update ()
    {
        if (!LevelManager.access.hasLevelStarted)
            return;

        CalcParams ();
        CheckSeasonChange ();
    }

    private void CalcParams ()
    {
        // One lap of 360 degrees is about 30.42 days, so month grows by about 1 per lap and each
        // season spans three laps.
        day = PlayerManager.currentW * Mathf.Rad2Deg * DayPerAngle;

        month = day * 12 / 365;

        season = day * 4 / 365;

        year = day / 365;
    }

    // 当季节发生变化，发送广播
    private void CheckSeasonChange ()
    {
        // lastSeason starts null, so the first frame after the level starts also sends the opening
        // season.
        if (lastSeason != Season)
            EventDispatcher.access.sendMessage ("SeasonChange", Season);
        lastSeason = Season;
    }

    public float Day { get => day; }

    public float DayInYear { get => day % 365; }

    public float Month { get => month; }

    public string Season
    {
        get
        {
            // For example, day 100 gives season 1.096 and index 1, Summer.
            int index = Mathf.FloorToInt (season % Seasons.Count);
            return Seasons[index];
        }
    }

    public float Year { get => year; }

    public string GetNextSeason ()
    {
        int index = Mathf.FloorToInt ((season + 1) % Seasons.Count);
        return Seasons[index];
    }
}
