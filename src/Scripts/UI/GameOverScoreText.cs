/*
 * Fills its Text with the final day count, without decimals, when the GameOver event is
 * dispatched; the handler is registered in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverScoreText : MonoBehaviour {

	//对显示当前得分文字的组件进行控制
	private Text GameoverScoreText;
	
	void Start () {
		//获取当前文字的Text组件
		GameoverScoreText = GetComponent<Text>();
		//监听游戏结束消息
		EventDispatcher.access.addEventHandler("GameOver", GameOver);
	}

	//游戏结束后显示当前得分
	private void GameOver (params object[] arg) { 
		//修改文字
		GameoverScoreText.text = "我们一起度过了: " + SeasonManager.access.Day.ToString("F0") + "天";
	}
}
