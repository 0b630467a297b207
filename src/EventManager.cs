/*
 * Routes string-keyed events to delegates held in one dictionary. Register adds a handler to the
 * multicast delegate for a type, and UnRegister takes it out again. PushEvent wraps the sender and
 * any extra arguments in an Event and calls every handler for that type synchronously, in the
 * order they were registered. Pushing a type with no entry does nothing, and Release drops all
 * handlers.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

//事件管理
internal class EventManager : Singleton<EventManager>
{
    public delegate void EventHandler(object sender,Event e);
    private readonly Dictionary<string, EventHandler> m_dicHandlerDic = new Dictionary<string, EventHandler>();

    public EventManager()
    {
    }

    //初始化
    public bool Init()
    {
        return true;
    }

    //注册 监听
    public void Register(string type, EventHandler handler)
    {
        if (!m_dicHandlerDic.ContainsKey(type))
        {
            m_dicHandlerDic.Add(type, handler);
        }
        else
        {
            // Combine appends, so registering the same handler twice makes it run twice on each
            // push.
            m_dicHandlerDic[type] = (EventHandler)EventHandler.Combine(m_dicHandlerDic[type], handler);
        }
    }

    //取消注册 取消监听
    public void UnRegister(string type, EventHandler handler)
    {
        if (!m_dicHandlerDic.ContainsKey(type))
        {
            return;
        }

        // Removing the last handler leaves null under the key, which is why PushEvent checks for
        // null before calling.
        m_dicHandlerDic[type] = (EventHandler)EventHandler.Remove(m_dicHandlerDic[type], handler);
    }

    //推送事件发布消息
    public void PushEvent(string type, object obj, params object[] args)
    {
        Event e = new Event();
        e.type = type;
        e.obj = obj;
        MEventArgs myArgs = new MEventArgs();
        myArgs.args = args;
        e.eventArgs = myArgs;

        if (m_dicHandlerDic.ContainsKey(type))
        {
           EventHandler handler = m_dicHandlerDic[type];
            if (handler != null)
            {
                handler(obj, e);
            }

        }
    }

    //释放
    public void Release()
    {
        m_dicHandlerDic.Clear();
    }

}

//事件数据
public class Event
{
    public string type;        //类型
    public object obj;
    public MEventArgs eventArgs;
}

//事件参数
public class MEventArgs : EventArgs
{
    public object[] args;
}
