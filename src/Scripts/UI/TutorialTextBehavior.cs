/*
 * Plays a fixed sequence of six tutorial lines, each faded in and then back out. The tween's
 * completion callback chains to the next line. lineIndex is the shared cursor that PlayTutorial
 * starts from, and after the last line the PassedTutorial preference is set to 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class TutorialTextBehavior : MonoBehaviour {

    //能够操控的播放教程文字组件
    private Text tutorialText;
    //读取的教程文字顺序
    private int lineIndex = 0;
    //教程文字List
    private List<string> tutorialTextList = new List<string> {
		  "轻触跳跃          \n长按飞行",
          "用散发的光芒                    \n聚集星星点点的微光",
          "错过便沦为灰暗 ",
		  "珍惜旅程中的相遇",
          "飞累的时候          \n回到大地",
          "脚下的风景          \n会将你重新点亮" 
    };

    void Awake () {
        //获取文字组件
        tutorialText = GetComponent<Text>();
    }
    
    //播放教程文字序列
    public void PlayTutorial () {
        //播放文字
        PlayTutorialLine(tutorialTextList[lineIndex]);
    }

    //显示单条教程文字
    private void PlayTutorialLine (string line) {
        //结束特定ID的Tween,从而停止文字渐变
        DOTween.Kill("playTutorial");
        //将文字改为当前行
        tutorialText.text = line;
        //将文字透明度设为0
        tutorialText.DOFade(0, 0f);
        //以3秒时间渐变，渐变到100%的透明度，使用Ease.OutCubic曲线，Yoyo往返一次，结束后运行OnCompleteFadeTween函数,且该Tween被标记id为playTutorial
        tutorialText.DOFade(1, 3f).SetEase(Ease.OutCubic).SetLoops(2, LoopType.Yoyo).SetId("playTutorial").OnComplete(OnCompleteFadeTween);
    }

    //文字渐变动画完成
    private void OnCompleteFadeTween () {
        lineIndex += 1;
        //如果index仍在tutorialTextList范围内
        if (lineIndex < tutorialTextList.Count) {
            //播放指定index的文字
            PlayTutorialLine(tutorialTextList[lineIndex]);
        }
        else {
            //教程播放完毕
            PlayerPrefs.SetInt("PassedTutorial", 1);
        }
    }
}
