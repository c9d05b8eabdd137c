using UnityEngine;
using Xunit;

public class MenuTest : GameTest
{
    public MenuTest() => Host.Start("Earth");

    [Fact]
    public void StartButtonStartsTheLevelAndPlaysTheTutorialLinesOnce()
    {
        string screen = Run("click StartButton", "wait 90", "show Canvas");
        Assert.True(LevelManager.access.hasLevelStarted);
        Assert.Contains("CurrentScoreText  (-50.00, 0.00)", screen);
        Assert.Contains("HighestScoreText  (0.00, 200.00)", screen);
        Assert.Contains("\"轻触跳跃", screen);
        Assert.DoesNotContain("CDButton", Run("wait 60", "show Canvas/CDButton"));
        Assert.Contains("\"用散发的光芒", Run("wait 360", "show Canvas/TutorialText"));
        Assert.Equal(0, PlayerPrefs.GetInt("PassedTutorial"));
        Assert.Contains("alpha 0.00 \"脚下的风景", Run("wait 1800", "show Canvas/TutorialText"));
        Assert.Equal(1, PlayerPrefs.GetInt("PassedTutorial"));
    }

    [Fact]
    public void ResetTutorialPlaysTheTutorialAtTheNextStart()
    {
        PlayerPrefs.SetInt("PassedTutorial", 1);
        Run("click MenuButton", "wait 60", "click ResetTutorialButton", "click MenuButton", "wait 100");
        Assert.Equal(0, PlayerPrefs.GetInt("PassedTutorial"));
        Assert.Contains("\"轻触跳跃", Run("click StartButton", "wait 30", "show Canvas/TutorialText"));
    }

    [Fact]
    public void MenuButtonInALevelPausesTimeAndMusicThenResumes()
    {
        Run("click StartButton", "wait 120", "click MenuButton", "wait 60");
        Assert.Equal(0, Time.timeScale);
        float day = SeasonManager.access.Day;
        string screen = Run("wait 60", "show");
        Assert.Equal(day, SeasonManager.access.Day);
        Assert.Contains("BGM  (0.00, 0.00)  audio Spring silent", screen);
        Assert.Contains("OptionMenu/RestartButton  (25.00, 0.00)", screen);

        screen = Run("click MenuButton", "wait 60", "show");
        Assert.Equal(1, Time.timeScale);
        Assert.True(SeasonManager.access.Day > day);
        Assert.Contains("BGM  (0.00, 0.00)  audio Spring playing", screen);
        Assert.DoesNotContain("RestartButton", screen);
    }

    [Fact]
    public void RestartKeepsTheLongestJourneyAndReloadsTheScene()
    {
        Run("click StartButton", "wait 720", "click MenuButton", "wait 60");
        float day = SeasonManager.access.Day;
        string screen = Run("click RestartButton", "wait 2", "show Canvas");
        Assert.Equal(day, PlayerPrefs.GetFloat("highscore"));
        Assert.False(LevelManager.access.hasLevelStarted);
        Assert.Contains($"\"最长的旅程 : {day:F0} 天\"", screen);
        Assert.Contains("StartButton  (0.00, 0.00)  group alpha 1.00", screen);
    }

