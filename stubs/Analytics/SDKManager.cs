// Stand-in for SDKManager, the analytics SDK wrapper: events go to the log only.
using UnityEngine;

public class SDKManager
{
    static SDKManager instance;
    public static SDKManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SDKManager();
            }
            return instance;
        }
    }

    public void LogEvent(string eventName, string value)
    {
        Debug.Log("SDKManager.LogEvent " + eventName + " " + value);
    }

    public static void LevelStateEvt(string state, string levelId, int result, int stars)
    {
        Debug.Log("SDKManager.LevelStateEvt " + state + " " + levelId + " " + result + " " + stars);
    }

    public static void ItemChangeEvt(string direction, string item, int number, string reason)
    {
        Debug.Log("SDKManager.ItemChangeEvt " + direction + " " + item + " " + number + " " + reason);
    }

    public static void PayEvent(string productId, string price, string currency)
    {
        Debug.Log("SDKManager.PayEvent " + productId + " " + price + " " + currency);
    }

    public static void AppStateEvt(string state)
    {
        Debug.Log("SDKManager.AppStateEvt " + state);
    }

    public static void ButtonClickEvt(string name, string button)
    {
        Debug.Log("SDKManager.ButtonClickEvt " + name + " " + button);
    }
}
