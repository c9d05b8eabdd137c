/*
 * Any click on this UI element dispatches the UIReturn message through EventDispatcher.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchPadBehavior : MonoBehaviour, IPointerClickHandler {

    //当触控板被点击时
    public void OnPointerClick (PointerEventData pointerEventData) {
        //发送UIReturn消息
        EventDispatcher.access.sendMessage("UIReturn");
    }
}
