/*
 * At start, places one randomly chosen plant on the planet surface every AngleInterval degrees,
 * skipping angles inside the water ranges, and answers whether the player's angle lies in water.
 * Each water range is a pair of degrees with x as the start and y as the end, both inclusive for
 * plants.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlantManager : MonoBehaviour
{
    public static PlantManager access;

    public Transform plant;

    // 所有植物名字
    public List<string> plantNames = new List<string>();

    // 每棵树的角度间隔
    public float AngleInterval;

    // 植物大小
    public float plantSize = 0.18f;

    // 水池角度
    public List<Vector2> WaterAngles = new List<Vector2>();

    private void Awake ()
    {
        access = this;
    }

    private void Start ()
    {
        SpawnPlants ();
    }

    // 撒下植物
    private void SpawnPlants ()
    {
        // For example, AngleInterval 7 gives 51 plants at 0, 7 up to 350 degrees, before water
        // angles are skipped.
        int numOfPlants = Mathf.FloorToInt (360 / AngleInterval);
        for (int i = 0; i < numOfPlants; i++)
        {
            float angle = AngleInterval * i;

            // 角度在水池中不生长
            if (AngleInWater (angle))
                continue;

            // Uses the same clockwise-from-up convention as PlanetManager, at PlanetR so plants
            // sit on the surface.
            float plantX = Mathf.Sin (angle * Mathf.Deg2Rad) * PlanetManager.PlanetR;
            float plantY = Mathf.Cos (angle * Mathf.Deg2Rad) * PlanetManager.PlanetR;

            Vector3 startPos = PlanetManager.access.transform.position + new Vector3 (plantX, plantY);

            Transform plantInstance = Instantiate (plant, startPos, Quaternion.identity);
            plantInstance.localScale = new Vector3 (plantSize, plantSize, plantSize);
            plantInstance.SetParent (transform);

            PlantBehavior plantComp = plantInstance.GetComponent<PlantBehavior> ();
            // plantNames must not be empty, or the index is out of range.
            plantComp.PlantName = plantNames[Random.Range (0, plantNames.Count)];
            plantComp.PlantAngle = angle;
        }
    }

    // 检查所给角度是否在水池中
    private bool AngleInWater (float angle)
    {
        bool inWater = false;
        foreach (var item in WaterAngles)
        {
            if (angle >= item.x && angle <= item.y)
            {
                inWater = true;
                break;
            }
        }
        return inWater;
    }

    // 检查玩家是否在水池中
    public bool PlayerInWater (float angle)
    {
        bool inWater = false;
        foreach (var item in WaterAngles)
        {
            // The end bound is one degree tighter than for plants, so the player leaves the water
            // at y - 1 degrees.
            if (angle >= item.x && angle <= item.y - 1)
            {
                inWater = true;
                break;
            }
        }
        return inWater;
    }
}
