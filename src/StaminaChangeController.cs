/*
 * Keeps the player's stamina. A start costs costByGame; below maxStaminaNumber, recoverPoint comes
 * back every recoverTime seconds, also for the time the game was away. The stamina, the time left
 * and the moment they were saved are kept in PlayerPrefs. Changes go out as UpdatePlayerStamina,
 * the countdown as UpdatePlayerStaminaRecoverTimer ("mm:ss"). The numbers come from StaminaChangeConfig.
 */
using System;
using UnityEngine;
using GALMETOR;

public class StaminaChangeController : MonoSingleton<StaminaChangeController>
{
    StaminaChangeConfig config;
    /// <summary>
    /// Seconds until the next recoverPoint. After each Recover call below the cap, it lies in (0,
    /// recoverTime].
    /// </summary>
    float leftTime;
    /// <summary>
    /// The last whole second dispatched; -1 makes the next Recover dispatch the countdown at once.
    /// </summary>
    int shownSeconds = -1;
    /// <summary>
    /// Update does nothing until Initialize has applied the time spent away, so per-frame recovery
    /// does not start from a stale leftTime.
    /// </summary>
    bool isRun;

    void Awake()
    {
        config = ConfigDataManager.GetConfig<StaminaChangeConfig>()[0];
        // The first run starts at full stamina with a full recoverTime wait.
        UserData.Stamina = PlayerPrefs.GetInt("Stamina", config.maxStaminaNumber);
        leftTime = PlayerPrefs.GetFloat("StaminaLeftTime", config.recoverTime);
    }

    public void Initialize()
    {
        // With no saved moment, the default is now, so the time away comes out as zero.
        long saveTime = long.Parse(PlayerPrefs.GetString("StaminaSaveTime", DateTime.UtcNow.Ticks.ToString()));
        isRun = true;
        // Ticks are 100 ns units. Example: recoverTime 300, saved leftTime 120, away 1000 s gives
        // three recoveries and leaves 20 s on the timer.
        Recover((float)new TimeSpan(DateTime.UtcNow.Ticks - saveTime).TotalSeconds);
        SetStaminaNum(UserData.Stamina);
    }

    void Update()
    {
        if (isRun)
        {
            // Unscaled time keeps recovery running while the game is paused with timeScale 0.
            Recover(Time.unscaledDeltaTime);
        }
    }

    void Recover(float seconds)
    {
        // At or above the cap, the timer is held full, so a later drop below the cap starts a
        // fresh recoverTime countdown and shows it at once. Stamina above the cap is not lowered.
        if (CheckGreaterMaxStaminaNumber())
        {
            leftTime = config.recoverTime;
            shownSeconds = -1;
            return;
        }
        leftTime -= seconds;
        if (leftTime <= 0)
        {
            // This counts every whole recoverTime crossed. For leftTime 120 - 1000 = -880:
            // (int)(880 / 300) + 1 = 3 and leftTime becomes -880 + 900 = 20.
            int times = (int)(-leftTime / config.recoverTime) + 1;
            leftTime += times * config.recoverTime;
            SetStaminaNum(Mathf.Min(UserData.Stamina + times * config.recoverPoint, config.maxStaminaNumber));
        }
        // Events go out only when the rounded-up second changes, not every frame; none go out once
        // the cap is reached.
        if (!CheckGreaterMaxStaminaNumber() && Mathf.CeilToInt(leftTime) != shownSeconds)
        {
            shownSeconds = Mathf.CeilToInt(leftTime);
            GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerStaminaRecoverTimer, Utils.GetTimeFormat(shownSeconds, "00:00"));
        }
    }

    public bool HaveStaminaToStartGame()
    {
        return UserData.Stamina >= config.costByGame;
    }

    public bool CheckGreaterMaxStaminaNumber()
    {
        return UserData.Stamina >= config.maxStaminaNumber;
    }

    public void GameStartCostStamina()
    {
        // There is no check here: a caller that skips HaveStaminaToStartGame can take stamina
        // below zero.
        SetStaminaNum(UserData.Stamina - config.costByGame);
    }

    public void SetStaminaNum(int number)
    {
        UserData.Stamina = number;
        // Saving here also stores leftTime and stamps the current moment, so the saved timer and
        // save time always agree.
        Save();
        GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerStamina, number);
    }

    void Save()
    {
        PlayerPrefs.SetInt("Stamina", UserData.Stamina);
        PlayerPrefs.SetFloat("StaminaLeftTime", leftTime);
        // Ticks are stored as a string because PlayerPrefs holds no long value.
        PlayerPrefs.SetString("StaminaSaveTime", DateTime.UtcNow.Ticks.ToString());
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            // Saving on pause stamps the moment from which the next Initialize counts the time
            // away.
            Save();
        }
    }

    void OnApplicationQuit()
    {
        Save();
    }
}
