/*
 * Lets the player restore an earlier purchase. A button press sends the device's unique identifier
 * to the payment server. If the reply marks p1 as bought, the flag is recorded through
 * EncryptionManager and UnlockContent is dispatched. While the request is pending, the button is
 * disabled and its label dimmed, and both are restored whichever way the request ends.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using System.Collections;


public class PaymentRecoverButtonBehavior : MonoBehaviour {
	// 支付服务器地址
	public string ServerAddress = "http://203.0.113.10:8001";

    private Button RecoveryButton;
	private Text RecoverText;
	void Start () {
		RecoveryButton = GetComponent<Button>();
		RecoverText = transform.Find("RecoverText").GetComponent<Text>();	
	}
	public void PaymentRecover()
	{
		// There is nothing to recover once p1 is already recorded.
		if(EncryptionManager.access.GetPInfo("p1"))
			return;
		RecoveryButton.interactable = false;
		// The zero duration applies the 0.3 alpha immediately.
		RecoverText.DOFade(0.3f, 0f);
		// 向服务端发送设备信息，获取支付记录
		StartCoroutine(GetWithForm(ServerAddress + "/pay/get_mac_info/" + SystemInfo.deviceUniqueIdentifier,null,OnGetRecoverData)); // 状态获取
	}
	IEnumerator GetWithForm(string path = "", WWWForm form = null, System.Action<string> OnComplete = null, System.Action OnFail = null)
    {
        UnityWebRequest request = UnityWebRequest.Get(path);
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        {
			RecoveryButton.interactable = true;
			RecoverText.DOFade(1f, 0f);
            if (OnFail != null)
                OnFail();
        }
        else
        {
			RecoveryButton.interactable = true;
			RecoverText.DOFade(1f, 0f);
            string text = string.Empty;
            if (request.downloadHandler != null)
                text = request.downloadHandler.text;
            if (OnComplete != null)
                OnComplete(text);
        }
    }
	private void OnGetRecoverData(string json)
    {
        // Only a p1 field that prints as True unlocks content; a JSON boolean true prints this way
        // through ToString.
        Newtonsoft.Json.Linq.JObject ret = Newtonsoft.Json.Linq.JObject.Parse(json);
        //已充值解锁游戏内容
        if(ret["p1"] != null && ret["p1"].ToString() == "True")
        {
			EncryptionManager.access.SetPInfo("p1");
			//解锁
            EventDispatcher.access.sendMessage("UnlockContent");
        }
    }


}
