/*
 * Drives login. Initialize subscribes to the connect and login-success events. On connect it logs
 * in with values saved in PlayerPrefs, as a new tourist, or through the SDK. On success it saves
 * the login values and asks the server for the player's level, role, head icon and trail data.
 * Login messages go out through LoginMessageNet as a dictionary of ID, nickname, platform and an
 * optional device ID.
 */
using System;
using System.Collections.Generic;
using GALMETOR;
using UnityEngine;


public class LoginController 
{
    public static string userID = string.Empty;
    public static string nickName = string.Empty;
    public static string platform = string.Empty;

    public static void Initialize()
    {
        Debug.Log("LoginController.Initialize() =>  userID: "+userID+ " __ platform: "+ platform);
        GlobalEvent.AddEvent(NetworkEvent.ConnectSuccess, new EventHandle(ConnectSuccess), false);
        GlobalEvent.AddEvent(EventEnum.LoginSucess, new EventHandle(LoginSucess), false);
    }

    private static void ConnectSuccess(params object[] objs)
    {
        Debug.Log("ConnectSuccess");
        // In the editor the SDK is skipped and saved or tourist values are used; on devices the
        // SDK login runs first unless it has already done so.
        if (Application.isEditor)
        {
            AutoLogin();
        }
        else
        {
            if (SDKLoginController.isSDKLogin)
                AutoLogin();
            else
                SDKLoginController.Login();
        }
        
    }

    private static void LoginSucess(params object[] pars)
    {
        GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "loginoutSuccess");
        // 获取用户数据
        Debug.Log("LoginSucess");
        SaveLoginMessage();

        NetworkManager.Instance.GetMessageController<PlayerLevelDataNet>().GetPlayerLevelData();
        NetworkManager.Instance.GetMessageController<PlayerLevelDataNet>().GetPlayerHallowmasLevelData();
        NetworkManager.Instance.GetMessageController<RoleChangeNet>().GetUnlockRoleInfo();
        NetworkManager.Instance.GetMessageController<PlayerHeadIconNet>().GetUnlockHeadIcon();

        // The head icon index saved on the device, or 0 if there is none, is sent to the server on
        // each login.
        int useIndex = PlayerPrefs.GetInt("HeadIconUse", 0);
        NetworkManager.Instance.GetMessageController<PlayerHeadIconNet>().UseHeadIcon(useIndex, null);
        NetworkManager.Instance.GetMessageController<TrailChangeNet>().GetUnlockRoleInfo();
       
        GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
        Debug.Log("SingleSDK roleLogin");
        // RoleReg is logged only for a newly registered account; RoleLogin is logged on every
        // successful login.
        if (UserData.IsRegister)
        {
            SDKManager.Instance.LogEvent("RoleReg", string.Empty);
        }
        SDKManager.Instance.LogEvent("RoleLogin", string.Empty);
    }

    public static void Login(string id, string nickName, string platform,string deviceID)
    {
        LoginMessageNet net = NetworkManager.Instance.GetMessageController<LoginMessageNet>();

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("ID", id);
        dic.Add("nickName", nickName);
        dic.Add("platform", platform);
        // An empty device ID leaves the key out of the message, which is what TouristLogin relies
        // on.
        if (deviceID != string.Empty)
            dic.Add("deviceID", deviceID);
        net.Login(dic);
    }
    public static void Login(Dictionary<string,object> js)
    {
        LoginMessageNet net = NetworkManager.Instance.GetMessageController<LoginMessageNet>();
        net.Login(js);
    }

    public static void AutoLogin() {
        userID = PlayerPrefs.GetString("ID", string.Empty);
        nickName = PlayerPrefs.GetString("nickName", string.Empty);
        platform = PlayerPrefs.GetString("platform", string.Empty);
        
        if (!string.IsNullOrEmpty(userID))
        {
            Debug.Log("AutoLogin");
            // Each auto-login sends a newly generated YK_ plus GUID device ID, so it differs from
            // one login to the next.
            Login(userID, nickName, platform, "YK_"+System.Guid.NewGuid());
            return;
        }
        else
        {
            // With no saved ID, a tourist login is sent with a newly generated ID and the platform
            // YK.
            TouristLogin();
        }

    }

    public static void TouristLogin() {
        Debug.Log("TouristLogin");
        Login("YK_" + System.Guid.NewGuid(), string.Empty, "YK", string.Empty);
    }

    public static void SetOffLineState()
    {

    }

    public static void SaveLoginMessage()
    {
        // Stores UserData.ID rather than the userID field, so the next AutoLogin reuses the ID
        // UserData holds after this login. Save writes PlayerPrefs to disk.
        PlayerPrefs.SetString("ID", UserData.ID);
        PlayerPrefs.SetString("platform", platform);
        PlayerPrefs.SetString("nickName", nickName);
        PlayerPrefs.Save();
    }

    public static void Logout()
    {
        LoginMessageNet net = NetworkManager.Instance.GetMessageController<LoginMessageNet>();
        net.Logout();
        // The flag is cleared as soon as net.Logout returns, without waiting for a reply.
        UserData.IsLoginSucess = false;
    }
}
