using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// 各项工作所依赖的规则
public class RulesTest : GameTest
{
    [Fact]
    public void FramesSortInNaturalOrder()
    {
        var names = new List<string> { "10", "2", "a10", "1", "a9", "b" };
        Assert.Equal(new[] { "1", "2", "10", "a9", "a10", "b" }, names.OrderBy(n => n, new AlphanumComparatorFast()).ToArray());
    }

    [Fact]
    public void SpringOvershootsThenSettlesOnTheTarget()
    {
        var spring = new NumericSpring(1, 15, 0.01f, 0.001f);
        spring.SetTargetValue(1.5f);
        float[] values = Enumerable.Range(0, 30).Select(i => spring.DampingUpdate(1 / 60f)).ToArray();
        Assert.True(values.Max() > 1.5f);
        Assert.Equal(1.5f, values.Last());
    }

    [Fact]
    public void EventsReachEveryHandlerInOrderWithTheirArguments()
    {
        Host.Start("Earth");
        var heard = new List<string>();
        EventDispatcher.access.addEventHandler("Test", arg => heard.Add("a" + arg[0]));
        EventDispatcher.access.addEventHandler("Test", arg => heard.Add("b" + arg[0]), -1);
        EventDispatcher.access.sendMessage("Test", "x");
        EventDispatcher.access.sendMessage("Nobody", "y");
        Assert.Equal(new[] { "ax", "bx" }, heard);
    }

    [Fact]
    public void QuickBeansRaiseThePitchUpToTwoAndAHalfAndASecondResetsIt()
    {
        Host.Start("Earth");
        Run("click StartButton");
        AudioSource bean = MusicManager.access.BeanAudioSource;
        MusicManager.access.PlayBeanAudio("bean4");
        Assert.Equal(1.5f, bean.pitch);
        MusicManager.access.PlayBeanAudio("bean4");
        Assert.Equal(1.6f, bean.pitch, 3);
        for (int i = 0; i < 12; i++)
            MusicManager.access.PlayBeanAudio("bean4");
        Assert.Equal(2.5f, bean.pitch);
        Run("wait 61");
        MusicManager.access.PlayBeanAudio("bean4");
        Assert.Equal(1.5f, bean.pitch);
    }

    [Fact]
    public void PurchaseRecordHoldsOnlyForThisDeviceAndKey()
    {
        Host.Start("Earth");
        EncryptionManager purchases = EncryptionManager.access;
        Assert.False(purchases.GetPInfo("p1"));
        PlayerPrefs.SetString("p1", "True");
        Assert.False(purchases.GetPInfo("p1"));
        purchases.SetPInfo("p1");
        Assert.True(purchases.GetPInfo("p1"));
        PlayerPrefs.SetString("p2", PlayerPrefs.GetString("p1"));
        Assert.False(purchases.GetPInfo("p2"));
    }
}
