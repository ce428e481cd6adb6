/*
 * Wraps the ShareSDK component for social login, sharing and friend lists. Awake publishes the
 * instance, routes the SDK's five result callbacks to the handlers below and registers which
 * auth-info keys hold the user id, nickname and icon. The platformType field is the shared state:
 * a successful auth callback sets it and CancelAuthorize resets it to Unknown. GetAuthInfo,
 * GetFriendList, CancelAuthorize and ShareContent all act on it. Authorize and GetFriendList only
 * start a request, and the outcome arrives later in a handler, which logs in, publishes friends or
 * raises share events.
 */
using UnityEngine;
using System.Collections;
using cn.sharesdk.unity3d;
using System.Collections.Generic;
using System;
using GALMETOR;
using GALMETOR.MiniJSON;

/// <summary>
///  ShareSDK 调用分享的示例
/// </summary>
[RequireComponent(typeof(ShareSDK))]
public class ShareSDKController : MonoBehaviour
{
    /// <summary>
    /// ShareSDK对象
    /// </summary>
    [HideInInspector]
    ShareSDK ssdk;

    /// <summary>
    /// 当前平台
    /// </summary>
    public PlatformType platformType;

	/// <summary>
	/// Set in Awake, so each new instance replaces the previous one.
	/// </summary>
	public static ShareSDKController Instance = null;

	void Awake()
	{
		Instance = this;

        ssdk = GetComponent<ShareSDK>();
        // Plain assignment replaces any handler already on the SDK. TryShareMessage later adds a
        // one-shot handler with +=, and that handler runs after OnAuthResultHandler.
        ssdk.authHandler = OnAuthResultHandler;
        ssdk.shareHandler = OnShareResultHandler;
        ssdk.showUserHandler = OnGetUserInfoResultHandler;
        ssdk.getFriendsHandler = OnGetFriendsResultHandler;
        ssdk.followFriendHandler = OnFollowFriendResultHandler;

		// These are the Android key maps OnAuthResultHandler uses to read the auth-info Hashtable.
		// The keys set here equal the class defaults, so only platformType differs between the two
		// entries, and the second keeps the default icon key.
		PlatformKeyForAuthInfo QQPlatOnly = new PlatformKeyForAuthInfo();
		PlatformKeyForAuthInfo WXSessionPlatOnly = new PlatformKeyForAuthInfo();
		QQPlatOnly.platformType = PlatformType.QQ;
		WXSessionPlatOnly.platformType = PlatformType.WeChat;
		QQPlatOnly.ID = "userID";
		QQPlatOnly.nickName = "userName"; 
		QQPlatOnly.headIcon = "userIcon";
		WXSessionPlatOnly.ID = "userID";
		WXSessionPlatOnly.nickName =  "userName";  
		
		// This works in Awake because the field initializer below has already created the lists.
		// Each Awake appends two more entries, and lookups return the first match.
		unityPlatformKeyForAuthInfo.unityAndroidPlatform.Add(QQPlatOnly);
		unityPlatformKeyForAuthInfo.unityAndroidPlatform.Add(WXSessionPlatOnly);
	}

	[HideInInspector]
	public UnityPlatformKeyForAuthInfo unityPlatformKeyForAuthInfo = new UnityPlatformKeyForAuthInfo();

	string content = string.Empty;

    /// <summary>
    ///  授权
    /// </summary>
    /// <returns>
    ///  
    ///  1: 触发授权
    ///  -1 : 没有可用的平台
    ///  
    /// </returns>
	/// 
	bool isAuthorizeAndLogin;
    /// <summary>
    /// Only the FaildToConnect network state stops here with -1; any other state, including not yet
    /// connected, goes on. Otherwise the SDK's own Authorize return value is passed through, and
    /// the outcome comes later in OnAuthResultHandler.
    /// </summary>
    public int Authorize(PlatformType platform, bool isAuthorizeAndLogin = true)
    {
		if (GALMETOR.NetworkManager.Instance.networkState == NetworkState.FaildToConnect) 
		{
			GlobalEvent.DispatchEvent (EventEnum.ShowSmallHintDialog, "plaeaseConnectToServer");
			return -1;
		}
		// Any current authorization is dropped first, so platformType stays Unknown until the new
		// auth callback succeeds. During that gap GetFriendList returns -1 and GetAuthInfo returns
		// null.
		CancelAuthorize ();
		// OnAuthResultHandler reads this flag to decide whether a successful auth also logs in. If
		// two requests overlap, the last call wins.
		this.isAuthorizeAndLogin = isAuthorizeAndLogin;
		if (isAuthorizeAndLogin) {
			GlobalEvent.DispatchEvent (EventEnum.ShowLoadingDialog,"getAuthorize");
		}
        return ssdk.Authorize(platform);
    }

