/*
 * Repeating timer whose Update adds ticks and fires the callback once the total passes the
 * interval. Attach registers it with a TimerManager, and Initialize sets the interval and callback
 * and starts it. Stop clears the callback and unregisters from that manager, so it needs Attach
 * first.
 */
using System;

public class IntervalTimer : GameSparks.IGameSparksTimer, IGameTimer
{
    private Action timerCallback;
    private int timerInterval;
    private long elapsedTicks;
    private bool isRunning;
    private TimerManager timerManager;

    public IntervalTimer()
    {
    }

    public void Attach(TimerManager manager)
    {
        timerManager = manager;
        timerManager.Add(this);
    }

    public void Initialize(int interval, System.Action callback)
    {
        timerCallback = callback;
        timerInterval = interval;
        isRunning = true;
    }

    public void Trigger()
    {
    }

    public void Stop()
    {
        isRunning = false;
        timerCallback = null;
        timerManager.Remove(this);
    }

    public void Update(long ticks)
    {
        if (isRunning)
        {
            elapsedTicks += ticks;
            // Fires at most once per call and only when strictly past the interval: with interval
            // 100, updates of 60 then 50 fire once and keep 10.
            if (elapsedTicks > timerInterval)
            {
                elapsedTicks -= timerInterval;
                if (timerCallback != null)
                {
                    timerCallback();
                }
            }
        }
    }
}
