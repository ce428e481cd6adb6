/*
 * Singleton controller for the orthographic main camera. Each Update runs the letterbox animation
 * and eases the view size. Once the game has started, it also follows the target or the player
 * plus a skew, clamps the aim point to the left, down and up bounds, moves there and ratchets the
 * left bound forward. The GameStart and backToMainMenu events switch following on and off and
 * reset the bounds. Props toggle the large view.
 */
using UnityEngine;

public class cameraServer : MonoBehaviour
{

    /// <summary>
    /// Set in Start, so it is null before Start runs.
    /// </summary>
    public static cameraServer instance;
    public Camera UICamera;

    Player player;
    GameObject monster;

    /// <summary>
    /// World-space bounds for the aim point; no right bound exists.
    /// </summary>
    public float upRange;
    public float downRange;
    public float leftRange;

    /// <summary>
    /// The current orthographic size, which is half the visible height, refreshed every frame.
    /// </summary>
    public float height;
    /// <summary>
    /// How far the aim point may run past the left bound before that bound moves: 8000 minus half
    /// the view width. At 16:9 with size 320 this is about 7431. It is computed once in Start.
    /// </summary>
    float width;
    public bool isStart = false;//开始游戏
    bool isMovie;//是否执行电影镜头
    public bool isSlow;//是否逐渐过渡到目标点
    public GameObject target;//摄像机中心点
    public float space = 2732;
    public Vector3 aimPos;//摄影机目标趋向点

    /// <summary>
    /// Offset added to the follow point, set by InitCameraSkewing and shared by all instances.
    /// </summary>
    private static Vector3 skewing = Vector3.zero;


    bool toMadRun;
    void Start()
    {
        instance = this;
        height = Camera.main.orthographicSize;
        width = 8000 - (float)Screen.width / Screen.height * Camera.main.orthographicSize;

        GlobalEvent.AddEvent(EventEnum.GameStart, receviceGameStart);
        GlobalEvent.AddEvent(EventEnum.backToMainMenu, receviceBackToMainMenu);
    }

    public static void InitCameraSkewing()
    {
        if (GameLogicManager.instance.currentGameModel == GameModel.endlessModel)
        {
            skewing = GameConfig.playerCameraSkewing;
        }
        else
        {
            skewing = Vector3.zero;
        }
    }

    /// <summary>
    /// Half the visible width, equal to the aspect ratio times the size: 1920×1080 at 320 gives
    /// about 568.9.
    /// </summary>
    public float getWidth()
    {
        return (float)Screen.width / Screen.height * Camera.main.orthographicSize;
    }

    //设置摄影机需要跟随目标
    public void SetTarget(GameObject Go)
    {
        target = Go;
    }


    bool isAnim;

    void Update()
    {
        AnimLogic();
        UpdateGameCameraSize();
        // Before the game starts, only the letterbox animation and the size easing run.
        if (isStart == false)
        {
            return;
        }

        // With no target and no cached player, the player is fetched and this frame is skipped.
        if (target == null && player == null)
        {
            player = GameLogicManager.instance.Player;
            return;
        }
        if (monster == null)
        {
            // The monster is fetched once. UpdateLeftRange reads it in endless modes.
            monster = GameLogicManager.instance.monster.gameObject;
        }
        // Order matters: the aim point is chosen, clamped and moved to before the left bound
        // advances, so a new bound takes effect on the next frame.
        SelectTarget();//设置aimPos
        LimitPosition();//对aimPos进行范围限制
        CameraMove();
        UpdateLeftRange();
    }

