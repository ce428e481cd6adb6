/*
 * Shows the settings panel: Initialize syncs the music and SFX markers to the audio switches and
 * plays the open animation, the buttons toggle those switches, log out or open the control-mode
 * window, and Exit closes with the animation.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置窗口
/// </summary>
public class SettingWindow : UIWindowBase {

    /// <summary>
    /// 关闭音乐对象
    /// </summary>
    public GameObject closedMusic;
    /// <summary>
    /// 关闭音效对象
    /// </summary>
    public GameObject closedSFX;

    /// <summary>
    /// Created in Initialize; Button_Exit hides the window directly while it is still null.
    /// </summary>
    AniUIOpen01 aniUI;

    public GameObject go_black, go_lightBG, go_Mask, go_closeButton;

    Vector3
        v3_bgFrom = new Vector3(1300, 0, 0),
        v3_bgTo = new Vector3(0, 0, 0);

    /// <summary>
    /// Declared as Vector3 but assigned Vector2 values, so each gets a z of 0.
    /// </summary>
    Vector3
        v2_sizeFrom = new Vector2(237, -635),
        v2_sizeTo = new Vector2(237, -338);
    float n_toColor = 1;

    #region 继承的方法
    /// <summary>
    ///初始化函数 
    /// </summary>
    public override void Initialize ()
    {
        //首先判断默认存储配置数据
        closedMusic.SetActive(AudioManager.Instance.GetSwitchSound(SoundType.Music));
        closedSFX.SetActive(AudioManager.Instance.GetSwitchSound(SoundType.SFX));

        aniUI = new AniUIOpen01();
        aniUI.Initialize(go_black, n_toColor, go_lightBG, v3_bgFrom, v3_bgTo, v2_sizeFrom, v2_sizeTo, go_Mask, go_closeButton);

        aniUI.OpenAni(o => { });
    }

    #endregion
    #region 按钮方法
    /// <summary>
    /// 关闭或开启音乐
    /// </summary>
    public void Button_music ()
    {
        //播放按钮按下音效
        AudioManager.Instance.PlaySFX("button");
        //将当前的相反状态赋值到当前状态
        bool soundState = !AudioManager.Instance.GetSwitchSound(SoundType.Music);
        //设置音乐播放器的开关状态
        AudioManager.Instance.SetSwitchSound(SoundType.Music, soundState);
        //根据开关状态，是否显示关闭音乐
        closedMusic.SetActive(soundState);
    }
    /// <summary>
    /// 关闭或开启音效
    /// </summary>
    public void Button_sfx ()
    {
        //播放按钮按下音效
        AudioManager.Instance.PlaySFX("button");
        //将当前的相反状态赋值到当前状态
        bool soundState = !AudioManager.Instance.GetSwitchSound(SoundType.SFX);
        //设置音效播放器的开关状态
        AudioManager.Instance.SetSwitchSound(SoundType.SFX, soundState);
        //根据开关状态，是否显示关闭音效
        closedSFX.SetActive(soundState);
    }

    /// <summary>
    /// 注销玩家
    /// </summary>
    public void Button_logout ()
    {
        AudioManager.Instance.PlaySFX("button");
        //处理数据
        LoginController.Logout();

        // This window is hidden first, then the model window; the login window opens only after
        // that hide finishes, with auto-login turned off.
        UIManager.Instance.HideWindow(this, null, true);
        UIManager.Instance.HideWindow("ShowPlayModelWindow", () =>
        {
            UIManager.Instance.OpenWindow<LoginWindow>(win =>
            {
                ((LoginWindow)win).isAutoLogin = false;//不自动登录
            });

        });


    }
    /// <summary>
    /// 打开控制模式选择窗口
    /// </summary>
    public void Button_Control ()
    {
        AudioManager.Instance.PlaySFX("button");
        UIManager.Instance.OpenWindow<ControlModelChooseWindow>();
    }

    /// <summary>
    /// 关闭设置窗口
    /// </summary>
    public override void Button_Exit ()
    {
        ControlModelChooseWindow show = UIManager.Instance.GetUIWindowInCache<ControlModelChooseWindow>();
        // Exit is ignored while a cached control-mode window is still showing, so that window has
        // to close first.
        if (show != null)
        {
            if (!show.isHide)
            {
                return;
            }
        }

        AudioManager.Instance.PlaySFX("button");

        if (aniUI == null)
        {
            UIManager.Instance.HideWindow(this);
        }
        else
        {
            // The window hides only once the close animation reports completion.
            aniUI.CloseAni(o => { UIManager.Instance.HideWindow(this); });
        }
    }
    #endregion
}
