using System;
using System.IO;
using UnityEngine;
using Xunit;

// 每个测试：新的存档文件、固定的随机种子，然后通过 example 载入场景
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.GetTempFileName();

    protected GameTest()
    {
        PlayerPrefs.path = prefs;
        UnityEngine.Random.InitState(1);
    }

    public void Dispose() => File.Delete(prefs);

    protected static string Run(params string[] lines) => Host.Run(lines);
    protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
}

public class SplashTest : GameTest
{
    [Fact]
    public void SplashFadesEachImageThenLoadsEarth()
    {
        Host.Start("Splash");
        Assert.Contains("SplashImage1  (0.00, 0.00)  image alpha 1.00", Run("wait 60", "show SplashImage1"));
        Assert.Contains("== Earth", Run("wait 400", "show Canvas"));
    }
}
