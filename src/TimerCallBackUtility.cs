/*
 * Creates timer components on one shared GameObject. A one-shot timer is Times mode with a count
 * of 1, a limited timer is Times mode with the given count, and an endless timer is Always mode.
 * Each call adds a new component, starts it at once and returns it for pausing, stopping or
 * destroying.
 */
using UnityEngine;


/// <summary>  
/// 定时器回调
/// </summary>  
public delegate void TimerCallBack();

/// <summary>
/// 定时器
/// </summary>
public class TimerCallBackUtility
{

    /// <summary>
    /// Host for every timer component. It is created on first use, and again if it has been
    /// destroyed.
    /// </summary>
    static GameObject timerHost = null;


    public static TimerRunStript SetTimerNoLimitRepeat(float repeatTime, TimerCallBack callback)
    {
        // Always mode never reads the count, so -1 has no effect.
        return SetTimerCallBack(repeatTime, callback, TimerRepeatMode.Always, -1);
    }

    /// <summary>
    /// 设置有限次数定时器
    /// </summary>
    /// <param name="repeatTime"></param> 定时器循环的时间段
    /// <param name="repeatCount"></param> 定时器循环次数
    /// <param name="callback"></param> 回调
    /// <returns></returns>
    public static TimerRunStript SetTimerLimitRepeat(float repeatTime, int repeatCount, TimerCallBack callback)
    {
        return SetTimerCallBack(repeatTime, callback, TimerRepeatMode.Times, repeatCount);
    }
    /// <summary>
    /// 设置只执行一次的定时器
    /// </summary>
    /// <param name="delayOfFirstRun"></param> 延迟执行时间
    /// <param name="callback"></param> 回调
    /// <returns></returns>
    public static TimerRunStript SetCallOnceTimer(float delayOfFirstRun, TimerCallBack callback)
    {
        // The default count of 1 makes it fire once, after the delay.
        return SetTimerCallBack(delayOfFirstRun, callback, TimerRepeatMode.Times);
    }
    static TimerRunStript SetTimerCallBack(float repeatTime, TimerCallBack callback, TimerRepeatMode repeatMode, int repeatCount = 1)
    {
        if (timerHost == null)
        {
            timerHost = new GameObject("[TimerRunStript]");
        }

        TimerRunStript trs = null;
        if (trs == null)
        {

            // Every call adds its own component, so timers are never reused or shared.
            trs = timerHost.AddComponent<TimerRunStript>();
        }

        trs.Initialize(repeatTime, callback, repeatMode, repeatCount);

        return trs;
    }

}
