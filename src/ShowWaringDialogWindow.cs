/*
 * Warning dialog with optional download progress. The progress label stays hidden until a
 * downLoadProgress event arrives while the dialog is shown, and a click closes the dialog only
 * when isCloseWhenClick is set. Initialize's default of false overrides the field's inspector
 * default of true unless the caller passes true.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowWaringDialogWindow : UIWindowBase
{
    public Text contentText;
    public Text progress;

    public bool isCloseWhenClick = true;

    public void Initialize(string content, bool isCloseWhenClick = false)
    {
        Debug.LogWarning("ShowWaringDialogWindow Initialize");
        contentText.text = content;
        this.isCloseWhenClick = isCloseWhenClick;
        progress.gameObject.SetActive(false);
        windowRoot.SetActive(true);
    }

    protected override void OnShowWindow()
    {
        GlobalEvent.AddEvent(EventEnum.downLoadProgress, ChangeDialogProgress, false);
    }

    protected override void OnHideWindow()
    {
        GlobalEvent.RemoveEvent(EventEnum.downLoadProgress, ChangeDialogProgress);
    }

    public void Button_close()
    {
        if (isCloseWhenClick)
        {
            UIManager.Instance.HideWindow(this);
        }
    }

    public void ChangeDialogProgress(params object[] pars)
    {
        // pars[0] must be a boxed float fraction; 0.456 becomes 45%, because the cast to int
        // truncates.
        float _data = (float)pars[0];
        progress.gameObject.SetActive(true);
        progress.text = ((int)(_data * 100)).ToString() + "%";

    }


    /// <summary>
    /// ShowInTop is called every frame rather than once.
    /// </summary>
    private void Update()
    {
        ShowInTop();

    }
}
