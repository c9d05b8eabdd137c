using System.Collections;
using UnityEngine;

public class FXAnimationEmitter : MonoBehaviour
{
    // delay 秒后在 pos 处播放 Resources/FX/name 的帧动画，播完销毁（loop 时反复播放）
    public static void SpawnFX(string name, Vector3 pos, Quaternion rot, int fps, float scale, Color color, bool loop, float delay)
    {
        EffectManager.access.StartCoroutine(PlayFX(name, pos, rot, fps, scale, color, loop, delay));
    }

    private static IEnumerator PlayFX(string name, Vector3 pos, Quaternion rot, int fps, float scale, Color color, bool loop, float delay)
    {
        yield return new WaitForSeconds(delay);

        GameObject fx = new GameObject(name);
        fx.transform.position = pos;
        fx.transform.rotation = rot;
        fx.transform.localScale = Vector3.one * scale;
        SpriteRenderer sp = fx.AddComponent<SpriteRenderer>();
        sp.color = color;

        do
        {
            IEnumerator frames = SpriteAnimationPlayer.AnimationPlay(sp, "FX/" + name, fps);
            while (frames.MoveNext())
                yield return frames.Current;
        } while (loop);

        Destroy(fx);
    }
}
