/*
 * Switches a player info button between a normal and a pressed look by showing and hiding two
 * lists of objects, and passes each click on to a sprite switcher. In normal state it also asks
 * the cached MainMenuWindow to show its logo and clear its toggles, and it hides
 * RankingListWindow. Start hooks the Button click and puts the button in normal state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 主菜单上玩家信息
/// </summary>
public class MainMenuWindow_PlayerInfo_Button : MonoBehaviour {

    public UIButtonSwitchSprite uibss;

    Button Button_playerInfo;
    private bool isPress;

    /// <summary>
    /// 按下状态下需要隐藏的物体
    /// </summary>
    public List<GameObject> hindeInPress = new List<GameObject>();

    /// <summary>
    /// 按下状态下需要显示的物体
    /// </summary>
    public List<GameObject> showInPress = new List<GameObject>();

    public bool isButton_playerInfo = true;

    private MainMenuWindow mainWin;

    void Start()
    {
        // Looked up in UIManager's cache; it may be null, which is why NormalState tests it before
        // use.
        mainWin = UIManager.Instance.GetUIWindowInCache<MainMenuWindow>();

        Button_playerInfo = GetComponent<Button>();
        Button_playerInfo.onClick.AddListener(OnClick);
        isPress = false;
        NormalState();
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    public void OnClick()
    {
        // Each click flips isPress, and uibss.OnClick runs in both branches so the sprite follows
        // every click.
        if (!isPress)
        {
            PressState();
            isPress = true;
        }
        else
        {
            isPress = false;
            NormalState();
        }
        uibss.OnClick();
    }

    /// <summary>
    /// Called from MainMenuWindow.Initialize to force the normal state whatever the current one.
    /// </summary>
    public void Reset()
    {
        isPress = false;
        NormalState();
        uibss.Reset();
    }

    /// <summary>
    /// 普通状态
    /// </summary>
    public void NormalState()
    {
        if(isButton_playerInfo && mainWin)
            mainWin.SetLogoAndInfosIsActive(true);
       
        // RankingListWindow is hidden even when isButton_playerInfo is false.
        UIManager.Instance.HideWindow("RankingListWindow");
        isActiveObj(true, hindeInPress);
        isActiveObj(false, showInPress);
    }

    /// <summary>
    /// 按下状态
    /// </summary>
    public void PressState()
    {
        if (isButton_playerInfo)
        {
        }
        isActiveObj(false, hindeInPress);
        isActiveObj(true, showInPress);
    }

    void isActiveObj(bool active,List<GameObject> objlists) {
        for (int i = 0; i < objlists.Count; i++)
        {
            objlists[i].SetActive(active);
        }
    }
}
