/*
 * Shows each splash image in turn, fading it in and back out, then loads the "Earth" scene. Start
 * plays image 0, and each tween's completion callback advances the shared index and plays the next
 * image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class SplashManager : MonoBehaviour
{
    public List<Image> splashImgList;
    int index = 0;

    private void Start()
    {
        PlaySplash();
    }

    public void PlaySplash()
    {
        PlaySplashImg(index);
    }

    private void PlaySplashImg(int i, float duration = 1f)
    {
        // All splash tweens share this id, so starting one stops any that is still running.
        DOTween.Kill("playSplash");
        splashImgList[i].DOFade(0f, 0f);
        // Two yoyo loops fade in over duration and back out over duration, so the default 1s gives
        // 2s per image.
        splashImgList[i].DOFade(1f, duration).SetEase(Ease.OutCubic)
                                             .SetLoops(2, LoopType.Yoyo)
                                             .SetId("playSplash")
                                             .OnComplete(OnCompleteFadeTween);
    }

    private void OnCompleteFadeTween()
    {
        index++;
        if (index < splashImgList.Count)
        {
            float time = 1.5f;
            if (index == 0) time = 1f;
            // For example, the second image uses 2s each way, 4s in all.
            if (index == 1) time = 2f;
            if (index == 2) time = 0.7f;
            PlaySplashImg(index, time);
        }
        else
        {
            // Reached once index passes the last image.
            SceneManager.LoadScene("Earth");
        }        
    }

    private void OnDestroy()
    {
        foreach(Image img in splashImgList)
        {
            img.sprite = null;
        }
            
        splashImgList.Clear();
    }
}
