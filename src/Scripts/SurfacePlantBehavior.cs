/*
 * Surface plant variant. When PlantName is empty it picks a random name from SurfacePlantNames. A
 * pass needs a month condition instead of a grounded player, gives no energy, uses smaller tint
 * jitter, and passes 30 to the animation player.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SurfacePlantBehavior : PlantBehavior
{
    public List<string> SurfacePlantNames = new List<string>();

    protected override void Start()
    {
        base.Start();
        // Runs after base.Start, which does not read PlantName.
        if (PlantName == string.Empty)
        {
            PlantName = SurfacePlantNames[UnityEngine.Random.Range(0, SurfacePlantNames.Count)];
        }
    }

    protected override void CheckPlayerPass()
    {
        int   currentCycle = Mathf.FloorToInt(PlayerManager.currentW * Mathf.Rad2Deg / 360f);
        float currentAngle = PlayerManager.currentW * Mathf.Rad2Deg % 360f;

        if (currentCycle == playerLastCycle)
        {
            // Month % 3 >= 1 skips the first month of each three-month block. Example: month 4.5
            // gives 1.5 and passes; month 6.2 gives 0.2 and fails.
            if (playerLastAnglePassed == false && currentAngle >= PlantAngle
                && SeasonManager.access.Month % 3f >= 1f)
            {
                PlayerPass();
            }
        }
        else
        {
            float targetAngle = PlantAngle < 360f ? PlantAngle : PlantAngle + 360f;
            if ((playerLastAngle <= targetAngle && currentAngle >= targetAngle) ||
                (playerLastAngle >= targetAngle && currentAngle >= targetAngle && Mathf.Abs(currentAngle - targetAngle) < 0.5f))
            {
                // player start at the border between two cycles
                if (SeasonManager.access.Month % 3f >= 1f)
                {
                    PlayerPass();
                }
            }
        }

        playerLastCycle = currentCycle;
        playerLastAngle = currentAngle;
        playerLastAnglePassed = currentAngle >= PlantAngle;
    }

    protected override void AddEnergyToPlayer(float energy)
    {
        // Stages still advance and animate; only the energy grant is dropped.
        return;
    }

    protected override void LoadHSVSetting(string plantName, string season)
    {
        TextAsset tAssetPlant = Resources.Load<TextAsset>("Json/" + LevelManager.access.MapName + "HSVPlant");
        string jsonPlant = tAssetPlant.text;
        JObject jsonObjPlant = JObject.Parse(jsonPlant);

        if (jsonObjPlant[plantName] != null && jsonObjPlant[plantName][season] != null)
        {
            // Smaller jitter than the base class: ±0.02 on H and ±0.01 on V.
            float H = jsonObjPlant[plantName][season]["H"].ToObject<float>() + UnityEngine.Random.Range(-0.02f, 0.02f);
            float S = jsonObjPlant[plantName][season]["S"].ToObject<float>();
            float V = jsonObjPlant[plantName][season]["V"].ToObject<float>() + UnityEngine.Random.Range(-0.01f, 0.01f);

            HSVMat.SetVector("_HSVAAdjust", new Vector4(H, S, V, 0f));
        }
    }

    protected override void PlayAnimation(string path)
    {
        if (animationCoroutine != null)
        {
            StopCoroutine(animationCoroutine);
        }
        animationCoroutine = SpriteAnimationPlayer.AnimationPlay(sp, path, 30);
        StartCoroutine(animationCoroutine);
    }
}
