using System.Collections;
using UnityEngine.UI;
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class SpriteAnimationPlayer : MonoBehaviour
{
    public static IEnumerator ImageAnimationPlay(Image img, string path, float FPS, Action OnComplete = null)
    {
        var Sprites = Resources.LoadAll<Sprite>(path);
        Sprites = Sprites.OrderBy(sprite => sprite.name, new AlphanumComparatorFast()).ToArray();
        for (int i = 0; i < Sprites.Length; i++)
        {
            img.sprite = Sprites[i];
            yield return new WaitForSeconds(1.0f / FPS);
        }
        if (OnComplete != null) { OnComplete(); }
    }

    public static IEnumerator AnimationPlay(SpriteRenderer sp, string path, float FPS, Action OnComplete = null)
    {
        var Sprites = Resources.LoadAll<Sprite>(path);
        Sprites = Sprites.OrderBy(sprite => sprite.name, new AlphanumComparatorFast()).ToArray();
        for (int i = 0; i < Sprites.Length; i++)
        {
            sp.sprite = Sprites[i];
            yield return new WaitForSeconds(1.0f / FPS);
        }

        if (OnComplete != null) { OnComplete(); }
    }

    public static IEnumerator ReverseAnimationPlay(SpriteRenderer sp, string path, float FPS, Action OnComplete = null)
    {
        var Sprites = Resources.LoadAll<Sprite>(path);
        Sprites = Sprites.OrderBy(sprite => sprite.name, new AlphanumComparatorFast()).ToArray();
        List<Sprite> reversedSprites = Sprites.Reverse().ToList();
        for (int i = 0; i < reversedSprites.Count; i++)
        {
            sp.sprite = reversedSprites[i];
            yield return new WaitForSeconds(1.0f / FPS);
        }

        if (OnComplete != null) { OnComplete(); }
    }
}