    /// <summary>
    /// 获取已授权用户的信息
    /// </summary>
    /// <returns>已授权用户的信息</returns>
    public Hashtable GetAuthInfo()
    {
        if (platformType == PlatformType.Unknown)
        {
            return null;
        }
        return ssdk.GetAuthInfo(platformType);
    }

    /// <summary>
    /// 分享指定内容到指定社交平台
    /// </summary>
    public int ShareContent(cn.sharesdk.unity3d.ShareContent content)
    {
		// This uses the platform recorded by the last successful auth. On the TryShareMessage
		// path, that platform has already been updated before this call.
		return ssdk.ShowShareContentEditor (platformType, content);
    }

    /// <summary>
    /// 取消授权
    /// </summary>
    public void CancelAuthorize()
    {
        if (platformType == PlatformType.Unknown)
        {
            return;
        }
        ssdk.CancelAuthorize(platformType);
        // The reset comes after the SDK call, so later calls see no authorized platform.
        platformType = PlatformType.Unknown;
    }

    /// <summary>
    /// 获取好友列表
    /// </summary>
    public int GetFriendList(int count,int page)
    {
        // -1 means no request was sent. Otherwise the answer comes in OnGetFriendsResultHandler.
        if (platformType == PlatformType.Unknown)
        {
            return -1;
        }
        return ssdk.GetFriendList(platformType, count, page);
    }

    /// <summary>
    /// 分享游戏
    /// </summary>
    public void ShareGame()
    {
		// This check is stricter than Authorize's: any state other than Connected stops here with
		// the same hint.
		if (NetworkManager.Instance.networkState != NetworkState.Connected) 
		{
			GlobalEvent.DispatchEvent (EventEnum.ShowSmallHintDialog, "plaeaseConnectToServer");
			return;
		}

		UIManager.Instance.OpenWindow<ShareMenuWindow> (win => 
		{
			//截图
			Photoshot.Instance.CaptureScreenshot(ImagePath=>
			{
                Debug.Log(".OpenWindow<ShareMenuWindow>");
				((ShareMenuWindow)win).imagePath = ImagePath;
			});
		});
    }
	
	/// <summary>
	/// Returns false only when the platform name cannot be parsed. True means a share was started
	/// or is waiting on authorization, not that it succeeded.
	/// </summary>
	public bool TryShareMessage(string imagePath, string _platformType,GameModel gameModel)
	{
		PlatformType temp = default(PlatformType);
		try
		{
			// Enum.Parse is case-sensitive here and throws for a null or unknown name, and the
			// catch turns that into false.
			temp = (PlatformType)System.Enum.Parse (typeof(PlatformType),_platformType);
		}
		catch (Exception e) 
		{
			Debug.LogError(e);
			return false;
		}
		
		// The flag is armed for each attempt. The auth handler shares only while it is still true
		// and then clears it, so one successful auth sends at most one share.
		isTryShareMessage = true;
		// A different platform needs a fresh auth first, while the already authorized platform
		// shares at once.
		if (this.platformType != temp)
		{
			// Passing false stops OnAuthResultHandler from logging in, so it only records the new
			// platformType.
			this.Authorize (temp,false);
			// The handler takes itself off at the answer, so a later share's answer finds no old
			// handler holding an old image path and game mode.
			cn.sharesdk.unity3d.EventHandler shareAfterAuthorize = null;
			shareAfterAuthorize = (reqID, state, type1, result) => {
				ssdk.authHandler -= shareAfterAuthorize;
				if (state == ResponseState.Success) 
				{
					if (isTryShareMessage)
					{
						isTryShareMessage = false;
						ShareMessage (imagePath,gameModel);
					}
				}
				else
				{
					// On failure or cancel, no share is sent and isTryShareMessage stays true
					// until the next attempt sets it again.
					GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog,"shareFail");
				}
			};
			// This handler is added after OnAuthResultHandler, so it runs second. By then
			// platformType already holds the new platform when ShareMessage reaches ShareContent.
			ssdk.authHandler += shareAfterAuthorize;
		}
		else
		{
			ShareMessage (imagePath,gameModel);	
		}
		
