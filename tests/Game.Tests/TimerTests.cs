/*
 * Tests the timer utility: a repeat limited to a count, a one-shot timer that is paused and slowed
 * by the time scale, and an endless repeat that is stopped. EngineHost.Run advances game time, and
 * the returned timer exposes its remaining time and its finished state.
 */
using UnityEngine;
using Xunit;

public class TimerTests : EngineTest
{
    [Fact]
    public void LimitedTimerFiresEveryIntervalThenStops()
    {
        int calls = 0;
        // Fires every 0.5 s, two times in all.
        TimerRunStript timer = TimerCallBackUtility.SetTimerLimitRepeat(0.5f, 2, () => calls++);
        // At 0.45 s nothing has fired, and at 0.55 s the first call has run.
        EngineHost.Run(0.45f);
        Assert.Equal(0, calls);
        EngineHost.Run(0.1f);
        Assert.Equal(1, calls);
        // At 1.05 s the second call has run, the timer is finished, and another second adds no
        // call.
        EngineHost.Run(0.5f);
        Assert.Equal(2, calls);
        Assert.True(timer.isFinish);
        EngineHost.Run(1f);
        Assert.Equal(2, calls);
    }

    [Fact]
    public void PausedTimerKeepsItsLeftTimeAndTimeScaleSlowsIt()
    {
        TimerRunStript timer = TimerCallBackUtility.SetCallOnceTimer(3726.5f, null);
        EngineHost.Run(1f);
        // After one second of running, the timer is paused, and the next second must not count.
        timer.PauseTimer();
        EngineHost.Run(1f);
        Assert.Equal(3725.5f, timer.LeftCountTime, 1);
        TimeData left = timer.LeftDateTime;
        // 3725.5 s is 1 h, 2 min and 5.5 s, so the seconds field shows 5.
        Assert.Equal((1, 2, 5), (left.Hour, left.Minute, left.Second));
        timer.StartTimer();
        // At time scale 0.5, one second counts as half a second: 3725.5 becomes 3725.
        Time.timeScale = 0.5f;
        EngineHost.Run(1f);
        Assert.Equal(3725f, timer.LeftCountTime, 1);
    }

    [Fact]
    public void EndlessTimerRepeatsUntilStopped()
    {
        int calls = 0;
        TimerRunStript timer = TimerCallBackUtility.SetTimerNoLimitRepeat(0.25f, () => calls++);
        EngineHost.Run(1.1f);
        // Over 1.1 s, a 0.25 s repeat fires at 0.25, 0.5, 0.75 and 1.0, four times.
        Assert.Equal(4, calls);
        timer.StopTimer();
        EngineHost.Run(1f);
        Assert.Equal(4, calls);
    }
}
