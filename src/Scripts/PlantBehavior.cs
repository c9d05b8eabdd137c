/*
 * Base plant driven by the player's angular position around the planet. Start jitters the scale,
 * copies the material, records the plant's angle and the player's last angle, and subscribes to
 * LevelStart. Update fires PlayerPass when a grounded player crosses the plant's angle, and
 * PinkyPass when the following companion comes close. Both advance currentStage, with a shared
 * 5-second cooldown, and play an animation tinted from JSON; only the player gives energy.
 * BackToUntriggered, run on a repeating timer after LevelStart, plays the current stage's
 * animation in reverse and resets the stage.
 */
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlantBehavior : MonoBehaviour
{
    public string PlantName;
    /// <summary>
    /// -1 means the angle is taken from the plant's position at Start. It is compared with the
    /// player's angle in degrees.
    /// </summary>
    public float  PlantAngle = -1f;
    
    private   string LastSeason = string.Empty;
    protected float  size;
    private   float  backToUntriggeredAngleOffset = 30f; // require to compensate player passing a large amount of angle

    // state
    public PlantStage currentStage;

    // local vars
    protected SpriteRenderer sp;
    protected Material       HSVMat;
    protected IEnumerator    animationCoroutine;

    // cd
    protected float passTriggerCD;
    /// <summary>
    /// The player's previous whole-turn count, angle within that turn, and whether that angle was
    /// at or past the plant. These detect a crossing between frames.
    /// </summary>
    protected int   playerLastCycle;
    protected float playerLastAngle;
    protected bool  playerLastAnglePassed;

    protected virtual void Start()
    {
        LastSeason = SeasonManager.access.Season;

        // Uniform ±0.03 jitter so neighbouring plants differ slightly in size.
        size = transform.localScale.x + Random.Range(-0.03f, 0.03f);
        transform.localScale = new Vector3(size, size, size);

        transform.rotation = PlanetManager.access.GetTransformRotation(transform);
        sp = GetComponent<SpriteRenderer>();

        // A per-plant copy, so HSV changes do not touch the shared material; OnDestroy destroys
        // it.
        HSVMat = Instantiate(sp.material);
        sp.material = HSVMat;

        if (PlantAngle == -1f) PlantAngle = PlanetManager.access.GetTransformAngle(transform);

        // Example: currentW 7 rad is about 401 degrees, giving cycle 1 and angle about 41.
        playerLastCycle      = Mathf.FloorToInt(PlayerManager.currentW * Mathf.Rad2Deg / 360f);
        playerLastAngle      = PlayerManager.currentW * Mathf.Rad2Deg % 360f;
        playerLastAnglePassed = playerLastAngle >= PlantAngle;

        EventDispatcher.access.addEventHandler("LevelStart", LevelStart, -1);
    }

    public void LevelStart(params object[] arg)
    {
        BackToUntriggeredRepeating();
    }

    private void BackToUntriggeredRepeating()
    {
        // Example: with speedAngle 30 and PlantAngle 90, the first reset comes after (720 + 90 +
        // 30) / 30 = 28 s, then every 1080 / 30 = 36 s.
        float firstDelay = (720f + PlantAngle + backToUntriggeredAngleOffset) / PlayerManager.access.speedAngle;
        float repeatRate = 1080f / PlayerManager.access.speedAngle;
        InvokeRepeating("BackToUntriggered", firstDelay, repeatRate);
    }

    protected virtual void Update()
    {
        // Counts the shared pass cooldown down to zero.
        passTriggerCD = Mathf.Max(0f, passTriggerCD - Time.deltaTime);

        CheckPlayerPass();
        CheckPinkyPass();
    }

    protected virtual void CheckSeasonChange()
    {
        if (LastSeason != SeasonManager.access.Season) 
        {
            // A season change resets the plant so it can regrow with the new season's sprites.
            BackToUntriggered();
        }
        LastSeason = SeasonManager.access.Season;
    }

    protected virtual void CheckPlayerPass()
    {
        int   currentCycle = Mathf.FloorToInt(PlayerManager.currentW * Mathf.Rad2Deg / 360f);
        float currentAngle = PlayerManager.currentW * Mathf.Rad2Deg % 360f;

        // Within the same turn, the pass fires once, as the angle moves from before the plant to
        // at or past it, and only if the player is grounded.
        if (currentCycle ==  playerLastCycle)
        {
            if (playerLastAnglePassed == false && currentAngle >= PlantAngle
                && PlayerManager.access.Grounded == true)
            {
                PlayerPass();
            }
        }
        else
        {
            // Values below 360 are used as is; any other value gets 360 added.
            float targetAngle = PlantAngle < 360f ? PlantAngle : PlantAngle + 360f;
            // After a turn change, the pass fires on a crossing or when the new angle is within
            // 0.5 degrees past the plant. Example: PlantAngle 0.1, last 359.8, now 0.3 fires by
            // the second test.
            if ((playerLastAngle <= targetAngle && currentAngle >= targetAngle) ||
                (playerLastAngle >= targetAngle && currentAngle >= targetAngle && Mathf.Abs(currentAngle - targetAngle) < 0.5f))
            {
                // player start at the border between two cycles
                if (PlayerManager.access.Grounded == true) 
                {
                    PlayerPass();
                }
            }
        }

        // Stored so the next frame compares against this one.
        playerLastCycle = currentCycle;
        playerLastAngle = currentAngle;
        playerLastAnglePassed = currentAngle >= PlantAngle;
    }

    protected virtual void CheckPinkyPass()
    {
        // Returns when no companion exists or it is not following yet.
        if (PinkyManager.access == null) return;
        if (PinkyManager.access.isFollowing == false) return;

        Transform pinkyTransform = PinkyManager.access.transform;
        if (Vector3.Distance(transform.position, pinkyTransform.position) < 0.7f)
        {
            PinkyPass();
        }
    }

    protected virtual void PlayerPass()
    {
        // The cooldown is shared with PinkyPass, so either trigger blocks both for 5 s.
        if (passTriggerCD > 0f) return;
        passTriggerCD = 5f;

        // Uses the season folder when it holds sprites, otherwise the plant's base folder.
        string path = "Plants/" + LevelManager.access.MapName + "/" + PlantName + "/" + SeasonManager.access.Season + "/";
        Sprite[] seasonSprites = Resources.LoadAll<Sprite>(path);
        if (seasonSprites == null || seasonSprites.Length == 0)
        {
            path = "Plants/" + LevelManager.access.MapName + "/" + PlantName + "/";
        }

        string animationPath = string.Empty;

        switch (currentStage)
        {
            case PlantStage.NotTriggered:
                {
                    // go to a sprout state (direct to grown if no animation)
                    animationPath = path + "Sprout";
                    // Without a Sprout sheet the plant skips Sapling and goes straight to Grown.
                    Sprite[] sproutSprites = Resources.LoadAll<Sprite>(animationPath);
                    if (sproutSprites == null || sproutSprites.Length == 0)
                    {
                        // no sprite sheet for sprout, directly goes to grown
                        currentStage  = PlantStage.Grown;
                        animationPath = path + "Grow";
                    }
                    else
                    {
                        // go to sapling
                        currentStage = PlantStage.Sapling;
                    }
                    // A first pass gives 0.2 energy; later passes give 0.4.
                    AddEnergyToPlayer(0.2f);
                    break;
                }

            case PlantStage.Sapling:
                {
                    // go to a grown state
                    animationPath = path + "Grow";
                    currentStage  = PlantStage.Grown;
                    AddEnergyToPlayer(0.4f);
                    break;
                }

            case PlantStage.Grown:
                {
                    // refresh the grown state
                    AddEnergyToPlayer(0.4f);
                    break;
                }
        }

        if (animationPath != string.Empty)
        {
            // The tint is applied before the animation starts.
            LoadHSVSetting(PlantName, SeasonManager.access.Season);
            PlayAnimation(animationPath);
        }
    }

    /// <summary>
    /// Follows the same stage steps as PlayerPass but gives no energy.
    /// </summary>
    protected virtual void PinkyPass()
    {
        if (passTriggerCD > 0f) return;
        passTriggerCD = 5f;

        string path = "Plants/" + LevelManager.access.MapName + "/" + PlantName + "/" + SeasonManager.access.Season + "/";
        Sprite[] seasonSprites = Resources.LoadAll<Sprite>(path);
        if (seasonSprites == null || seasonSprites.Length == 0)
        {
            path = "Plants/" + LevelManager.access.MapName + "/" + PlantName + "/";
        }

        string animationPath = string.Empty;

        switch (currentStage)
        {
            case PlantStage.NotTriggered:
                {
                    // go to a sprout state (direct to grown if no animation)
                    animationPath = path + "Sprout";
                    Sprite[] sproutSprites = Resources.LoadAll<Sprite>(animationPath);
                    if (sproutSprites == null || sproutSprites.Length == 0)
                    {
                        // no sprite sheet for sprout, directly goes to grown
                        currentStage = PlantStage.Grown;
                        animationPath = path + "Grow";
                    }
                    else
                    {
                        // go to sapling
                        currentStage = PlantStage.Sapling;
                    }
                    break;
                }

            case PlantStage.Sapling:
                {
                    // go to a grown state
                    animationPath = path + "Grow";
                    currentStage = PlantStage.Grown;
                    break;
                }

            case PlantStage.Grown:
                {
                    // refresh the grown state
                    break;
                }
        }

        if (animationPath != string.Empty)
        {
            LoadHSVSetting(PlantName, SeasonManager.access.Season);
            PlayAnimation(animationPath);
        }
    }

    protected virtual void BackToUntriggered()
    {
        // Has no cooldown check, so it acts on every call.
        string path = "Plants/" + LevelManager.access.MapName + "/" + PlantName + "/" + SeasonManager.access.Season + "/";
        Sprite[] seasonSprites = Resources.LoadAll<Sprite>(path);
        if (seasonSprites == null || seasonSprites.Length == 0)
        {
            path = "Plants/" + LevelManager.access.MapName + "/" + PlantName + "/";
        }

        string animationPath = string.Empty;

        switch (currentStage)
        {
            case PlantStage.Sapling:
                {
                    // Reverses the animation that brought the plant to its current stage.
                    animationPath = path + "Sprout";
                    // go back to untriggered
                    currentStage  = PlantStage.NotTriggered;
                    break;
                }

            case PlantStage.Grown:
                {
                    animationPath = path + "Grow";
                    // go back to untriggered
                    currentStage = PlantStage.NotTriggered;
                    break;
                }
        }
        // Also covers NotTriggered, which has no animation to reverse.
        currentStage = PlantStage.NotTriggered;

        if (animationPath != string.Empty)
        {
            ReversePlayAnimation(animationPath);
        }
    }

    protected virtual void AddEnergyToPlayer(float energy)
    {
        PlayerManager.access.AddEnergy(energy);
    }

    protected virtual void LoadHSVSetting(string plantName, string season)
    {
        // Loads and parses the map's JSON on each call. It expects entries keyed by plant name,
        // then season, holding H, S and V.
        TextAsset tAssetPlant = Resources.Load<TextAsset>("Json/" + LevelManager.access.MapName + "HSVPlant");
        string jsonPlant = tAssetPlant.text;
        JObject jsonObjPlant = JObject.Parse(jsonPlant);

        if (jsonObjPlant[plantName] != null && jsonObjPlant[plantName][season] != null)
        {
            // H and V get ±0.03 jitter, S none; the fourth component is 0.
            float H = jsonObjPlant[plantName][season]["H"].ToObject<float>() + UnityEngine.Random.Range(-0.03f, 0.03f);
            float S = jsonObjPlant[plantName][season]["S"].ToObject<float>();
            float V = jsonObjPlant[plantName][season]["V"].ToObject<float>() + UnityEngine.Random.Range(-0.03f, 0.03f);

            HSVMat.SetVector("_HSVAAdjust", new Vector4(H, S, V, 0f));
        }
    }

    protected virtual void PlayAnimation(string path)
    {
        if (animationCoroutine != null) 
        {
            StopCoroutine(animationCoroutine);
        }
        // Replaces any running animation. SurfacePlantBehavior passes 30 here instead of 36.
        animationCoroutine = SpriteAnimationPlayer.AnimationPlay(sp, path, 36);
        StartCoroutine(animationCoroutine);
    }

    protected virtual void ReversePlayAnimation(string path)
    {
        if (animationCoroutine != null) 
        {
            StopCoroutine(animationCoroutine);
        }
        animationCoroutine = SpriteAnimationPlayer.ReverseAnimationPlay(sp, path, 36, OnReverseAnimationComplete);
        StartCoroutine(animationCoroutine);
    }

    private void OnDestroy()
    {
        // Destroys the material copy made in Start.
        Destroy(HSVMat);
    }

    private void OnReverseAnimationComplete()
    {
        // Once the reverse finishes, the renderer draws nothing until the next pass.
        sp.sprite = null;
    }
}
