using UnityEngine;
using Xunit;

public class PlayerTest : GameTest
{
    public PlayerTest() => Host.Start("Earth");

    [Fact]
    public void PlayerCirclesJumpsFliesToTheCeilingAndSplashesInWater()
    {
        Run("click StartButton", "wait 60");
        Assert.Equal(6f, PlayerManager.currentW * Mathf.Rad2Deg, 0);
        Run("press Space", "wait 12");
        Assert.True(PlayerManager.currentR > 52);
        Run("wait 60");
        Assert.Equal(PlanetManager.PlanetR, PlayerManager.currentR);

        Run("press Space", "wait 12", "hold Space 240");
        Assert.Equal(PlanetManager.PlanetCeil + 2, PlayerManager.currentR, 1);
        Assert.True(Get<Transform>("EnergyCircle").localScale.x < 2.2f);

        Run("wait 120");
        PlayerManager.currentW = 110 * Mathf.Deg2Rad;
        Assert.Contains("WaterParticle", Run("wait 10", "show WaterParticle"));
    }

    [Fact]
    public void DaysGrowWithTheAngleAndEachSeasonSwitchesTheMusic()
    {
        Run("click StartButton", "wait 2");
        Assert.Equal("Spring", Get<MusicManager>("LevelManagers").BGMAudioSource.clip.name);
        PlayerManager.currentW = 1079.9f * Mathf.Deg2Rad;
        Run("wait 10");
        Assert.Contains("\"已启程: 91天\"", Run("show Canvas/CurrentScoreText"));
        Assert.Equal(Resources.Load("Sounds/BGM/Earth/Summer"), Get<MusicManager>("LevelManagers").BGMAudioSource.clip);
    }

    [Fact]
    public void BlueyGivesTenSecondsOfFullEnergyAndAWiderRadius()
    {
        Run("click StartButton", "wait 2");
        PlayerManager.access.EatBluey();
        Run("wait 60");
        Assert.Equal(2.5f, PlayerManager.energyRadius);
        Assert.Equal(ColorManager.access.BlueyColor, Get<SpriteRenderer>("EnergyHalo").color);
        Run("wait 600");
        Assert.Equal(1.5f, PlayerManager.energyRadius);
        Assert.NotEqual(ColorManager.access.BlueyColor, Get<SpriteRenderer>("EnergyHalo").color);
    }

    [Fact]
    public void TouchingABlackyEndsTheGame()
    {
        Run("click StartButton", "wait 120");
        Host.Find("WanderBlacky").transform.position = PlayerManager.access.transform.position;
        Run("wait 2");
        Assert.True(LevelManager.access.hasGameOver);
        Assert.False(PlayerManager.access.transform.Find("SolidCircle").gameObject.activeSelf);
        Assert.NotNull(Host.Find("EarthPlayerExplode"));
        Assert.NotNull(Host.Find("RingExpand"));
        string screen = Run("wait 150", "show");
        Assert.Contains("GameOverCanvas  (0.00, 0.00)  group alpha 1.00", screen);
        Assert.Contains("\"我们一起度过了: 1天\"", screen);
        Assert.Contains("BGM  (0.00, 0.00)  audio Spring playing volume 0.00", screen);
    }
}
