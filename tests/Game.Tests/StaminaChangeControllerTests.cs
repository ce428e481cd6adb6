/*
 * Tests stamina recovery over time, recovery counted while away, and the stamina cost of starting
 * a game. Start seeds the controller's PlayerPrefs keys and then initializes it, so every test
 * must call Start before running frames.
 */
using System;
using UnityEngine;
using Xunit;

public class StaminaChangeControllerTests : EngineTest
{
    /// <summary>
    /// Recovery time, amount, maximum and game cost all come from the first StaminaChangeConfig
    /// entry.
    /// </summary>
    StaminaChangeConfig config { get { return ConfigDataManager.GetConfig<StaminaChangeConfig>()[0]; } }

    /// <summary>
    /// Seeds the stamina, a full period left before the next recovery, and a save time awaySeconds
    /// back as UTC ticks. Initialize then reads these values.
    /// </summary>
    void Start(int stamina, double awaySeconds = 0)
    {
        PlayerPrefs.SetInt("Stamina", stamina);
        PlayerPrefs.SetFloat("StaminaLeftTime", config.recoverTime);
        PlayerPrefs.SetString("StaminaSaveTime", DateTime.UtcNow.AddSeconds(-awaySeconds).Ticks.ToString());
        MonoSingleton<StaminaChangeController>.Instance.Initialize();
    }

    [Fact]
    public void StaminaComesBackEachPeriodUpToTheMaximum()
    {
        int max = config.maxStaminaNumber;
        // Starting one point below a single recovery's reach of the maximum makes the second
        // period hit the cap. For example, with recoverPoint 5 and max 30, stamina starts at 24,
        // becomes 29 after one period, and stops at 30 after more periods.
        Start(max - config.recoverPoint - 1);
        // One second short of a period gives no recovery yet.
        EngineHost.Run(config.recoverTime - 1);
        Assert.Equal(max - config.recoverPoint - 1, UserData.Stamina);
        // Two more seconds cross the period boundary.
        EngineHost.Run(2);
        Assert.Equal(max - 1, UserData.Stamina);
        EngineHost.Run(config.recoverTime * 3);
        Assert.Equal(max, UserData.Stamina);
    }

    [Fact]
    public void TimeAwayCountsOnStart()
    {
        // Two periods plus one second of time away give exactly two recoveries at start, beginning
        // from 0.
        Start(0, config.recoverTime * 2 + 1);
        Assert.Equal(config.recoverPoint * 2, UserData.Stamina);
    }

    [Fact]
    public void StartingAGameCostsStaminaAndNeedsEnough()
    {
        // Holding exactly the game cost is enough. After paying, stamina is 0 and no longer
        // enough.
        Start(config.costByGame);
        Assert.True(MonoSingleton<StaminaChangeController>.Instance.HaveStaminaToStartGame());
        MonoSingleton<StaminaChangeController>.Instance.GameStartCostStamina();
        Assert.Equal(0, UserData.Stamina);
        Assert.False(MonoSingleton<StaminaChangeController>.Instance.HaveStaminaToStartGame());
    }
}
