/*
 * Shows whether background music is on or off from the BGMusicMuted preference.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicButtonBehavior : MonoBehaviour {

	//显示音乐状态的文字
	public Text MusicButtonText;

	void Start () {
		//根据是否将音乐静音决定文字内容
		UpdateButtonState();
	}

	//根据是否将音乐静音决定文字内容
	public void UpdateButtonState () {
		if (PlayerPrefs.GetInt("BGMusicMuted") == 1) {
			MusicButtonText.text = "音乐：关";
		}
		else {
			MusicButtonText.text = "音乐：开";
		}
	}
}
