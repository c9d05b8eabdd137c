using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class WorldTest : GameTest
{
    static Vector3 At(float angle, float r) => PlanetManager.access.GetTransformPosition(r, angle * Mathf.Deg2Rad);

    [Fact]
    public void PlantsAreSownOutsideWaterAndSproutAndTintWhenThePlayerPasses()
    {
        Host.Start("Earth");
        Run("click StartButton", "wait 180");
        var plants = Engine.objects.Where(go => go.live && go.name == "Plant").Select(go => go.GetComponent<PlantBehavior>()).ToList();
        Assert.Equal(20, plants.Count);
        Assert.DoesNotContain(plants, p => p.PlantAngle > 100 && p.PlantAngle < 130);

        PlantBehavior passed = plants.Single(p => p.PlantAngle == 15);
        Assert.Equal(PlantStage.Sapling, passed.currentStage);
        Assert.Equal("10", passed.GetComponent<SpriteRenderer>().sprite.name);
        float hue = JObject.Parse(Resources.Load<TextAsset>("Json/EarthHSVPlant").text)[passed.PlantName]["Spring"]["H"].ToObject<float>();
        Assert.Equal(hue, passed.GetComponent<SpriteRenderer>().material.GetVector("_HSVAAdjust").x, 1);
        Assert.Equal(PlantStage.NotTriggered, plants.Single(p => p.PlantAngle == 30).currentStage);

        // 再次经过：长成
        Run("wait 240");
        PlayerManager.currentW = 5 * Mathf.Deg2Rad;
        Run("wait 120");
        Assert.Equal(PlantStage.Grown, passed.currentStage);

        // 季节的第一个月里地表植物不生长
        Assert.Equal(PlantStage.NotTriggered, Get<SurfacePlantBehavior>("SurfacePlant").currentStage);
    }

    [Fact]
    public void MbePlantsAndSurfacePlantsScaleWithTheMusic()
    {
        Host.Start("MBE");
        Buy();
        Run("click StartButton", "wait 30");
        Transform plant = Host.Find("Plant").transform, surface = Host.Find("SurfacePlant").transform;
        var sizes = Enumerable.Range(0, 180).Select(i => Run("wait 1") + plant.localScale.x + " " + surface.localScale.x).ToList();
        Assert.True(sizes.Select(s => s.Split(' ')[0]).Distinct().Count() > 10);
        Assert.True(sizes.Select(s => s.Split(' ')[1]).Distinct().Count() > 10);
    }

    [Fact]
    public void BeansMoveAndAreEatenOrTurnIntoBlackiesWhenPassed()
    {
        Host.Start("Earth");
        string[] moving = { "OrbitBean", "SinBean", "SpinBean", "JumpingBean", "RandomMoveBean" };
        var before = moving.Select(name => Host.Find(name).transform.position).ToList();
        Vector3 still = Host.Find("StaticBean").transform.position;
        Run("click StartButton", "wait 30");
        Assert.All(moving.Zip(before, (name, p) => Vector3.Distance(Host.Find(name).transform.position, p)), d => Assert.True(d > 0.01f));
        Assert.Equal(still, Host.Find("StaticBean").transform.position);

        int blackies = Count("WanderBlacky") + Count("ChaseBlacky");
        RunUntil(() => Count("StaticBean") == 0);
        Assert.NotNull(Host.Find("BeanBurst"));
        Assert.Equal("sfx-bean4", Get<AudioSource>("BeanAudio").clip.name);

        // 随机移动的豆子在出生点 moveRange 以内游走
        var randomBean = Get<RandomMoveBeanBehavior>("RandomMoveBean");
        for (int i = 0; i < 380; i++)
        {
            Run("wait 1");
            Assert.True(Vector3.Distance(randomBean.transform.position, At(42, 56)) <= randomBean.moveRange);
        }
        var bean = Host.Find("RandomMoveBean").GetComponent<BeanBehavior>();
        Assert.False(bean.halo.enabled);
        Assert.NotEqual(Color.white, bean.sprite.color);
        Run("wait 60");
        Assert.Equal(0, Count("RandomMoveBean"));
        Assert.True(Count("WanderBlacky") + Count("ChaseBlacky") > blackies);
    }

    [Fact]
    public void ChaseBlackiesMergeIntoTheLowerIdAndDamageDestroysThem()
    {
        Host.Start("Earth");
        Run("click StartButton", "wait 2");
        var master = Spawn("Object/Blacky/Earth/ChaseBlacky", At(200, 56)).GetComponent<ChaseBlackyBehavior>();
        var follower = Spawn("Object/Blacky/Earth/ChaseBlacky", At(202, 56)).GetComponent<ChaseBlackyBehavior>();
        Assert.True(master.id < follower.id);
        Run("wait 180");
        Assert.True(follower == null);
        Assert.Equal(2, master.level);
        Run("wait 60");
        Assert.Equal(1.5f, master.transform.localScale.x, 2);

        master.Damage(1);
        Assert.Equal(1, master.level);
        master.Damage(1);
        Run("wait 2");
        Assert.True(master == null);
        Assert.NotNull(Host.Find("BlackyExplode"));
    }

    [Fact]
    public void OnMbeTheShotMakesSmokeOnTheGroundAndEndsTheGameOnThePlayer()
    {
        Host.Start("MBE");
        Spawn("Object/Blacky/MBE/ChaseBlacky", new Vector3(0, -60));
        Assert.EndsWith("trail width 1.00 time 0.30\n", Run("wait 1", "show ChaseBlacky/TailShadow"));
        RunUntil(() => Host.Find("BlackyShot") == null);
        Run("wait 2");
        Assert.NotNull(Host.Find("SmokeSpawn1").GetComponent<SpriteRenderer>().sprite);

        var shot = new GameObject("Shot").AddComponent<MBEBlackyShootingBehavior>();
        shot.transform.position = PlayerManager.access.transform.position + new Vector3(0, 3);
        shot.targetPos = PlayerManager.access.transform.position;
        shot.targetTime = 1;
        Run("wait 60");
        Assert.True(LevelManager.access.hasGameOver);
    }

    [Fact]
    public void WhitiesJoinTheRingOfThreeAndStrikeABlacky()
    {
        Host.Start("Earth");
        Run("click StartButton");
        RunUntil(() => PlayerManager.access.GetCurrentWhityCount() == 1);
        Assert.Equal(ColorManager.access.WhityColor, Get<RingExpandEffect>("RingExpand").ringColor);
        Assert.Contains("audio sfx-litup2C6 playing", Run("show LevelManagers/AudioSource"));
        Run("wait 60");
        Assert.Equal(3, PlayerManager.access.GetCurrentWhityCount());
        GameObject left = Engine.objects.Single(go => go.live && go.name == "Whity" && !PlayerManager.access.Whities.Contains(go.transform));
        left.transform.position = PlayerManager.access.transform.position;
        Run("wait 1");
        Assert.DoesNotContain(left.transform, PlayerManager.access.Whities);

        // 白豆撞向附近的黑豆，黑豆掉一级，白豆随之爆开
        RunUntil(() => Host.Find("WhityExplode") != null);
        Assert.NotNull(Host.Find("BlackyExplode"));
        Assert.True(PlayerManager.access.GetCurrentWhityCount() < 3);

        // 没收集到的白豆（包括圈满时被拒的）在玩家经过它 30 度后消失
        RunUntil(() => PlayerManager.currentW > 98 * Mathf.Deg2Rad);
        Assert.True(left != null);
        Run("wait 60");
        Assert.True(left == null);
    }

    [Fact]
    public void PinkyLightsUpAfterThreeTouchesThenWavesAndExplodesIntoANewPinky()
    {
        Host.Start("Earth");
        UnityEngine.Object.Destroy(Host.Find("WanderBlacky"));
        var pinky = Get<PinkyManager>("Pinky");
        SpriteRenderer[] halos = { pinky.halo1, pinky.halo2, pinky.halo3 };
        Transform player = PlayerManager.access.transform;
        Vector3 home = player.position;

        // 玩家碰到面豆三次，每次间隔 5 秒
        for (int touch = 1; touch <= 3; touch++)
        {
            Run("wait 305");
            player.position = pinky.transform.position;
            Run("wait 1");
            Assert.Equal(touch, halos.Count(h => h.enabled));
        }
        player.position = home;
        Assert.True(pinky.isFollowing);

        // 每个靠近玩家的黑豆引来一波，伤害 1，光环减一
        for (int wave = 1; wave <= 3; wave++)
        {
            Run("wait 120");
            GameObject blacky = Spawn("Object/Blacky/Earth/WanderBlacky", Above(PlanetManager.PlanetR + 4));
            RunUntil(() => blacky == null);
            Assert.Equal(3 - wave, halos.Count(h => h.enabled));
        }

        // 追逐黑豆靠近：面豆冲向玩家，终极一波伤害 2，爆开，新的面豆出现
        Run("wait 120");
        var chase = Spawn("Object/Blacky/Earth/ChaseBlacky", Above(PlanetManager.PlanetR + 3)).GetComponent<ChaseBlackyBehavior>();
        Run("wait 1");
        chase.AddLevel(2);
        RunUntil(() => Host.Find("EarthPinkyExplode") != null);
        Assert.Equal(1, chase.level);
        Assert.True(pinky == null);
        Assert.False(PlayerManager.access.hasPinky);
        Assert.NotNull(Host.Find("Pinky"));
    }

    static Vector3 Above(float r) => PlanetManager.access.GetTransformPosition(r, PlayerManager.currentW);
}
