/*
 * Rewrites a Text component every frame with SeasonManager's current day count, shown without
 * decimals.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentScoreTextBehavior : MonoBehaviour {

	//对显示当前得分文字的组件进行控制
	private Text CurrentScoreText;
	
	void Start () {
		//获取当前文字的Text组件
		CurrentScoreText = GetComponent<Text>();
	}

	void Update () {
		//修改文字
		CurrentScoreText.text = "已启程: " + SeasonManager.access.Day.ToString("F0") + "天";
	}
}
