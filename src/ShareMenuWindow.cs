/*
 * Shares the image at imagePath to Facebook or Twitter together with the current game model. In
 * the editor a button only dispatches ShareSuccess. On a device it first registers the matching
 * share method as the Gallery permission callback, then shares at once if askPermission returns
 * true; otherwise sharing is left to that callback.
 */
using UnityEngine;
using cn.sharesdk.unity3d;

public class ShareMenuWindow : UIWindowBase
{
    /// <summary>
    /// Set from code by whoever opens this window, so it is hidden in the inspector.
    /// </summary>
    [HideInInspector]
    public string imagePath;

    /// <summary>
    /// Facebook分享
    /// </summary>
    public void Button_Facebook_share()
    {
        if (Application.isEditor)
        {
            GlobalEvent.DispatchEvent(EventEnum.ShareSuccess);
        }
        else
        {
            //android权限检查
            Gallery.Instance.callBackk = new CallBack<bool>(Facebook_share);
            if (Gallery.Instance.askPermission())
            {
                Facebook_share();
            }
        }
    }

    public void Button_Twitter_share()
    {
        if (Application.isEditor)
        {
            GlobalEvent.DispatchEvent(EventEnum.ShareSuccess);
        }
        else
        {
            //android权限检查
            Gallery.Instance.callBackk = new CallBack<bool>(Twitter_share);
            if (Gallery.Instance.askPermission())
            {
                Twitter_share();
            }
        }
    }

    /// <summary>
    /// The bool parameter lets this method serve as a CallBack&lt;bool&gt;; its value is not read.
    /// </summary>
    void Facebook_share(bool res = true)
    {
        ShareSDKController.Instance.TryShareMessage(imagePath, PlatformType.Facebook.ToString(), GameLogicManager.instance.currentGameModel);
    }

    void Twitter_share(bool res = true)
    {
        ShareSDKController.Instance.TryShareMessage(imagePath, PlatformType.Twitter.ToString(), GameLogicManager.instance.currentGameModel);
    }

    public void Button_Close()
    {
        UIManager.Instance.HideWindow(this);
    }

    /// <summary>
    /// Back or exit closes the menu the same way as the close button.
    /// </summary>
    public override void Button_Exit()
    {
        Button_Close();
    }
}
