/*
 * Runs one countdown per component. Each frame, while the timer is neither finished nor paused,
 * elapsed time grows by the frame delta. When it reaches the interval, the callback runs and the
 * clock resets to zero. In Times mode the remaining count drops by one per run and the timer stops
 * at zero, while Always mode repeats until stopped. Remaining time can be read as seconds or split
 * into hours, minutes and seconds.
 */
using UnityEngine;

/// <summary>
/// 定时器重复方式
/// </summary>
public enum TimerRepeatMode
{
    /// <summary>
    /// 重复指定次数
    /// </summary>
    Times,
    /// <summary>
    /// 总是重复
    /// </summary>
    Always
}


public class TimerRunStript : MonoBehaviour
{
    /// <summary>
    /// 定时器重复方式
    /// </summary>
    public TimerRepeatMode repeatMode = TimerRepeatMode.Always;
    /// <summary>
    /// 重复次数
    /// </summary>
    public int repeatCount = 1;

    /// <summary>
    /// Run的时间
    /// </summary>
    public float repeatTime = 0.1f;


    /// <summary>
    /// 是否关闭（不计算时间）
    /// </summary>
    public bool isFinish = true;

    public TimerCallBack callback;

    /// <summary>
    /// Runs every frame the timer is active, after any interval callback, but not while it is
    /// paused or finished.
    /// </summary>
    public TimerCallBack UpdateCallBack;

    /// <summary>
    /// When set, counting uses unscaled delta time, so the timer keeps running while Time.timeScale
    /// is 0.
    /// </summary>
    public bool ignoreTimeScale;

    private float currentTime = 0f;

    /// <summary>
    /// 剩余重复次数
    /// </summary>

    private int currentRepeatCount = 0;


    /// <summary>
    /// 剩余计时
    /// 只是计算用
    /// </summary>
    [SerializeField]
    float leftCountTime = 0;

    /// <summary>
    /// finish 后是否自动销毁
    /// </summary>
    public bool autoDestroyOnFinish;

    public string name;
    #region 逻辑方法
    /// <summary>
    /// 当前时间
    /// </summary>
    public float CurrentTime
    {
        get { return currentTime; }
        set { currentTime = value; }
    }

    /// <summary>
    /// 剩余重复次数
    /// </summary>
    public int CurrentRepeatCount
    {
        get
        {
            return this.currentRepeatCount;
        }
    }

    /// <summary>
    /// Interval copied from repeatTime when the timer starts; later changes to repeatTime apply
    /// only after a stop and restart.
    /// </summary>
    float tempCountTime = 0;

    /// <summary>
    /// 剩余时间 计算出来的
    /// </summary>
    public float LeftCountTime
    {
        get
        {
            // Also refreshes the serialized field, so the Inspector shows a new value only when
            // this property is read.
            leftCountTime = tempCountTime - currentTime;
            return leftCountTime;
        }
    }

    /// <summary>
    /// 初始化定时器
    /// </summary>
    /// <param name="repeatTime"></param>
    /// <param name="callback"></param>
    /// <param name="repeatMode"></param>
    /// <param name="repeatCount"></param>
    public void Initialize(float repeatTime, TimerCallBack callback, TimerRepeatMode repeatMode, int repeatCount = 1)
    {
        this.repeatTime = repeatTime;
        this.callback = callback;
        this.repeatMode = repeatMode;
        this.repeatCount = repeatCount;
        // On a timer that is already running, StartTimer returns early, so only these fields
        // change and the current countdown and remaining count stay as they were.
        StartTimer();
    }

    // Update is called once per frame
    void Update()
    {
        if (isFinish)
        {
            return;
        }

        if (pauseTimer)
        {
            return;
        }
            if (ignoreTimeScale)
            {
                this.currentTime += Time.unscaledDeltaTime;
            }
            else
            {
                this.currentTime += Time.deltaTime;
            }
        // Fires at most once per frame, even if a long frame spans several intervals.
        if (currentTime >= tempCountTime)
        {
            RunCallBack();
        }

        // Still runs on the frame in which RunCallBack stops the timer.
        if (null != UpdateCallBack)
        {
            UpdateCallBack();
        }

    }
    /// <summary>
    /// 开始计时
    /// </summary>
    public void StartTimer()
    {
        pauseTimer = false;
        // A running timer is only resumed here, not restarted.
        if (!isFinish)
        {
            return;
        }
        isFinish = false;
        this.currentRepeatCount = repeatCount;
        // A Times timer with a zero or negative count never fires; it stops at once, and
        // autoDestroyOnFinish still applies.
        if (this.repeatMode == TimerRepeatMode.Times && this.currentRepeatCount <= 0)
        {
            //如果是重复的次数Times，并且次数<=0 则停止计时器
            StopTimer();
            return;
        }
        tempCountTime = repeatTime;
        this.currentTime = 0f;
    }

    bool pauseTimer = false;//是否暂停
    /// <summary>
    /// 暂停计时
    /// </summary>
    public void PauseTimer()
    {
        pauseTimer = true;
    }



    /// <summary>
    /// 关闭计时 失效 且停止记录时间
    /// 但是需要缓存时间方便再次调用
    /// </summary>
    public void StopTimer()
    {
        isFinish = true;
        // Moving the clock to the interval makes LeftCountTime read 0.
        currentTime = tempCountTime;
        this.currentRepeatCount = 0;
        if (autoDestroyOnFinish)
        {
            DestroyTimer();
        }
    }

    TimeData leftDateTime;
    /// <summary>
    /// 返回剩余时间
    /// </summary>
    public TimeData LeftDateTime
    {
        get
        {
            // Example: 3725 seconds left gives 1 hour, then 125 seconds remain, giving 2 minutes
            // and 5 seconds; fractions are truncated.
            leftDateTime.Hour = (int)(LeftCountTime / 3600);
            leftDateTime.Minute = (int)(LeftCountTime % 3600 / 60);
            leftDateTime.Second = (int)(LeftCountTime % 3600 % 60);
            return leftDateTime;
        }

    }

    /// <summary>
    /// 销毁计时 真正删除
    /// </summary>
    public void DestroyTimer()
    {
        // Removes only this component; the GameObject it sits on stays.
        Destroy(this);
    }

    /// <summary>
    /// 运行回调
    /// </summary>
    private void RunCallBack()
    {
       
        if (null != callback)
        {
            callback.Invoke();
        }
        // Resetting to zero drops any overshoot: with repeatTime 1 and a frame ending at 1.03, the
        // next run comes 1 second after that frame, not at 2.
        currentTime = 0f;
        if (this.repeatMode == TimerRepeatMode.Times)
        {
            // Example: a repeatCount of 3 runs the callback three times and stops after the third.
            currentRepeatCount--;
            if (this.currentRepeatCount <= 0)
            {
                StopTimer();
            }
        }
    }
    #endregion


}
