using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SizeLerp : MonoBehaviour
{
    public static IEnumerator LerpSize(Transform trans, float startSize, float endSize, float duration = 0.5f, float frequency = 25, float dampingRatio = 0.01f, Action OnComplete = null)
    {
        float elapsed = 0f;
        Vector3 tempScale = trans.localScale;
        NumericSpring springX = new NumericSpring(startSize, frequency, dampingRatio, 0.001f);
        NumericSpring springY = new NumericSpring(startSize, frequency, dampingRatio, 0.001f);
        springX.SetTargetValue(endSize);
        springY.SetTargetValue(endSize);
        while (elapsed < duration)
        {
            tempScale.x = springX.DampingUpdate(Time.deltaTime);
            tempScale.y = springY.DampingUpdate(Time.deltaTime);
            trans.localScale = tempScale;

            elapsed += Time.deltaTime;
            yield return null;
        }
        tempScale.x = endSize;
        tempScale.y = endSize;
        trans.localScale = tempScale;

        if (OnComplete != null) { OnComplete(); }
    }
    public static IEnumerator TransformBounce(Transform trans, float duration = .5f, float scaleX = 1.2f, float scaleY = 1.2f, float sizeX = 5f, float sizeY = 5f, Action OnComplete = null, float frequency = 25, float dampingRatio = 0.01f)
    {
        float elapsed = 0f;
        Vector3 tempScale = trans.localScale;
        tempScale.x = sizeX * scaleX;
        tempScale.y = sizeY * scaleY;
        NumericSpring springX = new NumericSpring(tempScale.x, frequency, dampingRatio, 0.001f);
        NumericSpring springY = new NumericSpring(tempScale.y, frequency, dampingRatio, 0.001f);
        springX.SetTargetValue(sizeX);
        springY.SetTargetValue(sizeY);
        while (elapsed < duration)
        {
            tempScale.x = springX.DampingUpdate(Time.deltaTime);
            tempScale.y = springY.DampingUpdate(Time.deltaTime);
            trans.localScale = tempScale;
            elapsed += Time.deltaTime;
            yield return null;
        }
        tempScale.x = sizeX;
        tempScale.y = sizeY;
        trans.localScale = tempScale;
        if (OnComplete != null) { OnComplete(); }
    }
}