		return true;
	}
	bool isTryShareMessage;
	void ShareMessage(string imagePath,GameModel gameModel)
	{
		// The share-link and share-image entries are looked up by their key field in the URL
		// config.
		List<NormalURLConfig> normalconfigList = ConfigDataManager.GetConfig<NormalURLConfig> ();
		NormalURLConfig titleURL =  Utils.GetItemFromFieldValue<NormalURLConfig>(normalconfigList,"key","shareTitleURL");
		NormalURLConfig getShareImageUrl =  Utils.GetItemFromFieldValue<NormalURLConfig>(normalconfigList,"key","shareImageUrl");
		
		ShareContent content = new ShareContent();
		content.SetImagePath(imagePath);
		
		// The default text carries the high score, and mission mode replaces it with the level
		// time and number.
		string GetShareText = UILangLocalManager.GetText("shareText",GameRuntimeData.HighScore);
		if (gameModel == GameModel.missionModel)
		{
			// useTime counts hundredths of a second. For example, 12345 gives 12345 / 6000 = 2
			// minutes and 12345 % 6000 / 100 = 345 / 100 = 3 seconds, with leftover hundredths
			// dropped.
			int minutes = GameRuntimeData.levalResultData.useTime / 6000;
			int seconds = GameRuntimeData.levalResultData.useTime % 6000 / 100;
			// levelID is shown plus one, so level 0 reads as 1.
			GetShareText = UILangLocalManager.GetText("shareTextLevel",minutes,seconds,GameRuntimeData.levalResultData.levelID+1);
		}
		
		content.SetText(GetShareText);
		content.SetImageUrl(getShareImageUrl.URL);
		
		content.SetTitle(UILangLocalManager.GetText("shareTitle"));
		content.SetTitleUrl(titleURL.URL);
		content.SetShareType(ContentType.Image);
		
		// This calls the class's ShareContent method, which opens the SDK editor, and the outcome
		// arrives in OnShareResultHandler.
		ShareContent(content);


	}

    #region ShareSDK 各种回调

    void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
		content += "OnAuthResultHandler :" + MiniJSON.jsonEncode (result);

        if (state == ResponseState.Success)
		{
            // This is the only place platformType becomes a real platform. A failed or cancelled
            // auth leaves it as it was, which after Authorize is Unknown.
            platformType = type;

			if (isAuthorizeAndLogin)
			{
			 // User data is read from the SDK's stored auth info for the platform just authorized,
			 // not from the result argument.
			 Hashtable userInfo = ssdk.GetAuthInfo(type);
				
				PlatformType tempType;
				// Every branch gives tempType the value of type, so "platform" is always the enum
				// name of type.
				if (type == PlatformType.QQ) {
					tempType = PlatformType.QQ;
				} else if (type == PlatformType.WeChat) {
					tempType = PlatformType.WeChat;
				} else {
					tempType = type;
				}

				Dictionary<string,object> temp = new Dictionary<string, object>();
				
				UnityEngine.Debug.Log("authorize success !Platform :" + type);
				content += "authorize success !Platform :" + type;
				
				content += "get user info result : " + MiniJSON.jsonEncode(userInfo);
				
				
				try 
				{
					temp.Add ("platform",tempType.ToString());
					
					PlatformKeyForAuthInfo getAuthKeyForAuthInfo = unityPlatformKeyForAuthInfo.GetPlatformKeyForAuthInfo(type);
                    // The ID is prefixed with the platform name: user id 123 on a platform named P
                    // becomes "P_123". A Hashtable returns null for a missing key, which
                    // concatenates as empty and gives "P_".
                    temp.Add("ID", type.ToString()  +"_" + userInfo[getAuthKeyForAuthInfo.ID]);

					temp.Add ("nickName",userInfo[getAuthKeyForAuthInfo.nickName]);
					temp.Add ("headIcon",userInfo[getAuthKeyForAuthInfo.headIcon]);
				}
				catch (Exception e) 
				{
					// An exception here, such as a null userInfo, is only logged. Login still runs
					// below with whatever entries were added before it.
					UnityEngine.Debug.LogError("temp : " + Json.Serialize(temp));
					UnityEngine.Debug.LogError("提取登录信息失败： " + e);
				}
				LoginController.Login (temp);
			}
        }
        else if (state == ResponseState.Fail)
        {
            MonoBehaviour.print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);

            Debug.LogError("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
            content += "fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"];
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
            
            Debug.LogError("cancel !");
            content += "cancel !";
        }
	}

    /// <summary>
    /// This handler only logs the user-info answer, and nothing else reacts to it.
    /// </summary>
    void OnGetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
		{
            print("get user info result :");
            UnityEngine.Debug.Log("get user info result : " + MiniJSON.jsonEncode(result));
            print("Get userInfo success !Platform :" + type);
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
	}

    void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
		{
            print("share successfully - share result :");
            print(MiniJSON.jsonEncode(result));
			// Only success raises events, a hint and ShareSuccess. Failure and cancel are printed
			// only.
			GlobalEvent.DispatchEvent (EventEnum.ShowSmallHintDialog,"shareSuccess");
			GlobalEvent.DispatchEvent (EventEnum.ShareSuccess);
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
            
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

    void OnGetFriendsResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
		content += "OnGetFriendsResultHandler";

        if (state == ResponseState.Success)
        {
            print("get friend list result :");
            print(MiniJSON.jsonEncode(result));

			content += "OnGetFriendsResultHandler: " + MiniJSON.jsonEncode(result);

			// The result is expected to hold a users list of Hashtables with id, name and
			// profile_image_url keys.
			List<object> list  = result ["users"] as List<object>;

			List<CharacterDataItem> temp = new List<CharacterDataItem>();
			try
			{
				// A null list, a non-Hashtable entry or a missing key throws inside the try. The
				// catch keeps the friends converted so far, and the list is still published, even
				// if empty.
				for (int i = 0; i < list.Count; i++) 
				{
					CharacterDataItem dataItem = new CharacterDataItem();
					Hashtable userInfo = list[i] as Hashtable;

					 dataItem.ID = userInfo ["id"].ToString();
					 dataItem.nickName = userInfo["name"].ToString();
					 dataItem.headIcon = userInfo["profile_image_url"].ToString();
					 temp.Add(dataItem);
				}
			}
			catch (Exception e) 
			{
				Debug.LogError(e);
			}
			AddFriendsData.GetFriendsList = temp;


        }
        else if (state == ResponseState.Fail)
        {
            MonoBehaviour.print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);

			content += "fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"];
        }
        else if (state == ResponseState.Cancel)
        {
			content += "cancel !";
			print("cancel !");
        }
	}

    void OnFollowFriendResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("Follow friend successfully !");
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

    #endregion
}

