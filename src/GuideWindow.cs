/*
 * Tutorial overlay that highlights the move, fire, jump and next-level buttons on command, and
 * plays an intro cutscene before the guide starts. Commands arrive through the GuideCommand event
 * as a button index, a show flag and a pause flag. A command that repeats a button's current state
 * is ignored. A pausing command freezes game time, flashes the button's effect, then restores the
 * button's color and time on short timers. The guide buttons' layout follows the player's control
 * mode, and the cutscene ends by recording that it was seen and starting the guide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuideWindow : UIWindowBase {

    // Use this for initialization
    void Start () {
        GlobalEvent.AddEvent(EventEnum.GuideCommand, receviceCommand);
    }
	
	public void receviceCommand (params object[] pars) {
        // Parameters must be an int index followed by two bools; any other types make these casts
        // throw.
        int buttonIndex = (int)pars[0];
        bool isShow = (bool)pars[1];
        bool isPause = (bool)pars[2];
        ShowGuideAnim(buttonIndex, isShow, isPause);
	}

    /// <summary>
    /// All three lists are indexed by Guide_Button_Type. buttonState and buttonEffect need a slot
    /// for every index buttonGuide allows, and effect slots start as null.
    /// </summary>
    public List<GameObject> buttonEffect = new List<GameObject>();
    public List<bool> buttonState = new List<bool>();
    public List<Image> buttonGuide = new List<Image>();
    public override void Initialize()
    {
        base.Initialize();
        // All four guide buttons start dimmed.
        ChangeColor((int)Guide_Button_Type.move, false);
        ChangeColor((int)Guide_Button_Type.fire, false);
        ChangeColor((int)Guide_Button_Type.jump, false);
        ChangeColor((int)Guide_Button_Type.enternextLevel, false);

        // One-button mode hides move and fire and pins jump near the bottom-left corner; otherwise
        // jump sits 300 units in from the bottom-right corner.
        if(UserData.operationModle == OperationModle.OneButton)
        {
            buttonGuide[(int)Guide_Button_Type.move].gameObject.SetActive(false);
            buttonGuide[(int)Guide_Button_Type.fire].gameObject.SetActive(false);
            buttonGuide[(int)Guide_Button_Type.jump].GetComponent<RectTransform>().anchorMin = Vector2.zero;
            buttonGuide[(int)Guide_Button_Type.jump].GetComponent<RectTransform>().anchorMax = Vector2.zero;
            buttonGuide[(int)Guide_Button_Type.jump].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(100, 118, 0);
        }
        else
        {
            buttonGuide[(int)Guide_Button_Type.move].gameObject.SetActive(true);
            buttonGuide[(int)Guide_Button_Type.fire].gameObject.SetActive(true);
            buttonGuide[(int)Guide_Button_Type.jump].GetComponent<RectTransform>().anchorMin = new Vector2(1, 0);
            buttonGuide[(int)Guide_Button_Type.jump].GetComponent<RectTransform>().anchorMax = new Vector2(1, 0);
            buttonGuide[(int)Guide_Button_Type.jump].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-300, 118, 0);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        GlobalEvent.RemoveEvent(EventEnum.GuideCommand, receviceCommand);
    }

    private void ShowGuideAnim(int buttonIndex, bool isShow, bool isPause)
    {
        // Commands that repeat the current state, or use an index past buttonGuide, are dropped
        // before any state changes.
        if(Judge(buttonIndex, isShow))
        {
            buttonState[buttonIndex] = isShow;
        }
        else
        {
            return;
        }
        if (isPause)
        {
            // Game time stops here. The effect shows 0.5 s later, and GuideAnim3 restores the
            // color and time 0.2 s after that.
            Time.timeScale = 0;
            SetTimeout.add(0.5f, delegate() {
                GuideAnim1(buttonIndex, isShow);
            }, true, true);
        }else
        {
            ChangeColor(buttonIndex, isShow);
            showTipsEffect(buttonIndex, isShow);
        }
    }
    public void GuideAnim1(int buttonIndex, bool isShow)
    {
        showTipsEffect(buttonIndex, isShow);
        SetTimeout.add(0.2f, delegate() {
            GuideAnim3(buttonIndex, isShow);
        }, true, true);
    }
    public void GuideAnim3(int buttonIndex, bool isShow)
    {
            ChangeColor(buttonIndex, isShow);
            Time.timeScale = 1;
    }
    public Vector3 effectOffset;
    public void showTipsEffect(int buttonIndex, bool isShow)
    {
        // Each button's effect is created once as a child of its guide image, placed at
        // effectOffset and reused. Each call shows it for 0.5 s.
        if(buttonEffect[buttonIndex] == null)
        {
            GameObject fire_effect = GetInstanceObject.GetInstance(buttonGuide[buttonIndex].gameObject, "fx_sjs17");
            fire_effect.transform.localPosition = effectOffset;
            buttonEffect[buttonIndex] = fire_effect;
        }
        buttonEffect[buttonIndex].SetActive(true);
        SetTimeout.add(0.5f, delegate() {
            buttonEffect[buttonIndex].SetActive(false);
        },true, true);
    }
    private bool Judge(int buttonIndex, bool isShow)
    {
        if (buttonIndex >= buttonGuide.Count)
        {
            return false;
        }
        if (buttonState[buttonIndex] == isShow)
        {
            return false;
        }
        return true;
    }

    private void ChangeColor(int buttonIndex, bool isShow)
    {
        if (buttonGuide[buttonIndex] != null)
        {
            Color tempColor = buttonGuide[buttonIndex].color;
            // An active button is fully opaque and an inactive one 30% opaque; a null image is
            // skipped.
            if (isShow)
            {
                tempColor.a = 1;
            }
            else
            {
                tempColor.a = 0.3f;
            }
            buttonGuide[buttonIndex].color = tempColor;
        }
    }

    public GameObject mask;

    public GameObject normal;
    public GameObject movie;
    public GameObject movie_mask;
    public MaterialsColorChange char01;

    public GameObject leftPop;
    public GameObject leftContent;
    public MaterialsColorChange char02;

    public GameObject rightPop;
    public GameObject rightContent_1;
    public GameObject rightContent_2;

    /// <summary>
    /// Shows the normal guide panel without the cutscene.
    /// </summary>
    public void GuideModel()
    {
        movie.SetActive(false);
        normal.SetActive(true);
    }
    public void MovieAnim()
    {
        Debug.Log("MovieAnim");
        movie.SetActive(true);
        normal.SetActive(false);
		StartCoroutine(StartMovie());
    }

	/// <summary>
	/// Timeline in seconds: characters and mask fade in by 2; the first right bubble shows until
	/// 4.5 and fades out by 5; the left bubble shows until 7.5 and fades out by 8; the second right
	/// bubble, reusing rightPop, shows until 10.5 and fades out by 11; everything fades out, and at
	/// 12.5 the normal panel returns.
	/// </summary>
	IEnumerator StartMovie ()
	{
		char01.FadeIn(2f);
		char02.FadeIn(2f);
		AnimSystem.UguiAlpha (movie_mask, 0f, 0.8f, 2f, InteType.Linear, true);
		yield return new WaitForSeconds (2f);
		rightPop.SetActive(true);
		rightContent_1.SetActive(true);
		AnimSystem.UguiAlpha (rightPop, 0f, 1f, 0.5f, InteType.Linear, false);
		AnimSystem.UguiAlpha (rightContent_1, 0f, 1f, 0.5f, InteType.Linear, true);
		yield return new WaitForSeconds (2.5f);
		AnimSystem.UguiAlpha (rightPop, 1f, 0f, 0.5f, InteType.Linear, true);
		AnimSystem.UguiAlpha (rightContent_1, 1f, 0f, 0.5f, InteType.Linear, true);
		yield return new WaitForSeconds (0.5f);
		leftPop.SetActive (true);
		leftContent.SetActive (true);
		AnimSystem.UguiAlpha (leftPop, 0f, 1f, 0.5f, InteType.Linear, false);
		AnimSystem.UguiAlpha (leftContent, 0f, 1f, 0.5f, InteType.Linear, true);
		yield return new WaitForSeconds (2.5f);
		AnimSystem.UguiAlpha (leftPop, 1f, 0f, 0.5f, InteType.Linear, false);
		AnimSystem.UguiAlpha (leftContent, 1f, 0f, 0.5f, InteType.Linear, true);
		yield return new WaitForSeconds (0.5f);
		rightContent_2.SetActive (true);
		AnimSystem.UguiAlpha (rightPop, 0f, 1f, 0.5f, InteType.Linear, false);
		AnimSystem.UguiAlpha (rightContent_2, 0f, 1f, 0.5f, InteType.Linear,  true);
		yield return new WaitForSeconds (2.5f);
		AnimSystem.UguiAlpha (rightPop, 1f, 0f, 0.5f, InteType.Linear, false);
		AnimSystem.UguiAlpha (rightContent_2, 1f, 0f, 0.5f, InteType.Linear, true);
		yield return new WaitForSeconds (0.5f);
		char01.FadeOut(1f);
		char02.FadeOut(1f);
		AnimSystem.UguiAlpha (movie_mask, 0.8f, 0f, 1f, InteType.Linear, true);
		yield return new WaitForSeconds (1.5f);
		movie.SetActive(false);
		normal.SetActive(true);
		AnimSystem.UguiAlpha (normal, 0f, 0.3f, 1f, InteType.Linear, true);
		// Records that the intro has been seen before handing control to the guide.
		PlayerPrefs.SetInt("isMovie", 1);
		GuideService.getInstance().StartGuidePlayer();
	}
}
