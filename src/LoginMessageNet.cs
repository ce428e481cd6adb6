/*
 * Handles login, logout and player-info requests through one controller, and the state field tells
 * the shared reply handler which request is pending. A successful login or info reply copies the
 * profile into UserData and raises UpdatePlayerInfo. An info reply may also open the sign-in
 * window. Login records the platform and runs its first-login hooks once, guarded by
 * UserData.IsLoginSucess, and logout clears that flag. A reply with a nonzero Code is ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using GALMETOR;
using System;

public class LoginMessageNet : NetWorkSendReceiveBase
{
    /// <summary>
    /// Login sets 0, Logout sets 1 and GetPlayerInfo sets 2. The reply handler branches on whatever
    /// value the field holds when the reply arrives.
    /// </summary>
    private int state = 0;
    private CallBack callback = null;

    private string platform = string.Empty;
    
    public void Login(string id,string nickName,string platform)
    {
        state = 0;
        Dictionary<string, object> message = new Dictionary<string,object>();
        message.Add("MC", 1);
        message.Add("ID",id);
        message.Add("platform",platform);
        // Stored so the reply handler can copy it into UserData.platform once login succeeds.
        this.platform =platform;
        SendMessage(message,true);
    }
    
    public void Login(Dictionary<string,object> js)
    {
        state = 0;
        if (js == null)
        {
            return;
        }        
        // This adds the code into the caller's own dictionary, so a map that already holds MC
        // makes Add throw. The map must also contain a platform entry, or the indexer throws.
        js.Add("MC", 1);
        platform = js["platform"].ToString() ;
        SendMessage(js, true);
    }

    public void Logout()
    {
        state = 1;
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 25);
        SendMessage(message, true);
    }

    public void GetPlayerInfo(CallBack callback = null)
    {
        state = 2;
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 24);
        SendMessage(message, false);
        // The handler clears it after one use, so each callback runs at most once.
        this.callback = callback;
    }

    protected override void ReceviceMessage(System.Collections.Generic.Dictionary<string, object> mes)
    {
        if (mes["Code"].ToString() != "0")
        {
           //获取玩家信息失败时  
           return;
        }
        if(state == 0 || state ==2)
        {
            UserData.ID = mes["ID"].ToString();
            UserData.nickName = mes["nickName"].ToString();
            UserData.HighScore = int.Parse(mes["highScore"].ToString());
            UserData.CoinNumber = int.Parse(mes["coinNumber"].ToString());
            UserData.DiamondNumber = int.Parse(mes["diamondNumber"].ToString());
            UserData.IsShared = bool.Parse(mes["IsShare"].ToString());


            // Only the player-info reply is read for SignAward, and that value decides whether the
            // sign-in window opens.
            if (state == 2) {

                int n_diamond = int.Parse (mes ["SignAward"].ToString ());

                OpenSignInWindow(n_diamond);
            }

            // The headIcon key must be present. A null value leaves the old icon in place, and an
            // empty string is stored as 0.
            if (mes["headIcon"] != null)
            {
                UserData.headIcon = mes["headIcon"].ToString();
                if (string.IsNullOrEmpty(UserData.headIcon))
                {
                    UserData.headIcon = "0";
                }
            }
			if(mes.ContainsKey ("WatchADSpace"))
			{
				int WatchADSecond = int.Parse (mes ["WatchADSpace"].ToString ());
				if(WatchADSecond != -1)
				{
				}
			}
            if (mes.ContainsKey("RegisterData"))
            {
                UserData.RegisterData = mes["RegisterData"].ToString();
            }
            if (mes.ContainsKey("isRegister"))
            {
                UserData.IsRegister = bool.Parse(mes["isRegister"].ToString());
            }
            if (callback != null)
            {
                callback();
                callback = null;
            }
            GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
        }

        
        // These steps are login-only. The role-creation hooks run when the server marks the player
        // as newly registered, and the main-menu and login hooks run only while IsLoginSucess is
        // still false.
        if (state == 0)
        {
            UserData.platform = platform;
            if (UserData.IsRegister)
            {
                Athena_Callback.CreateRole();
                AthenaData.ROLE_regtime = System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss");
            }
            if(!UserData.IsLoginSucess)
            {
                Athena_Callback.EnterMainMenu();       
                BAManager.CharacterLogin();
            }
            UserData.IsLoginSucess = true;
            Debug.Log("LoginSucess");
        }
        if(state == 1)
        {
            UserData.IsLoginSucess = false;
        }
    }



    /// <summary>
    /// 签到 unitiy大厅
    /// </summary>
    /// <param name="n_diamond"></param>
    void OpenSignInWindow(int n_diamond)
    {
        // A SignAward of -1 shows nothing. If the window is already open the method returns.
        // During a running game the sign-in is completed through SignInNet instead of opening the
        // window.
        if (n_diamond != -1)
        {
            if (SignInWindow.isOpen)
            {
                return;
            }
            if (GameLogicManager.instance.isStart)
            {
                SignInNet n_net = GALMETOR.NetworkManager.Instance.GetMessageController<SignInNet>();
                n_net.SingInSuccess();
            }
            else
            {
                // Set before OpenWindow, so a repeat reply sees the window as open and returns
                // early.
                SignInWindow.isOpen = true;
                UIManager.Instance.OpenWindow<SignInWindow>((o) =>
                    {
                        SignInWindow win = (SignInWindow)o;
                        win.Initialize(n_diamond);
                    });
            }

            
            
        }
        else
        {
            Debug.Log("SignInwindow  n_diamond = -1  !!");
        }


    }
}
