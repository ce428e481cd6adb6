// ADRewardService: interstitial ads and rewarded videos. No ad network is present: interstitials only go
// to the log and a rewarded video completes at once. The main-menu video then waits out its cooldown (ts,
// coolingTimePlayOnce of the ADRewardConfig row "MainMenu") and claims its reward from the server through
// ADWatchNet.
using GALMETOR;
using UnityEngine;

public static class ADRewardService
{
    public static TimerRunStript ts;

    public static bool PlayADVideoInMainMenu()
    {
        if (ts != null && !ts.isFinish)
        {
            return false;
        }
        ADRewardConfig config = ConfigDataManager.GetConfig<ADRewardConfig>().GetItemFromFieldValue("key", "MainMenu");
        ts = TimerCallBackUtility.SetCallOnceTimer(config.coolingTimePlayOnce, () => { });
        NetworkManager.Instance.GetMessageController<ADWatchNet>().AdFinished((isSuccess, diamond) =>
        {
            if (isSuccess)
            {
                UserData.DiamondNumber += diamond;
                GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
                GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "awardDiamond", diamond);
            }
        });
        return true;
    }

    public static bool PlayADVideoInResurgence(CallBack onRewarded)
    {
        return PlayVideo("Resurgence", onRewarded);
    }

    public static bool PlayADVideoInPVP(CallBack onRewarded)
    {
        return PlayVideo("PVP", onRewarded);
    }

    static bool PlayVideo(string place, CallBack onRewarded)
    {
        Debug.Log("ADRewardService: rewarded video in " + place + " completed");
        onRewarded();
        return true;
    }

    public static void PlayInterstitialADInLevel()
    {
        Debug.Log("ADRewardService: interstitial in level");
    }

    public static void PlayInterstitialADInPVP()
    {
        Debug.Log("ADRewardService: interstitial in PVP");
    }

    public static void PlayInterstitialADInEndless()
    {
        Debug.Log("ADRewardService: interstitial in endless");
    }
}
