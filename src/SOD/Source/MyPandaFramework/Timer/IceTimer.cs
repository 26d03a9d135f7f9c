/*
 * A repeating countdown that IceEngineCore advances each frame. Once each due time passes it runs
 * tick, and after count ticks it runs done and asks to be removed.
 */
using System;
using UnityEngine;
using IceEngine.Core;

public class IceTimer
{
    float delay;
    float next;
    int count;
    Action tick;
    Action done;
    bool realTime;

    public static IceTimer Start(float delay, int count, Action tick, Action done, bool realTime = false)
    {
        IceTimer t = new IceTimer();
        t.delay = delay;
        t.count = count;
        t.tick = tick;
        t.done = done;
        t.realTime = realTime;
        t.next = t.Now() + delay;
        IceEngineCore.Instance.timers.Add(t);
        return t;
    }

    float Now()
    {
        return realTime ? Time.realtimeSinceStartup : Time.time;
    }

    internal bool Advance()
    {
        if (Now() < next)
        {
            return false;
        }
        // Stepping from the previous due time keeps ticks from drifting. For example, with delay
        // 0.5 and count 3 from time 0, ticks fall at 0.5, 1.0 and 1.5, then done runs.
        next += delay;
        if (tick != null)
        {
            tick();
        }
        if (--count > 0)
        {
            return false;
        }
        if (done != null)
        {
            done();
        }
        return true;
    }
}
