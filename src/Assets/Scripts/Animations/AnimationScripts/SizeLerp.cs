using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SizeLerp : MonoBehaviour
{
    public static IEnumerator LerpSize(Transform trans, float startSize, float endSize, float pDuration = 0.5f, float frequency = 25, float dampingRatio = 0.01f, Action OnComplete = null)
    {
        float elapsed = 0f;
        Vector3 tempScale = trans.localScale;
        NumericSpring m_SpringX = new NumericSpring(startSize, frequency, dampingRatio, 0.001f);
        NumericSpring m_SpringY = new NumericSpring(startSize, frequency, dampingRatio, 0.001f);
        m_SpringX.SetTargetValue(endSize);
        m_SpringY.SetTargetValue(endSize);
        while (elapsed < pDuration)
        {
            tempScale.x = m_SpringX.DampingUpdate(Time.deltaTime);
            tempScale.y = m_SpringY.DampingUpdate(Time.deltaTime);
            trans.localScale = tempScale;

            elapsed += Time.deltaTime;
            yield return null;
        }
        tempScale.x = endSize;
        tempScale.y = endSize;
        trans.localScale = tempScale;

        if (OnComplete != null) { OnComplete(); }
    }
    public static IEnumerator TransformBounce(Transform Trans, float pDuration = .5f, float Xscale = 1.2f, float Yscale = 1.2f, float Xo = 5f, float Yo = 5f, Action OnComplete = null, float frequency = 25, float dampingRatio = 0.01f)
    {
        float elapsed = 0f;
        Vector3 tempScale = Trans.localScale;
        tempScale.x = Xo * Xscale;
        tempScale.y = Yo * Yscale;
        NumericSpring m_SpringX = new NumericSpring(tempScale.x, frequency, dampingRatio, 0.001f);
        NumericSpring m_SpringY = new NumericSpring(tempScale.y, frequency, dampingRatio, 0.001f);
        m_SpringX.SetTargetValue(Xo);
        m_SpringY.SetTargetValue(Yo);
        while (elapsed < pDuration)
        {
            tempScale.x = m_SpringX.DampingUpdate(Time.deltaTime);
            tempScale.y = m_SpringY.DampingUpdate(Time.deltaTime);
            Trans.localScale = tempScale;
            elapsed += Time.deltaTime;
            yield return null;
        }
        tempScale.x = Xo;
        tempScale.y = Yo;
        Trans.localScale = tempScale;
        if (OnComplete != null) { OnComplete(); }
    }
}
