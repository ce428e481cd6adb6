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
}
