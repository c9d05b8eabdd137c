using UnityEngine;
using UnityEngine.UI;

public class ZenmodeButtonBehavior : MonoBehaviour {

	//显示禅模式状态的文字
	public Text ZenmodeButtonText;

	void Start () {
		//根据是否开启禅模式决定文字内容
		UpdateButtonState();
	}

	//根据是否开启禅模式决定文字内容
	public void UpdateButtonState () {
		if (LevelManager.access.Zenmode) {
			ZenmodeButtonText.text = "禅模式：开";
		}
		else {
			ZenmodeButtonText.text = "禅模式：关";
		}
	}
}
