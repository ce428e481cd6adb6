/*
 * Shows a line of text and hides itself durationToClose seconds after the show animation ends.
 * Initialize must be called before the window finishes showing, or the timer starts with the
 * default duration of 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowTitleWindow : UIWindowBase
{
    public Text content_Text;

    private float durationToClose;

    public void Initialize(float durationToClose, string content)
    {
        this.durationToClose = durationToClose;

        content_Text.text = content;

        Debug.Log("ShowTitleWindow-----------------------------");
    }

    protected override void OnShowWindowEnd()
    {
        SetTimeout.add(durationToClose, delegate
        {
            UIManager.Instance.HideWindow(this);
        },
        true,
        true);
    }
}
