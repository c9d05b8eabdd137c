using System.Collections.Generic;
using UnityEngine;

public class EventDispatcher : MonoBehaviour
{
    public static EventDispatcher access;

    // 按消息名保存的处理函数
    private Dictionary<string, List<EventArg>> eventDic = new Dictionary<string, List<EventArg>>();

    private void Awake()
    {
        access = this;
    }

    // 登记消息的处理函数
    public void addEventHandler(string name, EventHandler handler, int owner = 0)
    {
        if (!eventDic.ContainsKey(name))
            eventDic.Add(name, new List<EventArg>());
        eventDic[name].Add(new EventArg { handler = handler, owner = owner });
    }

    // 按登记顺序调用该消息的所有处理函数
    public void sendMessage(string name, params object[] arg)
    {
        if (!eventDic.ContainsKey(name))
            return;
        foreach (EventArg item in eventDic[name].ToArray())
            item.handler(arg);
    }
}
