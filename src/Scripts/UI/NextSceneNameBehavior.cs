/*
 * Fills this object's Text with the title of the scene after the current map, chosen once in Start
 * from LevelManager's MapName.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextSceneNameBehavior : MonoBehaviour {

	//操控显示下一个场景的UIText
	private Text NextSceneNameText;

	void Start () {
		//获取文字组件
		NextSceneNameText = GetComponent<Text>();
		GetNextSceneName();
	}

	//读取所在星球
	private void GetNextSceneName () {
		// Any other map name leaves the authored text unchanged.
		if (LevelManager.access.MapName == "Earth") {
			NextSceneNameText.text = "《梦境》";
		}
		else if (LevelManager.access.MapName == "MBE") {
			NextSceneNameText.text = "《星季》";
		}
	}
}
