/*
 * Daily sign-in reward popup. Initialize shows the diamond amount, loads the diamond icon
 * asynchronously, sends the sign-in message through SignInNet and starts the opening animation,
 * whose callback adds AniDiamondMove to animate the diamonds. Closing plays the close animation
 * when one was created and then hides the window by name. Hiding asks the server for player info
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignInWindow : UIWindowBase {

    /// <summary>
    /// Button_close sets this back to false.
    /// </summary>
    public static bool isOpen = false;

    public Text T_diamondNum;
    int awardDiamond;

    public GameObject DiamonParent;

    public Text T_Introduce;

    AniUIOpen01 aniUI;

    float n_toColor = 1;
    public GameObject go_black;

    public GameObject go_lightBG;
    /// <summary>
    /// Start and end position and size for the light background, all passed to AniUIOpen01; the
    /// Vector2 values stored in Vector3 fields get z = 0.
    /// </summary>
    Vector3 v3_bgFrom = new Vector3(1300, 0, 0);
    Vector3 v3_bgTo = Vector3.zero;

    Vector3 v2_sizeFrom = new Vector2(187, -640);
    Vector3 v2_sizeTo = new Vector2(187, -327);

    public GameObject go_Mask;

    public GameObject go_closeButton;


    public Image I_Diamond;

    public void Initialize(int diamondNum)
    {
        // The icon stays hidden until its texture has loaded.
        I_Diamond.gameObject.SetActive(false);

        awardDiamond = diamondNum;
        T_diamondNum.text = awardDiamond.ToString();
        T_Introduce.text = UILangLocalManager.GetText("SinginIntroduce");
        ResourcesManager.Instance.LoadResourcesDataAsync("Icons/DiamondStoreIcons/cz_01", data =>
        {
            if (data.MemoryData != null)
            {
                Texture2D texture = (Texture2D)data.MemoryData;

                I_Diamond.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                I_Diamond.SetNativeSize();
                I_Diamond.gameObject.SetActive(true);
            }
        });
        // The server is notified each time Initialize runs.
        SignInNet net = GALMETOR.NetworkManager.Instance.GetMessageController<SignInNet>();
        net.SingInSuccess();

        Open_DiamondAni(diamondNum);
    }

    /// <summary>
    /// Resets the animated parts to their start state: black overlay transparent, light background
    /// at its start size and position, mask parent opaque with masking on, close button hidden.
    /// </summary>
    protected void AniInitialize()
    {
        go_black.GetComponent<Image>().color = new Color(0, 0, 0, 0);

        go_lightBG.GetComponent<RectTransform>().sizeDelta = v2_sizeFrom;
        go_lightBG.GetComponent<RectTransform>().localPosition = v3_bgFrom;

        go_Mask.transform.parent.GetComponent<Image>().color = new Color(0, 0, 0, 1);
        go_Mask.transform.parent.GetComponent<Mask>().enabled = true;

        go_closeButton.SetActive(false);
    }

    public void Open_DiamondAni(int n_Diamond)
    {

        aniUI = new AniUIOpen01();
        aniUI.Initialize(go_black, n_toColor, go_lightBG, v3_bgFrom, v3_bgTo, v2_sizeFrom, v2_sizeTo, go_Mask, go_closeButton);

        aniUI.OpenAni(
        delegate (object[] o)
        {
            // The static setup runs before the component is added and started, so the component
            // begins with these settings.
            AniDiamondMove.Initialize(this, n_Diamond, new Vector3(0, 0, -36), 0.5f, DiamonParent, false);
            AniDiamondMove aniDiamond = this.gameObject.AddComponent<AniDiamondMove>();
            aniDiamond.BeginDiamonAni();
        });
    }

    protected override void OnHideWindow()
    {
        LoginMessageNet loginMessageNet = GALMETOR.NetworkManager.Instance.GetMessageController<LoginMessageNet>();
        loginMessageNet.GetPlayerInfo();
    }

    public void Button_close()
    {
        isOpen = false;

        // With no open animation there is nothing to reverse, so the window hides at once.
        if (aniUI == null)
        {
            UIManager.Instance.HideWindow("SignInWindow");
            return;
        }

        aniUI.CloseAni(
        delegate (object[] o)
        {
            UIManager.Instance.HideWindow("SignInWindow");
        });
    }

    public override void Button_Exit()
    {
        Button_close();
    }
}