/// <summary>
/// The class is serializable so Unity can store the two key lists, one per device platform.
/// </summary>
[Serializable]
public class UnityPlatformKeyForAuthInfo
{
	public List<PlatformKeyForAuthInfo> unityAndroidPlatform = new List<PlatformKeyForAuthInfo>();
	public List<PlatformKeyForAuthInfo> unityIphonePlatform = new List<PlatformKeyForAuthInfo>();
	
	
	/// <summary>
	/// Picks the list for the running device. Any other runtime, such as the editor, gets a fresh
	/// default key set.
	/// </summary>
	public PlatformKeyForAuthInfo GetPlatformKeyForAuthInfo(PlatformType type)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			return GetPlatformKeyForAuthInfoFormAndroid(type);
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return GetPlatformKeyForAuthInfoFormIphone(type);
		}
		return new PlatformKeyForAuthInfo();
	}
	/// <summary>
	/// The first entry with a matching platformType wins. With no match, a new default instance is
	/// returned, so callers never get null.
	/// </summary>
	PlatformKeyForAuthInfo GetPlatformKeyForAuthInfoFormAndroid(PlatformType type)
	{
		for (int i = 0; i < unityAndroidPlatform.Count; i++) 
		{
			if (type == unityAndroidPlatform[i].platformType)
			{
				return unityAndroidPlatform[i];
			}
		}
		return new PlatformKeyForAuthInfo();
	}
	
	PlatformKeyForAuthInfo GetPlatformKeyForAuthInfoFormIphone(PlatformType type)
	{
		for (int i = 0; i < unityIphonePlatform.Count; i++) 
		{
			if (type == unityIphonePlatform[i].platformType)
			{
				return unityIphonePlatform[i];
			}
		}
		return new PlatformKeyForAuthInfo();
	}
}


/// <summary>
/// Names the keys in an SDK auth-info Hashtable that hold a user's id, nickname and head icon for
/// one platform.
/// </summary>
public class PlatformKeyForAuthInfo
{
    /// <summary>
    /// 当前平台
    /// </summary>
    public PlatformType platformType = PlatformType.QQ;
	public string ID = "userID";
    public string nickName = "userName";
    public string headIcon = "userIcon";
}
