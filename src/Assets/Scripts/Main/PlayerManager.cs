/*
 * Moves the player around the planet at a steady angular speed each frame, keeping its distance
 * from the centre between the surface and a ceiling band. Holding space or the mouse button jumps
 * from the ground, and once the jump's upward speed runs out, keeps flying at flySpeed while
 * draining energy, which sizes the glow ring. The static currentW and currentR are read by other
 * managers such as SeasonManager. It also fills three whity slots, runs a 10 second bluey state
 * with full energy and a wider ring, and on GameOver hides the body and spawns effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public static PlayerManager access;

    /// <summary>
    /// Angle in radians, clockwise from up, growing without wrapping; currentR is the distance from
    /// the planet centre.
    /// </summary>
    public static float currentW;
    public static float currentR;
    public static float radius = 0.5f;
    public static float energyRadius = 1.5f;

    public bool Grounded;

    private Vector3 deltaPos;

    [HideInInspector] public float playerCeilDelta = 2;

    public float jumpHeight = 3f;
    public float flySpeed = 5f;
    public float speedAngle = 6f;
    public float gravity = 30f;

    private float velocityR;
    private bool isJumping;

    /// <summary>
    /// 身体大小控制
    /// </summary>
    private Transform solidCircle;

    private IEnumerator bounceCoroutine;

    /// <summary>
    /// 能量球大小控制
    /// </summary>
    private float energyAmount = 1;

    private Transform EnergyRing;
    private SpriteRenderer EnergyHaloSp;
    private SpriteRenderer EnergyRingSp;
    private Color originalHaloColor;
    private Color originalRingColor;

    private float growVelocity;

    // 步伐水花粒子 CD
    private float WaterParticleCD;

    /// <summary>
    /// 白豆收集
    /// </summary>
    public List<Transform> Whities = new List<Transform> { null, null, null };

    // 是否吃到面豆
    public bool hasPinky;

    // 是否吃到福气豆
    public bool hasBluey;
    private IEnumerator blueyTimeCoroutine;

    private void Awake ()
    {
        access = this;
        EnergyRing = transform.Find ("EnergyCircle");
        solidCircle = transform.Find ("SolidCircle");
        EnergyHaloSp = EnergyRing.Find ("EnergyHalo").GetComponent<SpriteRenderer> ();
        EnergyRingSp = EnergyRing.Find ("EnergyRing").GetComponent<SpriteRenderer> ();
        originalHaloColor = EnergyHaloSp.color;
        originalRingColor = EnergyRingSp.color;
    }

    private void Start ()
    {
        currentW = 0;
        currentR = PlanetManager.access.GetTransformR (transform);
        EventDispatcher.access.addEventHandler ("GameOver", GameOver);
    }

    private void Update ()
    {
        if (!LevelManager.access.hasLevelStarted || LevelManager.access.hasGameOver)
            return;

        Movement ();
        CheckStatus ();
        SyncParams ();
    }

    /// <summary>
    /// 角色移动
    /// </summary>
    private void Movement ()
    {
        currentR = PlanetManager.access.GetTransformR (transform);

        // speedAngle is in degrees per second, so at the default 6 one lap takes 60 seconds.
        currentW += speedAngle * Mathf.Deg2Rad * Time.deltaTime;

        // 判断玩家是否按下空格键和鼠标键
        bool spaceOrTouch = Input.GetKey (KeyCode.Space) || Input.GetMouseButton (0);

        if (spaceOrTouch)
        {
            // 玩家在地面上
            if (Grounded && !isJumping)
            {
                isJumping = true;
                // Initial speed sqrt(2gh) makes the jump peak jumpHeight above the ground; with
                // gravity 30 and jumpHeight 3 it is about 13.4 units per second.
                velocityR = Mathf.Sqrt (2f * gravity * jumpHeight);
            }
            // 玩家在空中
            else if (!Grounded && !isJumping)
            {
                // 当玩家在空中并按下空格键/鼠标键时，飞行
                velocityR = flySpeed;

                // Flight drains energy at one fifth per second, so full energy lasts 5 seconds
                // aloft, and the bluey state stops the drain. The ceiling test below reduces to
                // currentR >= PlanetCeil, and inside the playerCeilDelta band above it the speed
                // goes through Remap with that band and the speeds flySpeed and 0.
                if (!hasBluey)
                    energyAmount = Mathf.Max (0, energyAmount - Time.deltaTime / 5f);

                // 如果当前半径接近上限边界
                if (PlanetManager.PlanetCeil + playerCeilDelta - currentR <= playerCeilDelta)
                    velocityR = currentR.Remap (PlanetManager.PlanetCeil, PlanetManager.PlanetCeil + playerCeilDelta, flySpeed, 0);
            }
            else if (isJumping)
            {
                // While held mid-jump the speed falls by gravity; once it reaches 0 the jump ends,
                // and holding further switches to flight.
                velocityR -= gravity * Time.deltaTime;

                if (velocityR <= 0)
                    isJumping = false;
            }
        }
        else
        {
            // Released input applies gravity, including during a jump.
            velocityR -= gravity * Time.deltaTime;
        }

        // 计算半径变化
        float deltaR = velocityR * Time.deltaTime;

        // Clamps to PlanetR through PlanetCeil + playerCeilDelta, 50 to 60 by default, so landing
        // sets currentR exactly to PlanetR.
        currentR = Mathf.Min (PlanetManager.PlanetCeil + playerCeilDelta, Mathf.Max (PlanetManager.PlanetR, currentR + deltaR));

        // 更新位置
        deltaPos.x = Mathf.Sin (currentW) * currentR;
        deltaPos.y = Mathf.Cos (currentW) * currentR;
        transform.position = deltaPos + PlanetManager.access.transform.position;
    }

    /// <summary>
    /// 状态检查，检查玩家是否在地面上
    /// </summary>
    private void CheckStatus ()
    {
        // Grounded is set after moving and used by the next frame's Movement.
        Grounded = currentR <= PlanetManager.PlanetR;

        WaterParticleCD = Mathf.Max (0, WaterParticleCD - Time.deltaTime);

        // 是否玩家在水池中
        bool PlayerInWater = PlantManager.access.PlayerInWater (currentW * Mathf.Rad2Deg % 360);
        // Splashes only while on the ground inside a water range, at most once per 0.05 second
        // cooldown.
        if (PlayerInWater && Grounded)
        {
            SpawnWaterParticle ();
        }
    }

    private void SyncParams ()
    {
        // 半径
        if (!hasBluey)
            energyRadius = energyAmount.Remap (0, 1, 0.5f, 1.5f);
        // The ring's scale follows its diameter, twice energyRadius, through SmoothDamp over about
        // 0.25 seconds.
        float newSize = Mathf.SmoothDamp (EnergyRing.transform.localScale.x, energyRadius * 2, ref growVelocity, 0.25f);
        EnergyRing.transform.localScale = new Vector3 (newSize, newSize, newSize);
    }

    /// <summary>
    /// 增加能量
    /// </summary>
    public void AddEnergy (float amount)
    {
        energyAmount = Mathf.Min (1, energyAmount + amount);
    }

    private void SizeBounce ()
    {
        // Stopping the running bounce first keeps two coroutines from scaling the body at once.
        if (bounceCoroutine != null)
            StopCoroutine (bounceCoroutine);
        bounceCoroutine = SizeLerp.TransformBounce (solidCircle, 1f, 2f, 2f, 1f, 1f);
        StartCoroutine (bounceCoroutine);
    }

    private void SpawnWaterParticle ()
    {
        if (WaterParticleCD <= 0)
        {
            // Mathf.Deg2Rad is added as one degree, placing the splash one degree further along
            // the angle and 0.35 below the player's radius.
            Vector3 particlePos = PlanetManager.access.GetTransformPosition (currentR - 0.35f, currentW + Mathf.Deg2Rad);
            StartCoroutine (EffectSpawner.SpawnPrefabEffect ("WaterParticle", 1f, particlePos));
            WaterParticleCD = 0.05f;
        }
    }

    /// <summary>
    /// 将传进来的白豆组装到当前玩家，并返回它所在的环（从 1 起），没有空位时返回 -1
    /// </summary>
    public float AssignWhity (Transform whity)
    {
        float ringIndex = -1;
        // Fills the first empty slot, so with slots [A, null, null] it returns 2. A destroyed
        // Transform compares equal to null in Unity, so its slot is reused.
        for (int i = 0; i < Whities.Count; i++)
        {
            if (Whities[i] == null)
            {
                Whities[i] = whity;
                ringIndex = i + 1;
                break;
            }
        }
        return ringIndex;
    }

    public int GetCurrentWhityCount ()
    {
        int count = 0;
        foreach (var item in Whities)
        {
            if (item != null)
                count++;
        }
        return count;
    }

    public void EatBluey ()
    {
        // 进入福气豆时间
        hasBluey = true;

        // Restarting the coroutine makes a second bluey reset the 10 second timer.
        if (blueyTimeCoroutine != null)
            StopCoroutine (blueyTimeCoroutine);
        blueyTimeCoroutine = BlueyTime ();
        StartCoroutine (blueyTimeCoroutine);
    }

    private IEnumerator BlueyTime ()
    {
        energyAmount = 1;
        energyRadius = 2.5f;

        Color temp = ColorManager.access.BlueyColor;
        EnergyHaloSp.color = temp;
        // The halo takes the bluey color with its own alpha, and the ring takes the same color
        // fully opaque.
        temp.a = 1;
        EnergyRingSp.color = temp;

        yield return new WaitForSeconds (10);

        EnergyHaloSp.color = originalHaloColor;
        EnergyRingSp.color = originalRingColor;
        hasBluey = false;
        energyAmount = 1;
        energyRadius = 1.5f;
    }

    // 游戏结束，播放爆炸等效果
    public void GameOver (params object[] arg)
    {
        solidCircle.gameObject.SetActive (false);
        EnergyRing.gameObject.SetActive (false);

        // The ring grows from size 3 to 10 in 0.1 seconds in the halo's current color, which is
        // the bluey color during that state.
        SpawnRingExpand (10, 0.1f, EnergyHaloSp.color);
        // The prefab name is the map name followed by PlayerExplode, and its coroutine runs on
        // EffectManager.
        EffectManager.access.StartCoroutine (EffectSpawner.SpawnPrefabEffect (LevelManager.access.MapName + "PlayerExplode", 1f, transform.position));
    }

    private Transform SpawnRingExpand (float endSize, float duration, Color color)
    {
        GameObject effectInstance = Instantiate (Resources.Load ("Effects/PrefebEffects/RingExpand"), transform.position, Quaternion.identity) as GameObject;

        RingExpandEffect ringComp = effectInstance.GetComponent<RingExpandEffect> ();
        ringComp.startSize = 3;
        ringComp.endSize = endSize;
        ringComp.duration = duration;
        ringComp.ringColor = color;

        return effectInstance.transform;
    }
}
