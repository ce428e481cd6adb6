/*
 * Plays a reward animation in which diamond effects fly along curved paths into the diamond
 * counter of the play-model window. It then refreshes player info and, if asked, destroys the
 * calling window. Initialize stores its settings in static fields shared by every instance, so it
 * must be called before BeginDiamonAni. A later Initialize call also changes the values read by
 * any coroutine still waiting out its delay. The component removes itself once the sequence ends,
 * or at once when the target window is not showing.
 */
using UnityEngine;
using System.Collections;
using GALMETOR;

/// <summary>
///  带路径移动的动画
/// </summary>
public class AniDiamondMove : MonoBehaviour
{

    static UIWindowBase CS_Window = null;
    static int n_DiamondNum;
    static Vector3 v3_diamondAngle;
    static float n_DelayTimeTime;
    static GameObject go_DiamonParent;
    static bool b_CloseWindow = false;

    public static void Initialize(
        UIWindowBase window,
        int n_diamondNum, 
        Vector3 diamondAngle,
        float n_delayTime,
        GameObject DiamonParent,
        bool b_closeWindow
        )
    {
        CS_Window = window;
        n_DiamondNum = n_diamondNum;
        v3_diamondAngle = diamondAngle;
        n_DelayTimeTime = n_delayTime;
        go_DiamonParent = DiamonParent;
        b_CloseWindow = b_closeWindow;
        
    }
    IEnumerator ShowDiamondAni()
    {
        // The static settings are read only after this delay, so they reflect the latest
        // Initialize call.
        yield return new WaitForSeconds(n_DelayTimeTime);
        // The flight runs only if the play-model window is cached and not hidden, and the calling
        // window's root is active. Otherwise the coroutine skips to the close-and-remove step.
        if (UIManager.Instance.GetUIWindowInCache<ShowPlayModelWindow>() != null
            && UIManager.Instance.GetUIWindowInCache<ShowPlayModelWindow>().isHide == false
            && CS_Window.windowRoot.activeSelf == true)
        {
            ShowPlayModelWindow UITmp = UIManager.Instance.GetUIWindowInCache<ShowPlayModelWindow>();

            GameObject ainPos = UITmp.diamondText.gameObject;
            
            float[] t_radius = { 50, 500 };
            float waitTime = 0.15f; //时间间隔
            for (int i = 0; i < n_DiamondNum; i++)
            {
                // Each diamond is created under the parent, reset to the parent's origin and given
                // the configured rotation before its flight starts.
                GameObject effect = GetInstanceObject.GetInstance(go_DiamonParent, "fx_diamond");
                effect.transform.SetParent(go_DiamonParent.transform);
                effect.transform.localPosition = Vector3.zero;
                effect.transform.localEulerAngles = v3_diamondAngle;
                //贝塞尔路线移动
                AnimSystem.BezierMove(
                    effect,
                    effect.transform.position,
                    ainPos.transform.position, 0.6f, InteType.Default, false, PathType.Bezier3, t_radius,
                    (o) =>
                    {
                        AudioManager.Instance.PlaySFX("getDiamond");
                        GameObject arriveFx = GetInstanceObject.GetInstance((GameObject)o[0], "fx_sjs18");
                        // The arrival effect is moved to the scene root before the diamond is
                        // destroyed, so its own 0.5 s lifetime does not depend on the diamond's.
                        arriveFx.transform.SetParent(null);
                        Destroy((GameObject)o[0]);
                        Destroy(arriveFx, 0.5f);
                    },
                    effect
                    );
                //星星放大
                AnimSystem.Scale(
                        effect,
                        Vector3.one * 0.5f,
                        Vector3.one * 1.3f,
                        0.25f, InteType.Default,
                        (o) =>
                        {
                            AnimSystem.Scale((GameObject)o[0], Vector3.one * 0.5f, 0.3f, InteType.Default);
                        },
                        effect
                        );
                yield return new WaitForSeconds(waitTime);
                // The gap between launches shrinks by 0.03 s per diamond: 0.15, 0.12, 0.09, 0.06,
                // 0.03. From the sixth gap on it is held at the 0.01 s floor.
                waitTime = waitTime - 0.03f;
                if (waitTime < 0.01f)
                {
                    waitTime = 0.01f;
                }
            }

            LoginMessageNet net = NetworkManager.Instance.GetMessageController<LoginMessageNet>();
            // Player info is requested after the last diamond launches, then the coroutine waits
            // one second before closing.
            net.GetPlayerInfo();
            yield return new WaitForSeconds(1);
            if (b_CloseWindow)
            {
                UIManager.Instance.DestroyWindow(CS_Window);
            }
            // This removes only this component, not its GameObject.
            Destroy(this);
        }
        else
        {
            if (b_CloseWindow)
            {
                UIManager.Instance.DestroyWindow(CS_Window);
            }
            Destroy(this);
        }
    }

    public void BeginDiamonAni()
    {
        // The coroutine is started by name, so this string must match the coroutine method's name.
        StartCoroutine("ShowDiamondAni");
    }
}
