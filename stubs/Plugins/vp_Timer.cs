// Stand-in for the vp_Timer plug-in: In runs a callback once, when its delay of scaled time has passed
// on the frame loop; a Handle tells whether it is still waiting and can cancel it.
using System.Collections.Generic;
using UnityEngine;

public class vp_Timer : MonoBehaviour
{
    public delegate void Callback();

    public class Handle
    {
        internal Entry entry;
        public bool Active { get { return entry != null && !entry.done; } }
        public void Cancel() { if (entry != null) entry.done = true; }
    }

    internal class Entry
    {
        public float due;
        public Callback callback;
        public bool done;
    }

    static vp_Timer timers;
    readonly List<Entry> entries = new List<Entry>();

    public static void In(float delay, Callback callback, Handle timerHandle = null)
    {
        if (timers == null)
        {
            timers = new GameObject("Timers").AddComponent<vp_Timer>();
            DontDestroyOnLoad(timers);
        }
        var entry = new Entry { due = Time.time + delay, callback = callback };
        timers.entries.Add(entry);
        if (timerHandle != null) timerHandle.entry = entry;
    }

    void Update()
    {
        foreach (var entry in entries.ToArray())
        {
            if (!entry.done && entry.due > Time.time) continue;
            entries.Remove(entry);
            if (entry.done) continue;
            entry.done = true;
            entry.callback();
        }
    }
}
