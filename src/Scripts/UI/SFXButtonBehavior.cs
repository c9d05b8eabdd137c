/*
 * Labels the sound-effects button from the SFXMuted preference: only 1 shows off, and a missing
 * key reads as 0, so it shows on.
 */
using UnityEngine;
using UnityEngine.UI;

public class SFXButtonBehavior : MonoBehaviour {

	//显示音效状态的文字
	public Text SFXButtonText;

	void Start () {
		//根据是否将音效静音决定文字内容
		UpdateButtonState();
	}

	//根据是否将音效静音决定文字内容
	public void UpdateButtonState () {
		if (PlayerPrefs.GetInt("SFXMuted") == 1) {
			SFXButtonText.text = "音效：关";
		}
		else {
			SFXButtonText.text = "音效：开";
		}
	}

}
