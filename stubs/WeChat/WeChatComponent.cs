// Stand-in for the WeChat SDK bridge (not the SDK): no payment is ever made, every WeChatPay answers 1 (failed).
using System;
using UnityEngine;

public class WeChatComponent : MonoBehaviour
{
    public Action<int> weChatPayCallback;

    public void WeChatPay(string appid, string mch_id, string prepayid, string noncestr, string timestamp, string sign)
    {
        if (weChatPayCallback != null)
        {
            weChatPayCallback(1);
        }
    }
}
