/*
 * Runs the guided tutorial on maps 0 to 2. Init decides whether to guide, then hides the player
 * and touch controls and shows a guide character. While isGuide2 is set, ReceviceUpdate clears and
 * re-sends hint commands on each call, based on the real player's state. EndGuide fades back to
 * normal play, resetting the level, timer and map and restoring the player and the touch window.
 * The class is a lazily created singleton, and the flags are static so other code can read them.
 */
using UnityEngine;

public class GuideService
{
    private static GuideService instance = null;
    public playerGuideService guide;
	/// <summary>
	/// isGuide spans StartGuide to EndGuide. isGuide2 gates hint sending; only Init sets it, and
	/// nothing here clears it.
	/// </summary>
	public static bool isGuide = false;
    public static bool isGuide2 = false;

	/// <summary>
	/// 获取实例
	/// </summary>
	/// <returns>实例</returns>
	public static GuideService getInstance()
	{
		if (instance == null) {
			instance = new GuideService ();
		}

		return instance;
	}
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        if(JudgeIsStartGuide())
        {
            isGuide2 = true;
            StartGuide();
        }
    }

    public bool JudgeIsStartGuide()
    {
        UnityEngine.Debug.Log("JudgeIsStartGuide");
        // Returns false when no level is loaded or the map type is Hallowmas; otherwise it returns
        // true only for map IDs 0, 1 and 2.
        if (GameRuntimeData.levelMapModelInfo == null) return false;
        if(GameRuntimeData.levelMapType == LevelMapType.HallowmasType)
        {
            return false;
        }
        if (GameRuntimeData.levelMapModelInfo.mapID == 0 || GameRuntimeData.levelMapModelInfo.mapID == 1 || GameRuntimeData.levelMapModelInfo.mapID == 2)
        {
            
            return true;
        }
        return false;
    }

    private void StartGuide()
    {
        isGuide = true;
       
        cameraServer.instance.SetIsMove(true);
     
        //关闭ui界面
        UIManager.Instance.DestroyWindow("TouchControllUIWindow");
        UnityEngine.Debug.Log("TouchControllUIWindow");
        //开启飞船引导预制体
        CreatGuideSlime();
        GameLogicManager.instance.Player.gameObject.SetActive(false);

        // On map 0 with the PlayerPrefs key isMovie still 0, the window plays its movie and the
        // guide is hidden again, so StartGuidePlayer is not called here; otherwise the guide
        // starts at once.
        if(PlayerPrefs.GetInt("isMovie",0) == 0 && GameRuntimeData.levelMapModelInfo.mapID == 0)
        {
            UIManager.Instance.OpenWindow<GuideWindow>((window) =>
            {
                GuideWindow gw = (GuideWindow)window;
                gw.MovieAnim();
                guide.gameObject.SetActive(false);
            });
        }
        else
        {
            UIManager.Instance.OpenWindow<GuideWindow>((window) =>
            {
                GuideWindow gw = (GuideWindow)window;
                gw.GuideModel();
            });
            StartGuidePlayer();
        }        
    }

    public void StartGuidePlayer()
    {
        //显示引导飞船
        guide.gameObject.SetActive(true);
        // The guide is shown at once, but its animation starts one second later.
        SetTimeout.add(1f, () =>
        {          
            guide.StartAnim();       
        });
    }

    /// <summary>
    /// 结束引导
    /// </summary>
    public void EndGuide()
    {
        isGuide = false;
        
        cameraServer.instance.SetIsMove(false);

        // After EndAnim, waits one second; the fade's callback then resets data and timer,
        // restarts the map for the current ID, swaps the guide window for touch controls, hides
        // the guide and shows the player.
        guide.EndAnim();

        //关闭引导视图
        SetTimeout.add(1f, () =>
        {
            
            //玩家飞船
            CameraFade.Instance.FadeInToOut(0.3f, 0.3f, 0.3f, () =>
            {
              
                GameLogicManager.instance.ResetGameDataAndTime();
                GameLogicManager.instance.StartLevelTimer();
                
              
                MapManager.instance.Init(GameRuntimeData.levelMapModelInfo.mapID);

                MapManager.instance.gameStart();
                cameraServer.instance.SetTarget(null);
                MapManager.instance.Player = null;
                UIManager.Instance.DestroyWindow("GuideWindow");

                UIManager.Instance.OpenWindow<TouchControllUIWindow>();

                guide.transform.root.gameObject.SetActive(false);

                    GameLogicManager.instance.Player.gameObject.SetActive(true);
            });
        });    
    }

    /// <summary>
    /// 创造预制体
    /// </summary>
    private void CreatGuideSlime()
    {
        // The prefab is instantiated only on the first call and reused afterwards. If no
        // playerGuideService is found, the method logs and stops, leaving the camera target
        // unchanged.
        if (guide == null)
        {
            guide = GetInstanceObject.GetInstance(null, "player_guide").transform.FindChild("player").GetComponent<playerGuideService>();
        }
        if (guide == null)
        {
            UnityEngine.Debug.Log("guide == null");
            return;
        }
        guide.transform.root.gameObject.SetActive(true);
        // For example, map 1 with operationModle 2 gives level_1_guide_2, so each map and control
        // mode gets its own file name.
        guide.recordFileName = "level_" + GameRuntimeData.levelMapModelInfo.mapID + "_guide_" + UserData.operationModle;
        guide.Init();
        cameraServer.instance.SetTarget(guide.gameObject);
    }

    //接受每一次循环
    public void ReceviceUpdate()
    {
        if(isGuide2)
        {
            SendCommand();
        }     
    }

    /// <summary>
    /// 发送指令
    /// </summary>
    private void SendCommand()
    {
        // Every call first switches off all four indices, so a hint stays on only while its
        // condition keeps holding.
        CleanCommand();

        if(GameRuntimeData.levelMapModelInfo.mapID == 0)
        { 
             // On map 0 the else-if gives step2 priority. When the player is both in start state
             // and glued, IsPlayerStatic is also true, but step1 is skipped.
             if (IsStaticAndGlue())
            {
                GlobalEvent.DispatchEvent(EventEnum.GuideTouchUICommand, UILangLocalManager.GetText("level1step2"), 0, ButtonStatus.Flicker, true);
            }
            else if(IsPlayerStatic())
            {
               
                GlobalEvent.DispatchEvent(EventEnum.GuideTouchUICommand, UILangLocalManager.GetText("level1step1"), 3, ButtonStatus.Flicker, true);
            }
        }
        else if (GameRuntimeData.levelMapModelInfo.mapID == 1)
        {
            // Map 1 uses independent ifs, so in start state and glued both step1 (index 3) and
            // step2 (index 0) are sent. Step2 and step3 exclude each other through isStartState.
            if (IsPlayerStatic())
            {
                GlobalEvent.DispatchEvent(EventEnum.GuideTouchUICommand, UILangLocalManager.GetText("level2step1"), 3, ButtonStatus.Flicker, true);
            }

            if (IsStaticAndGlue())
            {
                GlobalEvent.DispatchEvent(EventEnum.GuideTouchUICommand, UILangLocalManager.GetText("level2step2"), 0, ButtonStatus.Flicker, true);
            }

            if (IsSwing())
            {
                GlobalEvent.DispatchEvent(EventEnum.GuideTouchUICommand, UILangLocalManager.GetText("level2step3"), 0, ButtonStatus.Flicker, true);
            }
        }
        else if (GameRuntimeData.levelMapModelInfo.mapID == 2)
        {
            if (IsSwing())
            {
                GlobalEvent.DispatchEvent(EventEnum.GuideTouchUICommand, UILangLocalManager.GetText("level3step1"), 0, ButtonStatus.Flicker, true);
            }
        }
        else if (GameRuntimeData.levelMapModelInfo.mapID == 3)
        {
          
        }
    }

    /// <summary>
    /// 清理所有引导
    /// </summary>
    private void CleanCommand()
    {
        GlobalEvent.DispatchEvent(EventEnum.GuideTouchUICommand, string.Empty, 0, ButtonStatus.Flicker, false);

        GlobalEvent.DispatchEvent(EventEnum.GuideTouchUICommand, string.Empty, 1, ButtonStatus.Flicker, false);

        GlobalEvent.DispatchEvent(EventEnum.GuideTouchUICommand, string.Empty, 2, ButtonStatus.Flicker, false);

        GlobalEvent.DispatchEvent(EventEnum.GuideTouchUICommand, string.Empty, 3, ButtonStatus.Flicker, false);
    }
    private bool IsPlayerStatic()
    {
        // Parsed as isStartState || (speed² < 3000 && !isGlue): true in start state, or when
        // unglued and slower than about 54.8 units per second (√3000).
        if (GameLogicManager.instance.player.isStartState ||  GameLogicManager.instance.player.rigidBody2D.velocity.sqrMagnitude < 3000 && !GameLogicManager.instance.player.isGlue)
        {
            return true;
        }

        return false;
    }

    private bool IsSwing()
    {
        if (!GameLogicManager.instance.player.isStartState && GameLogicManager.instance.player.isGlue)
        {
            return true;
        }

        return false;
    }

    private bool IsStaticAndGlue()
    {
        if (GameLogicManager.instance.player.isStartState && GameLogicManager.instance.player.isGlue)
        {
            return true;
        }

        return false;
    }
}
