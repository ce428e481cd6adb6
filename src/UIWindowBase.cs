/*
 * Base component for a window whose content sits under windowRoot, with an optional backdrop under
 * backgroundRoot. isHide tracks visibility, and state tracks progress: Closed, Opening, ready on
 * show, then Closing, Closed on hide. Showing waits until the end of the frame in a coroutine,
 * then plays the optional open animation from a DoTweenAnimtions component before setting ready.
 * Hiding plays the close animation unless told to skip it. Subclasses hook in through Initialize,
 * Button_Exit and the virtual On* methods, while UIManager owns registration and destruction.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIWindowBase : MonoBehaviour
{
    public GameObject windowRoot;
    public GameObject backgroundRoot;
    /// <summary>
    /// When true, UIManager shows this window even while others are mid-transition, and this
    /// window's own transitions do not block other windows.
    /// </summary>
    public bool isAnyStateOpen = false;
    public WindowState state = WindowState.Closed;
    string windowName = string.Empty;
    public string WindowName
    {
        get
        {
            // Cached from the runtime class name, so the subclass name, not UIWindowBase, becomes
            // the UIManager key.
            if (string.IsNullOrEmpty(windowName))
                windowName = this.GetType().Name;
            return windowName;
        }
    }

    /// <summary>
    /// Starts true and changes only in Awake, ShowWindow and HideWindow.
    /// </summary>
    public bool isHide = true;

    protected DoTweenAnimtions animData;
    #region Window Animations
    #region Init
    /// <summary>
    /// This Func must be executed once!
    /// </summary>
    public void StartUIIni()
    {
        gameObject.name = WindowName;
        Initialize();
    }

    public void ShowInTop()
    {
        transform.SetAsLastSibling();
    }

    public virtual void Initialize() { }

    void Awake()
    {
        // Moves windowRoot to the close animation's end state, so the first open animation starts
        // from the hidden pose. closeAnim is used without a null check, so a DoTweenAnimtions
        // component must define CloseWindowAnim.
        animData = this.GetComponent<DoTweenAnimtions>();
        if(animData != null)
        {
            AnimationItemData closeAnim = animData.GetAnimationItemData("CloseWindowAnim");
            for (int i = 0; i < closeAnim.moveTypeList.Count; i++)
            {
                AnimDataBase adb = closeAnim.GetAnimMovementDataByUse(closeAnim.moveTypeList[i]);
                if (adb != null)
                    adb.SetTweenEndState(windowRoot.transform);
            }
        }
        if (windowRoot) windowRoot.SetActive(false);
        if (backgroundRoot) backgroundRoot.SetActive(false);
        isHide = true;
        OnAwake();
    }

    protected virtual void OnAwake(){}
    #endregion

    #region Show
    public void ShowWindow()
    {
        // The first show hands the real work to ShowTempWin. Repeat calls on a visible window only
        // reactivate the roots and bring the window to the front, with no animation or state
        // change.
        if (isHide)
        {
            state = WindowState.Opening;
            isHide = false;
            if (backgroundRoot) backgroundRoot.SetActive(true);

            // Any hide before this coroutine resumes cancels it through StopAllCoroutines, so
            // OnShowWindow is then never called.
            StartCoroutine("ShowTempWin");
        }
        else
        {
            if (windowRoot)
                windowRoot.SetActive(true);
            if (backgroundRoot)
                backgroundRoot.SetActive(true);
            ShowInTop();
        }
    }
    IEnumerator ShowTempWin()
    {
        yield return new WaitForEndOfFrame();
        OnShowWindow();
        windowRoot.SetActive(true);
        // SetAsLastSibling draws the window above its siblings under the same parent.
        ShowInTop();
        if (animData != null)
        {
            animData.PlayAnim("OpenWindowAnim", windowRoot.transform, new CallBack(ShowWindowEnd));
        }
        else
        {
            ShowWindowEnd();
        }


    }
    void ShowWindowEnd()
    {
        state = WindowState.ready;
        OnShowWindowEnd();
    }
    protected virtual void OnShowWindow() { }
    protected virtual void OnShowWindowEnd() { }

    #endregion

    #region Hide
    public void HideWindow(CallBack callBack = null, bool isHideImmediately = false)
    {

        // A hidden window still gets state Closing here, but nothing else happens and the callback
        // is not called. UIManager.HideWindow sends hidden windows to HideWindowImmediately
        // instead.
        state = WindowState.Closing;
        // Cancels a pending ShowTempWin, so a window hidden during its opening frame is not shown
        // afterwards.
        StopAllCoroutines();
        if (isHide == false)
        {
            isHide = true;

            if (animData != null && isHideImmediately == false)
            {
                animData.PlayAnim("CloseWindowAnim", windowRoot.transform, new CallBack(() =>
                {
                    HideWindowImmediately(callBack);
                }));
            }else
            {
                HideWindowImmediately(callBack);
            }
        }
    }

    public void HideWindowImmediately(CallBack callBack = null)
    {
        StopAllCoroutines();
        state = WindowState.Closed;
        // windowRoot is required here, while backgroundRoot is optional.
        windowRoot.SetActive(false);
        if (backgroundRoot) backgroundRoot.SetActive(false);
        OnHideWindow();
        if (callBack != null) callBack();
    }

    protected virtual void OnHideWindow() { }

    #endregion

    public void DestroyWindow()
    {
        UIManager.Instance.DestroyWindow(this);
    }

    protected virtual void OnDestroy() { }
    #endregion
    #region Button function
    public virtual void Button_Exit()
    {
    }
    #endregion
    #region Window update

    private void Update()
    {
        // Escape reaches Button_Exit only while the window is visible. Every visible window
        // receives the same key press.
        if (Input.GetKeyDown(KeyCode.Escape) && isHide == false)
        {
            Button_Exit();
        }
        OnUpdate();
    }

    protected virtual void OnUpdate() { }
    #endregion
}
