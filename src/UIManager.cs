/*
 * Keeps one scene-wide registry of windows, keyed by each window component's class name, and
 * drives every window through it. Opening looks the name up first. On a miss it loads the prefab
 * asynchronously through ResourcesManager and instantiates it under UIRoot. Both paths then meet
 * in WindowOpenDealWith, which registers the window, initialises it and, unless the open is
 * cache-only, shows it. Hide and destroy calls find windows through the same dictionary and leave
 * the animation work to UIWindowBase. Bulk operations loop over a copied list of the dictionary
 * values, so windows can be removed during the loop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    #region 可以填写的东西
    public EventSystem currentEventSystem;
    public GameObject UIRoot;
    #endregion
    /// <summary>
    /// Awake and OnEnable set this field. The getter searches the scene for an object named
    /// "UIManager" only when it is read before either of them has run.
    /// </summary>
    private static UIManager instance = null;
    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("UIManager").GetComponent<UIManager>();
            }
            return instance;
        }
    }

    private UIWindowBase nowWindow;
    /// <summary>
    /// Set to the last window shown through WindowOpenDealWith. Cache-only opens and opens blocked
    /// by another window's transition leave it unchanged.
    /// </summary>
    public UIWindowBase topWindow;

    /// <summary>
    /// Holds every opened or cached window, keyed by WindowName, which defaults to the runtime
    /// class name. A key is added once and removed only by DestroyWindow.
    /// </summary>
    Dictionary<string, UIWindowBase> winLists = new Dictionary<string, UIWindowBase>();

    void Awake()
    {
        instance = this;
        currentEventSystem = EventSystem.current;
    }

    private void OnEnable()
    {
        instance = this;
    }

    public T GetUIWindowInCache<T>() where T : UIWindowBase
    {
        // The key is the type's short name, which matches the default WindowName. Returns null
        // when nothing is cached under it.
        string winName = typeof(T).Name;
        return (T)GetUIWindowInCache(winName);
    }

    public UIWindowBase GetUIWindowInCache(string winName)
    {
        if (winLists.ContainsKey(winName))
        {
            return winLists[winName];
        }
        else
        {
            return null;
        }
    }

    #region Open Window
    public void OpenWindow(string winName, CallBack<UIWindowBase> winCallBack = null)
    {
        // The string is resolved with Type.GetType, so it must be a name that method can find,
        // including the namespace if the class has one.
        OpenWindowAddStack(Type.GetType(winName), false, winCallBack);
    }

    public void OpenWindow<T>(CallBack<UIWindowBase> winCallBack = null) where T : UIWindowBase
    {
        OpenWindowAddStack(typeof(T), false, winCallBack);
    }

    /// <summary>
    /// Open window into cache, without showing it
    /// </summary>
    public void OpenWindowToCache<T>(CallBack<UIWindowBase> winCallBack = null) where T : UIWindowBase
    {
        OpenWindowAddStack(typeof(T), true, winCallBack);
    }

    public void OpenWindowToCache(string winName, CallBack<UIWindowBase> winCallBack = null)
    {
        OpenWindowAddStack(Type.GetType(winName), true, winCallBack);
    }

    /// <summary>
    /// Every public open overload passes through here before reaching the private OpenWindow.
    /// </summary>
    void OpenWindowAddStack(Type windowType, bool isCache = false, CallBack<UIWindowBase> winCallBack = null)
    {
        OpenWindow(windowType, isCache, winCallBack);
    }

    private void OpenWindow(Type windowType, bool isCache = false, CallBack<UIWindowBase> winCallBack = null)
    {

        string winName = windowType.Name;

        // Cache hit: the existing instance goes through WindowOpenDealWith synchronously, so the
        // callback runs before this method returns.
        if (winLists.ContainsKey(winName))
        {
            UIWindowBase uibase = winLists[winName];
            WindowOpenDealWith(uibase, isCache);
            if (uibase != null && winCallBack != null)
                winCallBack(uibase);
        }
        else
        {
            // Cache miss: the callback runs only after the asynchronous load completes, and only
            // on success. A failed load or failed instantiation logs an error and never invokes
            // winCallBack. A window that an earlier open of the same name registered while this load
            // waited is opened from the cache instead of being created twice.
            ResourcesManager.Instance.LoadResourcesDataAsync(UIFrameUtility.GetUIWindowPrefabPath(windowType), (data) =>
            {
                if (winLists.ContainsKey(winName))
                {
                    OpenWindow(windowType, isCache, winCallBack);
                }
                else if (data != null && data.MemoryData != null)
                {
                    GameObject temp = UIFrameUtility.AddPrefabToChild(UIRoot, data.MemoryData as GameObject);
                    if (temp != null)
                    {
                        UIWindowBase newUI = temp.GetComponent<UIWindowBase>();
                        WindowOpenDealWith(newUI,isCache);
                        if (newUI != null && winCallBack != null)
                            winCallBack(newUI);
                    }else
                    {
                        Debug.LogError("Can not AddPrefabToChild :");
                    }
                }else
                {
                    Debug.LogError("Can not Load UIWindow:" + winName);
                }
            });
        }
    }
    #region old_version load windows
    /// <summary>
    /// Shared tail of both open paths. Every open, cached or not, calls StartUIIni, so Initialize
    /// runs again each time a cached window is reopened.
    /// </summary>
    void WindowOpenDealWith(UIWindowBase win, bool isCache = false)
    {
        if (!winLists.ContainsKey(win.WindowName))
        {
            winLists.Add(win.WindowName, win);
        }
        win.StartUIIni();

        // A window that is not isAnyStateOpen is registered and initialised but not shown while
        // any non-isAnyStateOpen window is Opening or Closing. The request is dropped rather than
        // queued, yet the caller's callback still receives the window.
        if (!win.isAnyStateOpen && IsHaveWindowChanging())
            return;

        if (isCache)
            return;

        topWindow = win;
        win.ShowWindow();
    }

    public bool IsHaveWindowChanging()
    {
        // Works on a copy of the dictionary values. It returns true as soon as one blocking window
        // is found mid-transition.
        List<UIWindowBase> uiList = new List<UIWindowBase>(winLists.Values);

        for (int i = 0; i < uiList.Count; i++)
        {
            if (uiList[i].state == WindowState.Closing || uiList[i].state == WindowState.Opening)
            {
                //是否独立打开的界面
                if (!uiList[i].isAnyStateOpen)
                    return true;
            }
        }
        return false;
    }
    #endregion

    #endregion
    #region Hide Window
    /// <summary>
    /// Hide Window, if can't find window, do nothing
    /// </summary>
    public void HideWindow(string windowName, CallBack callback = null, bool isHideImmediately = false)
    {
        UIWindowBase uiW = GetUIWindowInCache(windowName);
        HideWindow(uiW, callback, isHideImmediately);
    }

    public void HideWindow(UIWindowBase window, CallBack callback = null, bool isHideImmediately = false)
    {
        // Unknown or unregistered windows still get their callback, so callers can always continue
        // from it.
        if (window == null || winLists.ContainsKey(window.WindowName) == false)
        {
            if (callback != null) callback();
            return;
        }
        // A window that is already hidden skips the animation and goes through
        // HideWindowImmediately. That call still sets state to Closed, runs OnHideWindow and calls
        // the callback.
        if (window.isHide == false) window.HideWindow(callback, isHideImmediately);
        else window.HideWindowImmediately(callback);
    }
    #endregion

    #region Hide All Windows
    public string[] GetAllShowWindowInCache()
    {
        List<string> result = new List<string>();
        foreach (var item in winLists)
        {
            if (item.Value.isHide == false)
            {
                // Collects GameObject names, which StartUIIni sets equal to WindowName, so they
                // can be passed back to the name-based hide and destroy methods.
                result.Add(item.Value.name);
            }
        }

        return result.ToArray();
    }
    public void HideAllWindow(UIWindowBase exceptWindow)
    {
        UIWindowBase[] exceptWindows = null;
        if (exceptWindow != null)
        {
            exceptWindows = new UIWindowBase[1];
            exceptWindows[0] = exceptWindow;
        }
        HideAllWindow(exceptWindows);
    }
    /// <summary>
    /// Hides every visible window not in the exclusion list without animation. Exclusion compares
    /// instances, not names.
    /// </summary>
    public void HideAllWindow(UIWindowBase[] exceptWindows = null)
    {
        List<UIWindowBase> exceptList = new List<UIWindowBase>();
        if (exceptWindows != null)
            exceptList = new List<UIWindowBase>(exceptWindows);

        // The loop works on a detached copy, and a null or empty exclusion array means every
        // visible window is hidden.
        List<UIWindowBase> targetWindowList = GetListFromwinListsCatch();
        for (int i = 0; i < targetWindowList.Count; i++)
        {
            if (targetWindowList[i].isHide == false && !exceptList.Contains(targetWindowList[i]))
            {
                HideWindow(targetWindowList[i],null,true);
            }
        }
    }
    /// <summary>
    /// Destroy all UIWindow
    /// </summary>
    /// <param name="exceptWindows">ignore windows</param>
    public void DestroyAllWindow(UIWindowBase[] exceptWindows = null)
    {
        List<UIWindowBase> exceptList = new List<UIWindowBase>();
        if (exceptWindows != null)
            exceptList = new List<UIWindowBase>(exceptWindows);
        
        // A copy is required because DestroyWindow removes entries from winLists during the loop.
        // Enumerating the dictionary itself while it changes would throw.
        List<UIWindowBase> targetWindowList = GetListFromwinListsCatch();
        for (int i = 0; i < targetWindowList.Count; i++)
        {
            if (!exceptList.Contains(targetWindowList[i]))
            {
                DestroyWindow(targetWindowList[i]);
            }
        }
    }
    /// <summary>
    /// Destroy all UIWindow
    /// </summary>
    /// <param name="exceptWindowsNames">ignore windows's name</param>
    public void DestroyAllWindow(string[] exceptWindowsNames)
    {
        // This overload excludes windows by WindowName rather than by instance.
        List<string> exceptList = new List<string>();
        if (exceptWindowsNames != null)
            exceptList = new List<string>(exceptWindowsNames);

        List<UIWindowBase> targetWindowList = GetListFromwinListsCatch();
        for (int i = 0; i < targetWindowList.Count; i++)
        {
            if (!exceptList.Contains(targetWindowList[i].WindowName))
            {
                DestroyWindow(targetWindowList[i]);
            }
        }
    }

    /// <summary>
    /// Returns a new list detached from the dictionary, so callers may remove windows while walking
    /// it.
    /// </summary>
    List<UIWindowBase> GetListFromwinListsCatch()
    {
        UIWindowBase[] winArry = new UIWindowBase[winLists.Values.Count];
        winLists.Values.CopyTo(winArry, 0);
        List<UIWindowBase> targetWindowList = new List<UIWindowBase>(winArry);
        return targetWindowList;
    }
    #endregion
    /// <summary>
    /// Removes the entry first, then hides the window without animation and destroys its
    /// GameObject. Unlike HideWindow, the callback runs only when the name was registered.
    /// </summary>
    public void DestroyWindow(string windowName, CallBack callback = null)
    {
        if (winLists.ContainsKey(windowName))
        {
            UIWindowBase temp = winLists[windowName];
            winLists.Remove(windowName);
            if (nowWindow == temp) nowWindow = null;
            // The immediate hide runs OnHideWindow before destruction. Destroy itself takes effect
            // at the end of the frame.
            temp.HideWindow(null, true);
            Destroy(temp.gameObject);
            if (callback != null) callback();
        }
    }

    public void DestroyWindow(UIWindowBase window, CallBack callback = null)
    {
        // window must not be null, because its WindowName is read directly.
        DestroyWindow(window.WindowName, callback);
    }
}
