/// <summary>
/// 食人花冒出来
/// </summary>
public class ChomperService : UnityEngine.MonoBehaviour
{
    private bool m_isTrigger;

    private UnityEngine.GameObject m_flower;

    private UnityEngine.Animator m_animator;

    private float m_high = -180f;

    /// <summary>
    /// 初始化
    /// </summary>
    void Start()
    {
        Init();
    }

    void Update() { }

    private void Init()
    {
        if (m_flower == null)
        {
            // Looks for a child named after this object with any "(Clone)" suffix removed, so
            // instantiated copies find the same child as the prefab; the child must exist or the
            // .gameObject access throws.
            m_flower = gameObject.transform.Find(gameObject.name.Replace("(Clone)", string.Empty)).gameObject;
            m_animator = m_flower.GetComponent<UnityEngine.Animator>();
        }
    }

    private void OnEnable()
    {
        Init();
        // Resets on every enable, so a reused instance always starts lowered with the trigger flag
        // cleared.
        Reset();
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    private void Reset()
    {
        m_isTrigger = false;
        if (m_flower != null)
        {
            m_flower.transform.localPosition = new UnityEngine.Vector3(0f, m_high, 0f);
            m_animator.SetBool("isTrigger", false);
        }
    }

    /// <summary>
    /// 范围检测
    /// </summary>
    /// <param name="coll"></param>
    public void OnTriggerStay2D(UnityEngine.Collider2D coll)
    {
        // The flag blocks retriggering while the player stays in range; only Back's completion
        // callback clears it.
        if (m_isTrigger)
        {
            return;
        }
        Player player = coll.GetComponent<Player>();
        if (player != null && player.isLive)
        {
            m_isTrigger = true;
            // Rises over 0.5 s, then a one-shot 0.5 s timer starts Back, so one cycle takes at
            // least 1.5 s.
            AnimSystem.Move(m_flower, UnityEngine.Vector3.zero, 0.5f, InteType.InCubic, true, new AnimCallBack((object[] objs) =>
            {
                TimerCallBackUtility.SetCallOnceTimer(0.5f, new TimerCallBack(Back));
            }), new object[0]);
            m_animator.SetBool("isTrigger", true);
        }
    }

    private void Back()
    {
        // Sinks to (0, m_high, 0) = (0, -180, 0); the trigger is re-armed only when this move
        // finishes.
        AnimSystem.Move(m_flower, new UnityEngine.Vector3(0f, m_high, 0f), 0.5f, InteType.Linear, true, new AnimCallBack((object[] objs) =>
        {
            m_isTrigger = false;
        }), new object[0]);
        m_animator.SetBool("isTrigger", false);
    }
}
