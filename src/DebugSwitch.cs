/*
 * Persistent singleton that switches Unity logging on or off and saves each change to PlayerPrefs
 * under "showDebug". The starting state comes from the showDebug entry of GameValueConfig. F1
 * toggles it at any time, while a four-finger touch toggles it only when that config value is 1.
 */
using UnityEngine;

public class DebugSwitch : MonoSingleton<DebugSwitch>
{
    bool mTouching = false;
    bool showDebug = false;
    bool isDebug = false;
    Vector2 pos = Vector2.zero;
    string logs;
    void Awake()
    {
        DontDestroyOnLoad(this);
        var cfgs = ConfigDataManager.GetConfig<GameValueConfig>();
        isDebug = GALMETOR.Utils.GetItemFromFieldValue<GameValueConfig>(cfgs, "key", "showDebug").value==1;
        Application.logMessageReceived += delegate(string condition, string stackTrace, LogType type)
        {
        };
        showDebug = isDebug;
        SetDebug();
    }
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.F1))
        {
            showDebug = !showDebug;
            SetDebug();
        }

        // mTouching latches the toggle, so a held four-finger touch flips it once; the latch
        // clears only after every finger has lifted.
        if (!mTouching && Input.touchCount >= 4&&isDebug)
        {
            mTouching = true;
            showDebug = !showDebug;
            SetDebug();
        }
        else if (Input.touchCount == 0)
        {
            mTouching = false;
        }
    }

    void OnGUI()
    {
        if (showDebug)
        {
           
        }
    }

    void SetDebug()
    {
        Debug.logger.logEnabled = showDebug;
        PlayerPrefs.SetInt("showDebug", showDebug ? 1 : 0);
    }
}
