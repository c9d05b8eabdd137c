/*
 * While enabled, the start button plays an endless fade loop. Its lock overlay is hidden on the
 * Earth map or once p1 is purchased, and it is rechecked at Start and on each UnlockContent event.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class StartButtonBehavior : MonoBehaviour {
	public Image StartButtonImage;
	public GameObject plock;

    void Awake()
    {
		// Falls back to the child named Lock when nothing is assigned in the Inspector.
		if(plock == null)
			plock = transform.Find("Lock").gameObject;
	}

	void Start () {
		EventDispatcher.access.addEventHandler("UnlockContent", CheckLock);
		CheckLock();
	}
	void OnEnable () {
        StartButtonImage.DOFade(1f, 2f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetId("startFadeloop");
	}
	void OnDisable () {
		DOTween.Kill("startFadeloop");
	}
    void CheckLock(params object[] arg)
    {
		if(LevelManager.access.MapName == "Earth")   
		{
			plock.SetActive(false);
			return;
		}
		if(EncryptionManager.access.GetPInfo("p1"))
			plock.SetActive(false);
		else	
			plock.SetActive(true);
    }
}
