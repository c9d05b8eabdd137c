using System.Linq;
using UnityEngine;
using Xunit;

public class SystemTest : GameTest
{
    [Fact]
    public void SystemManagerSetsTheResolutionFrameRateAndTouch()
    {
        Screen.width = 720;
        Screen.height = 1600;
        Host.Start("Earth");
        Assert.Contains("1440x3200", Run("show Canvas"));
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.False(Input.multiTouchEnabled);
    }

    [Fact]
    public void HintTimersCycleBeforeTheStartAndFreezeAfter()
    {
        Host.Start("Earth");
        Run("wait 90");
        TimeManager timer = TimeManager.access;
        Assert.Equal(1.0f, timer.GetTimeToNextCycle(), 2);
        Assert.Equal(1f / 6, timer.GetTimeToNextMinCycle(), 2);
        Run("click StartButton", "wait 60");
        float next = timer.GetTimeToNextCycle(), nextMin = timer.GetTimeToNextMinCycle();
        Run("wait 30");
        Assert.Equal(next, timer.GetTimeToNextCycle());
        Assert.Equal(nextMin, timer.GetTimeToNextMinCycle());
    }

    [Fact]
    public void SoundEffectsPlayOnPooledSourcesThatReturnAfterTheClip()
    {
        Host.Start("Earth");
        Run("wait 1");
        var pool = GameobjectPooler.current;
        pool.queueAudioSources.Clear();
        MusicManager.access.PlaySoundEffect("smash3", Vector3.one, 0.5f, 2.5f, 0.2f);
        var source = Get<AudioSource>("AudioSource");
        Assert.Equal("sfx-smash3", source.clip.name);
        Assert.Equal(0.5f, source.volume);
        Assert.Equal(2.5f, source.pitch);
        Assert.False(source.isPlaying);
        Run("wait 15");
        Assert.True(source.isPlaying);
        Assert.True(source.gameObject.activeSelf);

        Run("wait 30");
        Assert.False(source.gameObject.activeSelf);
        Assert.Equal(pool.transform, source.transform.parent);
        Assert.Equal(new[] { source.gameObject }, pool.queueAudioSources.ToArray());
        MusicManager.access.PlaySoundEffect("turn");
        Assert.True(source.gameObject.activeSelf);
        Assert.Equal("sfx-turn", source.clip.name);
    }
}
