/*
 * Two-image toggle for a button: each click flips isPress and shows either the pressed or the
 * normal image, and Reset forces the normal image. Start hooks OnClick to the Button on the same
 * object only when autoAddButtonListener is true; otherwise the caller must invoke OnClick.
 */
using GALMETOR;
using UnityEngine;
using UnityEngine.UI;

public class UIButtonSwitchSprite : MonoBehaviour
{

    public Image Image_normal;
    public Image Image_press;

    [HideInInspector]
    public bool isPress;

    Button Button_self;

    public bool autoAddButtonListener = true;

    void Start()
    {
        // When true, a Button component must be on this GameObject.
        if (autoAddButtonListener)
        {
            Button_self = GetComponent<Button>();
            Button_self.onClick.AddListener(() =>
            {
                OnClick();
            });
        }
    }

    /// <summary>
    /// 按钮的点击方法
    /// </summary>
    public void OnClick()
    {
        if (!isPress)
        {
            isPress = true;
            PressState();
        }
        else
        {
            isPress = false;
            NormalState();
        }
    }

    /// <summary>
    /// 外部调用该接口 直接重置到默认状态
    /// </summary>
    public void Reset()
    {
        isPress = false;
        NormalState();
    }

    /// <summary>
    /// 按钮默认状态
    /// </summary>
    public void NormalState()
    {
        Image_press.gameObject.SetActive(false);
        Image_normal.gameObject.SetActive(true);
    }

    /// <summary>
    /// 按钮按下状态
    /// </summary>
    public void PressState()
    {
        Image_press.gameObject.SetActive(true);
        Image_normal.gameObject.SetActive(false);
    }
}