    [Fact]
    public void MusicButtonMutesTheMusicAndTheSettingIsKeptOnRestart()
    {
        string screen = Run("click MenuButton", "wait 60", "click MusicButton", "show Canvas/OptionMenu/MusicButton/");
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("\"音乐：关\"", screen);
        Host.Start("Earth");
        Assert.Contains("\"音乐：关\"", Run("click MenuButton", "wait 2", "show Canvas/OptionMenu/MusicButton/"));
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("\"音乐：开\"", Run("click MusicButton", "show Canvas/OptionMenu/MusicButton/"));
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void SfxButtonMutesEffectsAndBeanSounds()
    {
        Assert.Contains("audio sfx-button1 playing", Run("click MenuButton", "wait 2", "show LevelManagers/AudioSource"));
        Assert.Contains("\"音效：关\"", Run("click SFXButton", "show Canvas/OptionMenu/SFXButton/"));
        Assert.Equal(1, PlayerPrefs.GetInt("SFXMuted"));
        Assert.DoesNotContain("playing", Run("wait 60", "click CDButton", "show LevelManagers/AudioSource"));
        MusicManager.access.PlayBeanAudio("bean4");
        Assert.Null(Get<AudioSource>("BeanAudio").clip);
    }

    [Fact]
    public void CdButtonSwitchesToTheNextAlbumAndPlaysItsPrelude()
    {
        Assert.Contains("\"音乐专辑：拾星\"", Run("click CDButton", "show Canvas/CDButton/CDNameText"));
        Assert.Equal(Resources.Load("Sounds/BGM/Orbit/Prelude"), MusicManager.access.BGMAudioSource.clip);
        Assert.Contains("\"音乐专辑：梦境\"", Run("click CDButton", "show Canvas/CDButton/CDNameText"));
        Assert.Contains("\"音乐专辑：星韵\"", Run("click CDButton", "show Canvas/CDButton/CDNameText"));
        Assert.Equal(Resources.Load("Sounds/BGM/Earth/Prelude"), MusicManager.access.BGMAudioSource.clip);
    }

    [Fact]
    public void MenuButtonDropsAndRaisesTheOptionsAndTouchPadRaisesThem()
    {
        Assert.Contains("MusicButton  (25.00, 0.00)", Run("click MenuButton", "wait 60", "show Canvas/OptionMenu"));
        Assert.Equal("", Run("click MenuButton", "wait 100", "show Canvas/OptionMenu").Split('\n')[1]);
        Assert.Contains("MenuButton  (0.00, 0.00)  rot -90.0", Run("click MenuButton", "wait 130", "show Canvas/MenuButton"));
        Assert.Equal("", Run("click TouchPad", "wait 100", "show Canvas/OptionMenu").Split('\n')[1]);
    }

    [Fact]
    public void CreditsShowTheDeviceIdAfterFifteenSecondsAndTouchPadHidesThem()
    {
        Assert.Contains("CreditCanvas  (0.00, 0.00)  group alpha 1.00", Run("click MenuButton", "wait 60", "click CreditButton", "wait 40", "show Canvas/CreditCanvas"));
        Assert.DoesNotContain("DeviceIDText", Run("wait 840", "show Canvas/DeviceIDText"));
        Assert.Contains(SystemInfo.deviceUniqueIdentifier, Run("wait 30", "show Canvas/DeviceIDText"));
        string screen = Run("click TouchPad", "wait 40", "show Canvas");
        Assert.Contains("CreditCanvas  (0.00, 0.00)  scale 0.00  group alpha 0.00", screen);
        Assert.DoesNotContain("DeviceIDText", screen);
        Assert.Contains("OptionMenu/MusicButton", screen);
    }

    [Fact]
    public void SwitchSceneButtonLoadsTheOtherPlanet()
    {
        Assert.Contains("\"《梦境》\"", Run("wait 1", "show Canvas/NextSceneNameText"));
        Assert.Contains("== MBE", Run("click SwitchSceneButton", "wait 1", "show Canvas/NextSceneNameText"));
        Assert.Contains("\"《星季》\"", Run("show Canvas/NextSceneNameText"));
        Assert.Contains("== Earth", Run("click SwitchSceneButton", "wait 1", "show Canvas/NextSceneNameText"));
        Assert.NotEqual(0f, Get<RectTransform>("SwitchArrow").anchoredPosition.x);
    }

    [Fact]
    public void QuitButtonEndsTheProgram()
    {
        Assert.Contains("== quit ==", Run("click MenuButton", "wait 60", "click QuitButton"));
        Assert.True(Host.Quit);
    }

    [Fact]
    public void MenuButtonBehaviorTurnsItsPanelDownAndBack()
    {
        var panel = Get<MenuButtonBehavior>("MenuButton");
        Run("wait 1");
        panel.OnButtonClick();
        Assert.Contains("MenuButton  (0.00, 0.00)  rot -90.0", Run("wait 100", "show Canvas/MenuButton"));
        panel.OnButtonClick();
        Assert.DoesNotContain("rot", Run("wait 100", "show Canvas/MenuButton"));
    }
}
