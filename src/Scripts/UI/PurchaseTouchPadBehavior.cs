/*
 * Any click on this UI element dispatches the PurchaseWindowClose message through EventDispatcher.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PurchaseTouchPadBehavior : MonoBehaviour, IPointerClickHandler {

	//当触控板被点击时
	public void OnPointerClick (PointerEventData pointerEventData) {
		//发送Purchase结束消息
		EventDispatcher.access.sendMessage("PurchaseWindowClose");
	}
}