    //更新游戏视野大小
    void UpdateGameCameraSize()
    {
        if (toMadRun)
        {
            // Each frame covers a 0.8×deltaTime fraction of the gap, about 1.3% at 60fps, so the
            // size approaches 580 or 320 without ever reaching it exactly.
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 580, Time.deltaTime * 0.8f);
            height = Camera.main.orthographicSize;
        }
        else
        {
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 320, Time.deltaTime * 0.8f);
            height = Camera.main.orthographicSize;
        }
    }

    //选择跟随目标
    void SelectTarget()
    {
        if (target != null)
        {
            aimPos = target.transform.position + skewing;
        }
        else
        {
            aimPos = player.transform.position + skewing;
        }
    }

    //对aimPos进行范围限制
    void LimitPosition()
    {
        // Keeps the view's left edge at or right of leftRange and its bottom at or above
        // downRange. The top check runs last, so it wins when the bounds are closer than two view
        // heights. z is fixed at -100.
        if (aimPos.x < leftRange + getWidth())
        {
            aimPos.x = leftRange + getWidth();
        }
        if (aimPos.y < downRange + height)
        {
            aimPos.y = downRange + height;
        }
        if (aimPos.y > upRange - height)
        {
            aimPos.y = upRange - height;
        }
        aimPos.z = -100f;
    }


    //根据摄影机位置增加左边界范围
    void UpdateLeftRange()
    {
        // The left bound only ever grows. With width 7431 and an aim x of 10000, it becomes 2569.
        if (aimPos.x > leftRange + width)
        {
            leftRange = aimPos.x - width;
        }
        // In endless modes the monster's x can push the bound further.
        if (GameLogicManager.instance.currentGameModel == GameModel.endlessModel || GameLogicManager.instance.currentGameModel == GameModel.playRecord_endless)
        {
            if (monster.transform.position.x > leftRange)
            {
                leftRange = monster.transform.position.x;
            }
        }
    }
    //相机移动
    void CameraMove()
    {
        //isSlow代表当前处于过度阶段，使用渐变逼近目标，否则正常取值
        if (isSlow == true)
        {
            // Each frame covers a 6×deltaTime fraction of the gap.
            transform.position = Vector3.Lerp(transform.position, aimPos, Time.deltaTime * 6f);
        }
        else
        {
            transform.position = aimPos;
        }
    }
    //返回主菜单回调
    void receviceBackToMainMenu(params object[] pars)
    {
        resetLeftRange(GameLogicManager.instance.currentGameModel);
        isStart = false;
        // Fixed menu camera position.
        transform.position = new Vector3(620f, 800f, -100f);
    }
    //游戏开始回调
    void receviceGameStart(params object[] pars)
    {
        isStart = true;
        Camera.main.orthographicSize = 320f;
        // pars[0] must be a GameModel, or the cast throws.
        GameModel l_gameModel = (GameModel)pars[0];
        if (l_gameModel == GameModel.endlessModel ||l_gameModel == GameModel.playRecord_endless)
        {
            isSlow = true;
            // canelSlow runs by name after 1 second and ends the eased follow.
            Invoke("canelSlow", 1f);
        }
        resetLeftRange(l_gameModel);
    }
    //取消过渡状态
    void canelSlow()
    {
        isSlow = false;
    }
    //设置左边界范围(初始左边界限制)
    void resetLeftRange(GameModel gameModel)
    {
        if (gameModel == GameModel.missionModel || gameModel == GameModel.playRecord_mission)
        {
            // Mission modes start the left bound half the map width left of the origin, with a top
            // of 2560. Other modes use 0 and 1280.
            leftRange = -MapSettingDataController.Instance.mapLevelSettingData.mapModelSize.x / 2;
            upRange = 256 * 10;
        }
        else
        {
            upRange = 256 * 5;
            leftRange = 0;
        }
    }
    //设置镜头为电影镜头
    public void SetIsMove(bool isIn)
    {
        // Starts the letterbox animation toward bars (true) or full screen (false).
        isMovie = isIn;
        isAnim = true;
    }

    public void AnimLogic()
    {
        if (isAnim)
        {
            MovieAnim(isMovie);
        }
    }
    //电影镜头更新
    public void MovieAnim(bool isIn)
    {
        // Eases the viewport height toward 0.8 or 1 and keeps it vertically centred: at height
        // 0.8, y is 0.1. Both cameras get the same rect, and the animation stops once y is within
        // 0.001 of the target.
        Rect rect = Camera.main.rect;
        Rect mrect = new Rect(0, 0, 1, 1);
        if (isIn)
        {
            mrect = new Rect(0, 0.1f, 1, 0.8f);
        }
        rect.height = Mathf.Lerp(rect.height, mrect.height, Time.deltaTime * 3f);
        rect.y = (1 - rect.height) / 2;
        Camera.main.rect = rect;
        UICamera.rect = rect;
        if (Mathf.Abs(rect.y - mrect.y) < 0.001f)
        {
            isAnim = false;
        }
    }

    public void ToHighGameCameraSize()
    {
        toMadRun = true;
    }

    public void ToLowGameCameraSize()
    {
        toMadRun = false;
    }

}
