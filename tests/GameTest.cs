using System;
using System.IO;
using System.Linq;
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
        Time.timeScale = 1;
    }

    public void Dispose() => File.Delete(prefs);

    protected static string Run(params string[] lines) => Host.Run(lines);
    protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    protected static void RunUntil(System.Func<bool> done)
    {
        for (int i = 0; i < 3600 && !done(); i++)
            Host.Frames(1);
        Assert.True(done());
    }

    // 测试自己的调用：服务器替身记下本设备已付款，然后在菜单里恢复购买
    protected static void Buy()
    {
        PayServer.Start();
        try
        {
            PayServer.MarkDevicePaid(SystemInfo.deviceUniqueIdentifier);
            Run("click MenuButton", "wait 60", "click PaymentRecoveryButton");
            RunUntil(() => EncryptionManager.access.GetPInfo("p1"));
            Run("click MenuButton", "wait 100");
        }
        finally
        {
            PayServer.Stop();
        }
    }

    protected static int Count(string name) => Engine.objects.Count(go => go.live && go.name == name);
    protected static GameObject Spawn(string path, Vector3 position) =>
        UnityEngine.Object.Instantiate(Resources.Load(path), position, Quaternion.identity) as GameObject;
}
