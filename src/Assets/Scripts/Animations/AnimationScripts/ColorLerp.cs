using System;
using System.Collections;
using UnityEngine;

public class ColorLerp : MonoBehaviour
{
    public static IEnumerator SpriteColorLerp(SpriteRenderer sp, Color from, Color to, float duration, Action onComplete = null)
    {
        float elapsed = 0f;
        while (elapsed < duration)
        {
            sp.color = Color.Lerp(from, to, elapsed / duration);
            elapsed += Time.deltaTime;
            yield return null;
        }
        sp.color = to;
        if (onComplete != null) { onComplete(); }
    }
}
