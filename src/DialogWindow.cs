/*
 * A generic dialog with a title, a message and either one or two buttons. Initialize fills the
 * text and keeps the optional callbacks. Each button handler hides the window first, then calls
 * the callback at its index if one was given.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogWindow : UIWindowBase
{
    public Text title_text;
    public Text content_text;
    public GameObject buttonOneRoot;
    public Text buttonOne_text;
    public GameObject buttonTwoRoot;
    public Text buttonTwo_0_text;
    public Text buttonTwo_1_text;
	private CallBack[] callBacks;

    /// <summary>
    /// Zero or one label shows the single button, labelled "Close" when the array is empty. Two or
    /// more labels show the two-button row, and only the first two labels are used. callBacks may
    /// be null.
    /// </summary>
    public void Initialize(string title,string content, string[] buttonTexts,CallBack[] callBacks = null)
    {
        title_text.text = title;
        content_text.text = content;
		this.callBacks = callBacks;
        if(buttonTexts.Length <= 1)
        {
            if (buttonTexts.Length > 0)
            {
                buttonOne_text.text = buttonTexts[0];
            }
            else
            {
                buttonOne_text.text = "Close";
            }
			
            buttonOneRoot.SetActive(true);
            buttonTwoRoot.SetActive(false);
        }
        else
        {
            buttonTwo_0_text.text = buttonTexts[0];
            buttonTwo_1_text.text = buttonTexts[1];

			buttonOneRoot.SetActive(false);
            buttonTwoRoot.SetActive(true);
        }
    }

    public void Button_0()
    {
		UIManager.Instance.HideWindow(this);
		// The length and null checks let callers pass fewer callbacks than buttons, or none at
		// all.
		if(callBacks != null && callBacks.Length > 0 && callBacks[0]!=null )
		{
			callBacks[0]();
		}
    }
	public void Button_1()
    {
		UIManager.Instance.HideWindow(this);
		if(callBacks != null && callBacks.Length > 1 && callBacks[1]!=null )
		{
			callBacks[1]();
		}
    }

}
