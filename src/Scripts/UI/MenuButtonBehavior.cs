/*
 * Toggles the panel between main and dropped states on each click, rotating it to -90 degrees or
 * back to 0 with a 1.5-second elastic tween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class MenuButtonBehavior : MonoBehaviour {

	//默认菜单页面
	private MenuState menuState;
	//当前面板UI的transform组件
	private RectTransform rectTrans;

	void Start () {
        //获取当前UI的transform组件
		rectTrans = GetComponent<RectTransform>(); 
	}
    
	//当按钮被点击
	public void OnButtonClick () {
		// The state flips as soon as the tween starts, not when the rotation finishes.
		if (menuState == MenuState.Main) {
			//以1.5秒时间，使用OutElastic曲线，旋转90度，提示ui面板下落
			transform.DORotate(new Vector3(0, 0, -90), 1.5f, RotateMode.Fast).SetEase(Ease.OutElastic, 0.5f);
			//修改菜单为下落状态
			menuState = MenuState.Dropped;
		}
		else if (menuState == MenuState.Dropped) {
			//以1.5秒时间，使用OutElastic曲线，旋转回0度，菜单回到主菜单状态	
			transform.DORotate(new Vector3(0, 0, 0), 1.5f, RotateMode.Fast).SetEase(Ease.OutElastic, 0.5f);
			//修改菜单为主菜单状态
			menuState = MenuState.Main;
		}

	}

}
