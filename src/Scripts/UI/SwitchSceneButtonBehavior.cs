/*
 * Animates the scene-switch arrow only while enabled, sliding and fading it in endless yoyo loops,
 * and kills both tweens by id on disable so re-enabling does not stack duplicates.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class SwitchSceneButtonBehavior : MonoBehaviour {

	//场景切换箭头的RectTransform组件
	public RectTransform SwitchArrowRect;

	void OnEnable () {
		//以2秒一个往返，移动到右侧25个单位，使用Ease.InQuart曲线，无限循环
		SwitchArrowRect.DOAnchorPosX(25, 2f, false).SetEase(Ease.InQuart).SetLoops(-1, LoopType.Yoyo).SetId("moveLoop");
		//以2秒一个往返，通过Yoyo重复渐变到80%的透明度，使用Ease.InExpo曲线，无限循环
		SwitchArrowRect.GetComponent<Image>().DOFade(0.8f, 2f).SetEase(Ease.InExpo).SetLoops(-1, LoopType.Yoyo).SetId("fadeloop");
	}
	void OnDisable () {
		//停止特定id的tween
		DOTween.Kill("moveLoop");
		// The id strings must match those given to SetId exactly.
		DOTween.Kill("fadeloop");
	}
}
