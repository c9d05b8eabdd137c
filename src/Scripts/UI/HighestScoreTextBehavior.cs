/*
 * Shows the saved best day count once at Start; PlayerPrefs returns 0 when no highscore is stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighestScoreTextBehavior : MonoBehaviour {

	//对显示最长旅行文字的Text组件进行控制
	private Text HighestScore;

	void Start () {
		//获取当前文字的Text组件
		HighestScore = GetComponent<Text>();
		//修改文字
		HighestScore.text = "最长的旅程 : " + PlayerPrefs.GetFloat("highscore").ToString("F0") + " 天";
	}
}
