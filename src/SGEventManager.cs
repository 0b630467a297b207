/*
 * Publish/subscribe hub: each EventEnum value holds one multicast delegate, and TriggerEvent calls
 * every listener with the same argument array.
 */
using UnityEngine;

public class SGEventManager : Singleton<SGEventManager>
{
    public delegate void EventDelegate(object[] arg);

    /// <summary>
    /// Indexed by the enum's int value, so only values 0 to 2 fit.
    /// </summary>
    private EventDelegate[] eventDelegateDic = new EventDelegate[3];

    void Start()
    {
        DontDestroyOnLoad(this);
    }

    public void AddEvent(EventEnum eventName, EventDelegate listener)
    {
        eventDelegateDic[(int)eventName] += listener;
    }

    public void RemoveEvent(EventEnum eventName, EventDelegate listener)
    {
        eventDelegateDic[(int)eventName] -= listener;
    }

    public void TriggerEvent(EventEnum eventName)
    {
        TriggerEvent(eventName, null);
    }


    public void TriggerEvent(EventEnum eventName, params object[] args)
    {
        if (eventDelegateDic[(int)eventName] != null)
        {
            // A listener's exception is swallowed, and listeners after it in the chain are
            // skipped.
            try
            {
                eventDelegateDic[(int)eventName](args);
            }
            catch
            {
            }
        }
    }
}
