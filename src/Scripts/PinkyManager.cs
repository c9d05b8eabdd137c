/*
 * Drives a companion object that circles the planet, gathers power while the player stays near it,
 * then follows the player and releases damage waves at objects on the "Blacky" layer. Start runs
 * RandomMovement, which chains itself, alongside CheckPlayerDistance. When power reaches maxWave,
 * CheckPlayerDistance starts SmoothChase and CheckBlacky. SmoothChase raises isFollowing, which
 * plants read to grow when it passes them. Each wave spends one power under a 2-second cooldown
 * that Update counts down. Once all waves are spent and a ChaseBlackyBehavior is near, ChasePlayer
 * dives to the player and starts ReleaseUltimateWave, which asks for a new spawn and destroys this
 * object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DG.Tweening;

public class PinkyManager : MonoBehaviour
{

    #region Access
    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one other scripts reach.
    /// </summary>
    public static PinkyManager access;
    private void Awake()
    {
        access = this;
    }
    #endregion

    /// <summary>
    /// Raised when the smooth chase starts; PlantBehavior.CheckPinkyPass ignores this object until
    /// it is true.
    /// </summary>
    public    bool isFollowing = false;
    /// <summary>
    /// Halos shown, from 0 to maxWave; it rises while the player is near and falls by one per
    /// released wave.
    /// </summary>
    private   int  power       = 0;

    public float radius = 0.5f;
    private float minRandomSwitchTime = 2f;
    private float maxRandomSwitchTime = 6f;
    private float speedAngleMin       = 3f;
    private float speedAngleMax       = 7f;
    private float minChaseSwitchTime  = 3f;
    private float maxChaseSwitchTime  = 6f;

    private float minChaseAngleToPlayer;
    private float maxChaseAngleToPlayer;
    private float checkRadius = 7f;

    /// <summary>
    /// Waves released so far; after each wave, power becomes maxWave minus this, so three waves
    /// take power from 3 to 0.
    /// </summary>
    private int waveCount = 0;
    private int maxWave   = 3;
    /// <summary>
    /// Seconds left before another wave may fire.
    /// </summary>
    private float waveCD = 0f;

    // Visual
    public SpriteRenderer halo1;
    public SpriteRenderer halo2;
    public SpriteRenderer halo3;

    /// <summary>
    /// Each running coroutine is kept in a field so its Start method can stop the earlier instance
    /// first, leaving at most one of each kind running.
    /// </summary>
    private IEnumerator randomMovementCoroutine;
    private IEnumerator checkPlayerDistCoroutine;
    private IEnumerator shiftToPlayerWRCoroutine;
    private IEnumerator smoothChaseCoroutine;
    private IEnumerator checkBlackyCoroutine;
    private IEnumerator releaseWaveCoroutine;
    private IEnumerator chasePlayerCoroutine;

    void Start()
    {
        UpdatePowerHalo(power);
        StartRandomMovement();
        StartCheckPlayerDist();
    }

    void Update()
    {
        // Clamped at zero so the checks waveCD > 0 and waveCD <= 0 switch exactly when the
        // cooldown ends.
        waveCD = Mathf.Max(0f, waveCD - Time.deltaTime);
    }

    private void StartRandomMovement()
    {
        if (randomMovementCoroutine != null) StopCoroutine(randomMovementCoroutine);
        randomMovementCoroutine = RandomMovement();
        StartCoroutine(randomMovementCoroutine);
    }

    private void StartCheckPlayerDist()
    {
        if (checkPlayerDistCoroutine != null) StopCoroutine(checkPlayerDistCoroutine);
        checkPlayerDistCoroutine = CheckPlayerDistance();
        StartCoroutine(checkPlayerDistCoroutine);
    }

    /// <summary>
    /// Stops wandering and the proximity check first, so they do not also write transform.position.
    /// </summary>
    private void StartShiftToPlayerWR()
    {
        if (randomMovementCoroutine != null) StopCoroutine(randomMovementCoroutine);
        if (checkPlayerDistCoroutine != null) StopCoroutine(checkPlayerDistCoroutine);
        if (shiftToPlayerWRCoroutine != null) StopCoroutine(shiftToPlayerWRCoroutine);
        shiftToPlayerWRCoroutine = ShiftToPlayerWR();
        StartCoroutine(shiftToPlayerWRCoroutine);
    }

    /// <summary>
    /// Stops every earlier movement coroutine, so from here on only the chase moves the object.
    /// </summary>
    private void StartSmoothChase(float startW, float startR, float targetW = 0f)
    {
        if (randomMovementCoroutine != null) StopCoroutine(randomMovementCoroutine);
        if (checkPlayerDistCoroutine != null) StopCoroutine(checkPlayerDistCoroutine);
        if (shiftToPlayerWRCoroutine != null) StopCoroutine(shiftToPlayerWRCoroutine);
        if (smoothChaseCoroutine     != null) StopCoroutine(smoothChaseCoroutine);

        isFollowing = true;
        smoothChaseCoroutine = SmoothChase(startW, startR, targetW);
        StartCoroutine(smoothChaseCoroutine);
    }

    private void StartCheckBlacky()
    {
        if (checkBlackyCoroutine != null) StopCoroutine(checkBlackyCoroutine);
        checkBlackyCoroutine = CheckBlacky();
        StartCoroutine(checkBlackyCoroutine);
    }

    private void StartReleaseWave()
    {
        // Calls during the cooldown do nothing, so CheckBlacky can call this every frame. Example:
        // the first wave sets waveCount 1 and power 3 - 1 = 2, leaving two halos.
        if (waveCD > 0f) return;

        waveCount++;
        power = maxWave - waveCount;
        UpdatePowerHalo(power);

        waveCD = 2f;

        if (releaseWaveCoroutine != null) StopCoroutine(releaseWaveCoroutine);
        releaseWaveCoroutine = ReleaseWave();
        StartCoroutine(releaseWaveCoroutine);
    }

    /// <summary>
    /// Stops all other movers. CheckBlacky ends itself right after calling this.
    /// </summary>
    private void StartChasePlayer()
    {
        if (chasePlayerCoroutine      != null) StopCoroutine(chasePlayerCoroutine);
        if (randomMovementCoroutine   != null) StopCoroutine(randomMovementCoroutine);
        if (checkPlayerDistCoroutine  != null) StopCoroutine(checkPlayerDistCoroutine);
        if (shiftToPlayerWRCoroutine  != null) StopCoroutine(shiftToPlayerWRCoroutine);
        if (smoothChaseCoroutine      != null) StopCoroutine(smoothChaseCoroutine);

        chasePlayerCoroutine = ChasePlayer();
        StartCoroutine(chasePlayerCoroutine);
    }

    /// <summary>
    /// Loads the ring prefab from Resources on each call. The ring grows from size 3 to endSize
    /// over duration, the sound plays, and the transform is returned so the caller can parent the
    /// ring.
    /// </summary>
    private Transform SpawnRingExpand(float endSize, float duration, Color color)
    {
        GameObject go = Instantiate(Resources.Load("Effects/PrefebEffects/RingExpand"), transform.position, Quaternion.identity) as GameObject;
        RingExpandEffect ringEffect = go.GetComponent<RingExpandEffect>();
        ringEffect.startSize  = 3f;
        ringEffect.endSize    = endSize;
        ringEffect.duration   = duration;
        ringEffect.ringColor  = color;
        MusicManager.access.PlaySoundEffect("litup1D6", default, 0.6f);
        return go.transform;
    }

    // =============================== Random Movement =============================== 
    IEnumerator RandomMovement()
    {
        float elapsed = 0f;
        
        float duration = UnityEngine.Random.Range(minRandomSwitchTime, maxRandomSwitchTime);

        // A target height between the planet surface and its ceiling, and a random direction at 3
        // to 7 degrees per second.
        float targetR     = UnityEngine.Random.Range(PlanetManager.PlanetR, PlanetManager.PlanetCeil);
        float speedAngle = (UnityEngine.Random.value > 0.5f ? 1 : -1) * UnityEngine.Random.Range(speedAngleMin, speedAngleMax);

        float currentR   = PlanetManager.access.GetTransformR(transform);
        // Converted to radians because Sin and Cos below take radians.
        float currentW   = PlanetManager.access.GetTransformAngle(transform) * Mathf.Deg2Rad;
        float smoothVel  = 0f;

        Vector3 deltaPos = new();
        while (elapsed < duration)
        {
            // Eases toward targetR with a 2 s smooth time, so on a short leg the radius may not
            // reach the target.
            currentR = Mathf.SmoothDamp(currentR, targetR, ref smoothVel, minRandomSwitchTime);

            // Example: at 5 degrees per second, a 4-second leg moves the object 20 degrees around
            // the planet.
            currentW += speedAngle * Mathf.Deg2Rad * Time.deltaTime;

            // Sin for x and Cos for y measure the angle clockwise from the planet's up axis,
            // around the planet centre added below.
            deltaPos.x = Mathf.Sin(currentW) * currentR;
            deltaPos.y = Mathf.Cos(currentW) * currentR;

            transform.position = deltaPos + PlanetManager.access.transform.position;

            elapsed += Time.deltaTime;
            yield return null;
        }

        // Starts the next leg with fresh random duration, height and direction. The chain only
        // ends when another Start method stops it.
        StartRandomMovement();
    }

    // =============================== Check Player Dist =============================== 
    //  Check the dist with the player
    //  If the dist is close enough, absorb the energy of the player
    //  update power -> halo Visual
    IEnumerator CheckPlayerDistance()
    {
        // Ends once power reaches maxWave.
        while (power < maxWave)
        {
            float dist = Vector3.Distance(PlayerManager.access.transform.position, transform.position);

            // Each check that finds the player within energyRadius adds one power and spawns a
            // ring parented to this object, so the ring moves with it.
            if (dist <= PlayerManager.energyRadius)
            {
                power++;
                UpdatePowerHalo(power);

                Transform ringTransform = SpawnRingExpand(6f, 0.6f, ColorManager.access.PinkyColor);
                ringTransform.SetParent(transform);

                if (power >= maxWave)
                {
                    PlayerManager.access.hasPinky = true;
                    // Hands movement to the chase and begins watching for enemies; yield break
                    // ends proximity checks for good.
                    StartSmoothChase(0f, 0f, minChaseAngleToPlayer * Mathf.Deg2Rad);
                    StartCheckBlacky();
                    
                    yield break;
                }
                    
                // 5-second pause after each gain, so gaining three power takes at least about 10
                // seconds.
                yield return new WaitForSeconds(5f);
            }
            yield return null;
        }
    }

    // =============================== Move to Player =============================== 
    //  Moves Pinky to the player's current (wr) over 1s
    //  Then start chasing once it arrives
    IEnumerator ShiftToPlayerWR()
    {
        // The player's angle is used directly with Sin and Cos, so it is in radians.
        float targetW = PlayerManager.currentW;
        float targetR = PlayerManager.currentR;

        Vector3 startPos = transform.position;
        Vector3 targetPos = new Vector3(Mathf.Sin(targetW) * targetR, Mathf.Cos(targetW) * targetR, 0f) + PlanetManager.access.transform.position;

        float duration = 1f;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            // Moves in a straight line over 1 second, then snaps to the exact target, because the
            // last frame's fraction stays below 1.
            transform.position = Vector3.Lerp(startPos, targetPos, elapsed / duration);
            elapsed += Time.deltaTime;
            yield return null;
        }
        transform.position = targetPos;

        StartSmoothChase(targetW, targetR, minChaseAngleToPlayer * Mathf.Deg2Rad);
    }

    // =============================== Chase Player =============================== 
    IEnumerator SmoothChase(float startW, float startR, float targetW = 0f)
    {
        float currentW = startW;
        float currentR = startR;

        float smoothPlayerR = startR;
        float smoothRVel = 0f;

        Vector3 deltaPos = new();

        Vector3 dampVel = Vector3.zero;
        float chaseTime = 3f;
        float elapsed = 0f;

        while (true)
        {
            // Smooths the player's height over about 1 second, so a jump does not jerk the
            // follower.
            smoothPlayerR = Mathf.SmoothDamp(smoothPlayerR, PlayerManager.currentR, ref smoothRVel, 1f);

            // Aims 3.5 degrees behind the player's angle.
            currentW = PlayerManager.currentW - 3.5f * Mathf.Deg2Rad;

            float heightRatio = ExtensionMethods.Remap(smoothPlayerR, PlanetManager.PlanetR, PlanetManager.PlanetR + 6f, 0f, 1f);
            // A ratio of 0 places the follower at PlanetR + 3 and a ratio of 1 at PlanetR, so it
            // sinks as the player rises. Mathf.Lerp clamps the ratio to 0..1.
            currentR = Mathf.Lerp(PlanetManager.PlanetR + 3f, PlanetManager.PlanetR, heightRatio);

            deltaPos.x = Mathf.Sin(currentW) * currentR;
            deltaPos.y = Mathf.Cos(currentW) * currentR;

            // The smooth time falls from 1 s to 0 over chaseTime, so the follower lags at first
            // and then tracks its target tightly.
            transform.position = Vector3.SmoothDamp(transform.position, deltaPos + PlanetManager.access.transform.position, 
                               ref dampVel, 1f - elapsed / chaseTime);

            // Capped at chaseTime so the smooth time never goes below 0.
            elapsed = Mathf.Min(chaseTime, elapsed + Time.deltaTime);

            yield return null;
        }
    }

    // =============================== Check Blacky =============================== 
    IEnumerator CheckBlacky()
    {
        while (true)
        {
            // Searches within checkRadius 7 around the player, not around this object, on the
            // Blacky layer only.
            Collider2D[] blackies = Physics2D.OverlapCircleAll(PlayerManager.access.transform.position, checkRadius, 1 << LayerMask.NameToLayer("Blacky"));

            int chaseBlackyCount = 0;

            for (int i = 0; i < blackies.Length; i++)
            {
                if (blackies[i].GetComponent<ChaseBlackyBehavior>() != null)
                {
                    ChaseBlackyBehavior chaseBlacky = blackies[i].GetComponent<ChaseBlackyBehavior>();
                    // Counts only chasers with no aimedWhity that are within 5 units of the
                    // player.
                    if (chaseBlacky.aimedWhity == null &&
                        Vector3.Distance(blackies[i].transform.position, PlayerManager.access.transform.position) <= 5f)
                    {
                        chaseBlackyCount++;
                    }
                }
            }

            if (blackies.Length != 0)
            {
                // Any Blacky in range fires a wave while waves remain.
                if (waveCount < maxWave) StartReleaseWave();
                else if (waveCount >= maxWave && chaseBlackyCount > 0)
                {
                    if (waveCD <= 0f)
                    {
                        StartChasePlayer();
                        yield break;
                    }
                }
            }

            yield return null;
        }
    }

    // =============================== Chase Player =============================== 
    IEnumerator ChasePlayer()
    {
        // Cached once. If the player object is destroyed, Unity's null check fails and this loop
        // only idles.
        Transform playerTrans = PlayerManager.access.transform;
        Vector3 velocity = Vector3.zero;
        float cRatio = 1f;
        float cTime  = 2f;
        while (true)
        {
            if (playerTrans != null)
            {
                // The smooth time drops from 1 to 0 over cTime 2 s, so the approach speeds up.
                // When it reaches 0, the final wave fires.
                cRatio = Mathf.Max(0f, cRatio - Time.deltaTime / cTime);
                transform.position = Vector3.SmoothDamp(transform.position, playerTrans.position, ref velocity, cRatio);
                if (cRatio <= 0f)
                {
                    // Run as its own coroutine, not tracked in a field; this one ends here.
                    StartCoroutine(ReleaseUltimateWave());
                    yield break;
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Release a wave that hits all the blacky close to the pinky, by 1 health
    /// </summary>
    IEnumerator ReleaseWave()
    {
        MusicManager.access.PlaySoundEffect("litup1D6", default, 0.6f);
        SpawnRingExpand(24f, 0.3f, ColorManager.access.PinkyColor);

        // Damage lands 0.2 s after the ring appears.
        yield return new WaitForSeconds(0.2f);

        Collider2D[] blackies = Physics2D.OverlapCircleAll(transform.position, 12f, 1 << LayerMask.NameToLayer("Blacky"));
        for (int i = 0; i < blackies.Length; i++)
        {
            if (blackies[i].GetComponent<BlackyBehavior>() != null)
            {
                BlackyBehavior blacky = blackies[i].GetComponent<BlackyBehavior>();
                // Only objects with no aimedWhity take damage.
                if (blacky.aimedWhity == null)
                {
                    blacky.Damage(1);
                }
            }
        }
    }

    /// <summary>
    /// Release a wave that hits all the blacky close to the pinky, by 2 health
    /// </summary>
    IEnumerator ReleaseUltimateWave()
    {
        MusicManager.access.PlaySoundEffect("litup1D6", default, 0.6f);
        SpawnRingExpand(40f, 0.5f, ColorManager.access.PinkyColor);

        yield return new WaitForSeconds(0.25f);

        // Reaches farther than ReleaseWave's 12 units and deals 2 damage.
        Collider2D[] blackies = Physics2D.OverlapCircleAll(transform.position, 20f, 1 << LayerMask.NameToLayer("Blacky"));
        for (int i = 0; i < blackies.Length; i++)
        {
            if (blackies[i].GetComponent<BlackyBehavior>() != null)
            {
                BlackyBehavior blacky = blackies[i].GetComponent<BlackyBehavior>();
                if (blacky.aimedWhity == null)
                {
                    blacky.Damage(2);
                }
            }
        }

        // Clears the player's flag and requests a new spawn before destroying this object. The
        // explosion effect runs on EffectManager so it outlives this object.
        PlayerManager.access.hasPinky = false;
        ItemManager.access.CallSpawnPinky();
        EffectManager.access.StartCoroutine(EffectSpawner.SpawnPrefabEffect(LevelManager.access.MapName + "PinkyExplode", 1f, transform.position));
        Destroy(gameObject);
    }

    /// <summary>
    /// Turns on that many halos for 0 to 3. Other values leave the halos unchanged.
    /// </summary>
    private void UpdatePowerHalo(int count)
    {
        if (count == 0)
        {
            halo1.enabled = false;
            halo2.enabled = false;
            halo3.enabled = false;
        }
        else if (count == 1)
        {
            halo1.enabled = true;
            halo2.enabled = false;
            halo3.enabled = false;
        }
        else if (count == 2)
        {
            halo1.enabled = true;
            halo2.enabled = true;
            halo3.enabled = false;
        }
        else if (count == 3)
        {
            halo1.enabled = true;
            halo2.enabled = true;
            halo3.enabled = true;
        }
    }
}
