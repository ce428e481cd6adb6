/*
 * Handles the login screen. While shown, it listens for LoginSucess, and it closes itself and
 * opens ShowPlayModelWindow either when that event fires or straight away if the user is already
 * logged in. The guest button starts LoginController.AutoLogin, whose success comes back through
 * the same event.
 */
using GALMETOR;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 登录界面 
/// </summary>
public class LoginWindow : UIWindowBase
{
    public Button button_QQ;
    public Button button_Wechat;
    public Button button_Facebook;
    public Button button_Twitter;
    public Button button_XiaoMi;
    public Button button_GameCenter;
    public Button button_YK;
    public UIButtonSwitchSprite uiButtonSwitchSprite;


    public bool showMoreInIOS = true; //是否使用ios独有的更多平台

    [HideInInspector]
    public bool isAutoLogin = true;

    public override void Initialize()
    {

    }



    #region 窗口显示逻辑
    /// <summary>
    /// 窗口显示
    /// </summary>
    protected override void OnShowWindow()
    {
        // Subscribed here and removed in OnHideWindow, so the handler runs only while this window
        // is shown.
        GlobalEvent.AddEvent(EventEnum.LoginSucess, LoginSucess);

        // An already logged-in user skips the screen at once.
        if (UserData.IsLoginSucess)
        {
            LoginSucess();
        }

    }

    protected override void OnShowWindowEnd()
    {
        GameLogicManager.instance.MainMenuMusic();
    }

    private void OffLineLogin()
    {
        LoginController.SetOffLineState();
        LoginSucess();
    }


    protected override void OnHideWindow()
    {
        GlobalEvent.RemoveEvent(EventEnum.LoginSucess, LoginSucess);

    }

    /// <summary>
    /// The event parameters are ignored, so the method can also be called directly without
    /// arguments.
    /// </summary>
    private void LoginSucess(params object[] pars)
    {
        UIManager.Instance.HideWindow(this);
        UIManager.Instance.OpenWindow<ShowPlayModelWindow>();
    }

    public void Button_YK()
    {
        AudioManager.Instance.PlaySFX("button");
        LoginController.AutoLogin();
    }

    #endregion
}
