using System.Collections;
using UnityEngine;

public class EffectSpawner
{
    // 在 position 生成特效预制体，lifeTime 秒后销毁
    public static IEnumerator SpawnPrefabEffect(string name, float lifeTime, Vector3 position)
    {
        GameObject effect = Object.Instantiate(Resources.Load("Effects/PrefebEffects/" + name), position, Quaternion.identity) as GameObject;
        yield return new WaitForSeconds(lifeTime);
        Object.Destroy(effect);
    }
}
