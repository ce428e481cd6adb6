/*
 * Runs a 2D grappling-rope character. The rope tip (gluePoint) is fired along sendDir and attaches
 * where a raycast hits. While attached, the rope wraps around obstacles by inserting pooled bend
 * points into linePoint and unwraps by removing them. The player swings on a DistanceJoint2D plus
 * added forces. Each FixedUpdate runs LineLogic, then calcLength, then moveLogic, so rope points
 * are current before forces use them. Update drives the Spine animations from the same isSend,
 * isGlue, isLive and isDizziness flags, and the collision callbacks set death, dizziness, pickups
 * and level completion.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using System.Collections.Generic;

public class Player:MonoBehaviour
{
    /// <summary>
    /// Layer indices compared with gameObject.layer in the collision and trigger handlers; the
    /// raycasts instead pick layers by name through LayerMask.GetMask.
    /// </summary>
    private const int mapLayer=8;
    private const int deadLayer=12;
    private const int coinLayer=10;
    private const int unGuleLayer=13;
    private const int cutLineLayer=13;
    private const int endPointLayer=11;
    private const int dizzinessLayer=15;
    private const int propLayer=16;
    public DistanceJoint2D distanceJoint;
    public Rigidbody2D rigidBody2D;
    public LineRenderService lineRendererService;
    /// <summary>
    /// Speed of the flying tip. sendDir is not normalized, so with (1,1) the tip moves about 1.414
    /// times this many units per second.
    /// </summary>
    public float lineSpeed=1000;
    /// <summary>
    /// Force pulling the player toward the last rope point when glued with lineState none; Awake
    /// replaces it in the Windows editor.
    /// </summary>
    public float lineExendSpeed=100;
    /// <summary>
    /// Horizontal force applied each physics step by addForceLogic while glued and forceState is
    /// left or right.
    /// </summary>
    public float lineForce=50f;
    /// <summary>
    /// Rope length at which freeLineLogic stops paying out rope and limitLineLength starts pulling
    /// back.
    /// </summary>
    public float maxlineLength=800f;
    /// <summary>
    /// Cap on the velocity component pointing toward the last rope point, enforced by
    /// limitLineSpeed.
    /// </summary>
    public float maxlineSpeed=500;
    /// <summary>
    /// Cap on total speed in limitSpeed; it also scales the fanGun animation speed in normalAnim.
    /// </summary>
    public float maxSpeed=800;

    /// <summary>
    /// Moved by calcDistance onto the rope point the player currently pivots around.
    /// </summary>
    public Transform ForcePoint;

    /// <summary>
    /// Rope tip. While flying it moves each step; on attachment it is reparented to the hit
    /// collider so it follows that object, and it becomes linePoint[0].
    /// </summary>
    public Transform gluePoint;

    /// <summary>
    /// Grows by lineSpeed per second while the tip flies and is used as raycast range; once points
    /// exist, calcLength recomputes it as the sum of all segments.
    /// </summary>
    private float lineLength=0;

    /// <summary>
    /// Player-to-pivot distance captured by calcDistance and copied into distanceJoint.distance.
    /// </summary>
    private float lineDistance=0;

    /// <summary>
    /// Makes the joint distance get captured once per engagement, so the joint then holds that
    /// length; reset whenever the joint is released.
    /// </summary>
    private bool isCalcDistance=false;

    private lineForceDir forceState=lineForceDir.stop;
    /// <summary>
    /// Set only through shrink, unShrink, Extend and unExtend; OnOperation reads it each physics
    /// step.
    /// </summary>
    public GameEnum.lineState lineState=GameEnum.lineState.none;

    /// <summary>
    /// Rope points from the anchor end to the bend nearest the player; the player position is the
    /// implied last end. Index 0 is gluePoint after sendLogic attaches.
    /// </summary>
    private List<Transform> linePoint=new List<Transform>();

    /// <summary>
    /// Last vertex of the drawn rope, so the line ends on the character rather than at its centre.
    /// </summary>
    public Transform lineConnectPoint;
    public GameObject stun;
    GameObject pointPerfab;
    GameObject missTipsPerfab;
    GameObject sweatTipsPerfab;
    /// <summary>
    /// Launch direction chosen by getSendDir at shot time; also used to tilt the body while the
    /// rope flies.
    /// </summary>
    private Vector3 sendDir= Vector3.zero;
    //动画
    public SkeletonAnimation slimeAnim;
    public string charName="char01";
    /// <summary>
    /// Seconds vertical speed must stay inside the jingZhiThreshold band during xiaLuo before
    /// qiShen then yunXuan is played.
    /// </summary>
    public float staticTimeThreshold=0.3f;
    /// <summary>
    /// While yunXuan plays, a vertical velocity below this switches back to xiaLuo.
    /// </summary>
    public float xiaLuoThreshold=-200f;
    /// <summary>
    /// Upward speed above which a rise during xiaLuo becomes a spin (isFanGun) instead of stopping
    /// the body.
    /// </summary>
    public float fanGunThreshold=3000f;
    /// <summary>
    /// Half-width of the speed band that counts as standing still: a component of 199.9 passes with
    /// 200, and 200 does not.
    /// </summary>
    public float jingZhiThreshold=200f;
    /// <summary>
    /// Degrees per second of spin while isFanGun; at 60 frames per second that is about 13.3
    /// degrees per frame.
    /// </summary>
    public float rotationSpeed=800f;
    /// <summary>
    /// One-shot flags so the end-of-dizziness and start-of-dizziness animations are queued only
    /// once; normalAnim clears them in start state.
    /// </summary>
    bool isPlayChongShen=false;
    bool isPlayPoLie=false;
    /// <summary>
    /// Time.time when vertical speed first entered the still band; 0 means no timing is running.
    /// </summary>
    float staticTime=0f;
    /// <summary>
    /// Latches so each upward movement during xiaLuo is judged only once; cleared when the body
    /// moves down again.
    /// </summary>
    bool isJudgeFanGun=false;
    bool isFanGun=false;
    float delayShowStunTime=0.5f;
    /// <summary>
    /// Stays true for floorTime seconds after the last contact with the map layer, counted down in
    /// AnimLogic; isJingZhi requires it.
    /// </summary>
    bool isFloor=true;
    float floorTime=0.5f;
    float floorTimer;

    private bool isShowStatus=false;

    /// <summary>
    /// When true, collisions skip hazard and bounce handling; triggers are still processed.
    /// </summary>
    public bool isGuide=false;

    public OperationModle m_opModle;

    [HideInInspector]
    public bool isLive=true;
    [HideInInspector]
    public bool isDizziness=false;
    /// <summary>
    /// Dizziness length in seconds; DizzinessTime counts down from it in OnDizziness.
    /// </summary>
    float maxDizzinessTime=3f;
    float DizzinessTime;

    /// <summary>
    /// Spawn or recovery state: ignores damage, damps upward velocity, and is left once the player
    /// is glued while not shrinking.
    /// </summary>
    public bool isStartState=false;

    public bool isSafeState=false;

    /// <summary>
    /// Used both as currentSafeTime and as the Invincible prop duration granted on revival.
    /// </summary>
    private float maxSafeTime=5f;

    public bool isBeginBlink=false;

    public bool isBlingking=false;

    /// <summary>
    /// Facing while glued; a change of horizontal velocity sign triggers the zhuanShen animation.
    /// </summary>
    private bool isRight=true;

    [HideInInspector]
    public bool isShield=false;
    [HideInInspector]
    public bool isMagnet=false;
    [HideInInspector]
    public bool isShrink=false;
    [HideInInspector]

    public float currentSafeTime=0;
    //是否黏住
    public bool isGlue=false;

    private bool isSend=false;

    /// <summary>
    /// Level-end target for the lerp in FixedUpdate; Vector3.zero means no target.
    /// </summary>
    private Vector3 aimPos=Vector3.zero;

    private bool isFinishMission=false;

    private bool isFrst=true;

    public PlayerEffectService m_effectService;
    public PropService m_propService;
    [HideInInspector]
    public GameObject go_effectParent;
    PropShield propShield;
    /// <summary>
    /// Awake caches physics components, subscribes setResurgence to the resurgence event (removed
    /// in OnDestroy), applies the saved trail and loads the tip prefabs used by
    /// CutLineAndMissLogic.
    /// </summary>
    void Awake()
    {
        rigidBody2D=GetComponent<Rigidbody2D>();
        distanceJoint=GetComponent<DistanceJoint2D>();
        if(Application.platform==RuntimePlatform.WindowsEditor)
        {
            lineExendSpeed=1000;
        }
        m_effectService.Init();
        GlobalEvent.AddEvent(EventEnum.PlayerResurgence,setResurgence);//复活事件
        //判断使用的拖尾
        int l_usedTrail=PlayerPrefs.GetInt("useTrailID",0);
        // Trail IDs below 10 get a leading zero: saved 3 becomes "03", 12 stays "12".
        ChangeTrail(l_usedTrail<10?"0"+l_usedTrail:l_usedTrail.ToString());
        missTipsPerfab=GetInstanceObject.GetPrefab("MissTips");
        sweatTipsPerfab=GetInstanceObject.GetPrefab("SweatTip");
        // Throws if there is no child named "effect", because Find returns null before .gameObject
        // is read.
        go_effectParent=transform.Find("effect").gameObject;
    }

    /// <summary>
    /// Scratch values shared by addPointLogic, removePointLogic, breakPointLogic and
    /// limitLineLength; each call overwrites them, so none carries meaning across calls.
    /// </summary>
    private Vector3 hitPoint;
    private Vector3 lastPoint;
    private Vector3 removePoint;
    private Vector3 addPoint;
    private Vector3 dirTmp;
    private RaycastHit2D hit;
    private Vector3 postionTmp;
    /// <summary>
    /// Physics step. Rope points are updated first, then length, then forces, so forces always use
    /// this step's pivot.
    /// </summary>
    void FixedUpdate()
    {
        if (gluePoint == null)
            return;

		// After the end point is reached, the player only glides toward aimPos. In FixedUpdate
		// Time.deltaTime is the fixed step, so with 0.02 each step covers 6% of the remaining
		// distance, and the z rotation eases to 0 at the same rate.
		if(isFinishMission)
        {
            if(aimPos!=Vector3.zero)
            {
                transform.position = Vector3.Lerp(transform.position, aimPos, Time.deltaTime * 3f);
                Vector3 v = new Vector3(0, 0, Mathf.LerpAngle(transform.eulerAngles.z, 0, Time.deltaTime * 3f));
                transform.eulerAngles = v;
            }

            return;
        }

        // Dead: the body is frozen and made kinematic and the rope hidden every step until
        // setResurgence sets isLive again.
        if (!isLive)
        {
            rigidBody2D.velocity = Vector3.zero;
            rigidBody2D.isKinematic = true;
            clearLine();
            return;
        }

        //绳子逻辑
        LineLogic();

        //计算绳子长度
        calcLength();

        //移动逻辑
        moveLogic();

        GuideService.getInstance().ReceviceUpdate();
    }
    /// <summary>
    /// Animation and effects run per rendered frame, separately from the physics step.
    /// </summary>
    void Update()
    {
        AnimLogic();

        m_effectService.effectLogic();
    }
    private void OnDestroy()
    {
        GlobalEvent.RemoveEvent(EventEnum.PlayerResurgence,setResurgence);//复活事件
    }
    /// <summary>
    /// Puts the player back to its spawn state: flags cleared, bend points returned to the pool,
    /// joint off, tip on the player, body kinematic and in start state, with chongSheng then a
    /// looping zhanLi queued.
    /// </summary>
    public void reset()
    {
        isShowStatus = false;
        isFloor = true;
        isGlue = false;
        isSend = false;
        isLive = true;
        isFrst = true;
        isShield = false;
        isFinishMission = false;
        isMagnet = false;
        isShrink = false;
        isSafeState = false;
        isDizziness = false;
        m_propService.Reset();
        lineLength = 0;
        clearGulePoint();
        distanceJoint.enabled = false;
        // Keeps the tip on the player so the next shot starts from there.
        gluePoint.position = transform.position;
        rigidBody2D.velocity = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        // Local origin; reset(Vector3) overwrites the world position afterwards.
        transform.localPosition = Vector3.zero;
        if (GetComponent<PlayerInputSetting>() != null)
            GetComponent<PlayerInputSetting>().SetInput();
        GetComponent<CircleCollider2D>().isTrigger = false;

        //动画
        slimeAnim.state.SetAnimation(0,getAnimName(GameEnum.chongSheng),false);
        slimeAnim.state.AddAnimation(0,getAnimName(GameEnum.zhanLi), true, 0);
        m_effectService.Reset();
        slimeAnim.gameObject.SetActive(true);
        rigidBody2D.isKinematic=true;
        lineState = GameEnum.lineState.none;
        forceState = lineForceDir.stop;
        SetStartState();
    }
    /// <summary>
    /// reset must run first because it zeroes localPosition, which would otherwise undo the new
    /// start position.
    /// </summary>
    public void reset(Vector3 startPos)
    {
        reset();
        transform.position=startPos;
    }
    //收缩绳子
    public void shrink()
    {
        // Only the state changes here; OnOperation enables the joint for any state other than
        // none.
        lineState=GameEnum.lineState.shrink;
        if(isLive&&!isDizziness)
        {
        }
    }
    public void unShrink()
    {
        // With none, OnOperation stops using the joint and instead pulls the player toward the
        // last rope point.
        lineState=GameEnum.lineState.none;
    }
    public void Extend()
    {
        lineState=GameEnum.lineState.Extend;
        if(isLive&&!isDizziness)
        {
        }
    }
    public void unExtend()
    {
        lineState=GameEnum.lineState.none;
    }
    public void swing(lineForceDir _forceState)
    {
        // Applied by addForceLogic, which runs only while glued.
        forceState = _forceState;
    }
    /// <summary>
    /// Same outcome as touching the dead layer in DangerLogic: start or safe state ignores it, a
    /// shield absorbs it, otherwise the player dies and the game manager is told.
    /// </summary>
    public void BeAttacked()
    {
        if (isStartState|| isSafeState)
            return;

        if(isShield)
        {
            ShieldBroken();
        }
        else
        {
            setDie();
            GameLogicManager.instance.PlayerDie();
        }
    }
    /// <summary>
    /// Clearing isGlue and isSend makes LineLogic hide the rope; with isLive false, FixedUpdate
    /// freezes the body next step.
    /// </summary>
    public void setDie(){
        isGlue=false;
        isSend=false;
        isLive=false;
        isShield = false;
        isShrink = false;
        isMagnet = false;
        m_effectService.playDieEffect();
        AudioManager.Instance.PlaySFX("dead");
    }
    /// <summary>
    /// Event callback, hence the params signature. The player comes back protected by both start
    /// and safe state plus an Invincible prop for maxSafeTime seconds. A player below y 0 is moved
    /// to y 200 over 0.8 seconds, keeping x.
    /// </summary>
    public void setResurgence(params object[] pars)
    {
        isLive=true;
        rigidBody2D.isKinematic = false;
        SetStartState();
        SetSafeState();
        m_propService.AcquireProp(PropType.Invincible, maxSafeTime);
        m_effectService.playResurgenceEffect();
        playResurgenceAnim();
        AudioManager.Instance.PlaySFX("resurgence");
		if(transform.position.y<0)
		{
			Vector3 moveToPos=this.transform.position;
			moveToPos.y=200;
			AnimSystem.Move(this.gameObject,moveToPos,0.8f);
		}
    }
    /// <summary>
    /// Fires rightward only when no tip is flying and the player is not dizzy; an attached rope is
    /// dropped and its bend points are pooled, so the new shot starts from the player. sendLogic
    /// does nothing while the player is dead.
    /// </summary>
    public void Shoot()
    {
        if (!isSend && !isDizziness)
        {
            sendDir = getSendDir();
            isFrst = !isFrst;
            isSend = true;
            isGlue = false;
            lineLength = 0;
            distanceJoint.enabled = false;
            gluePoint.position = transform.position;
            clearGulePoint();
			if(isLive&&!isDizziness)
			{
                AudioManager.Instance.PlaySFX("pop", 1f);
			}
        }
    }
    /// <summary>
    /// Same as Shoot with the launch direction mirrored to the left.
    /// </summary>
    public void Shoot_left()
    {
        if (!isSend && !isDizziness)
        {
            sendDir = getSendDir(false);
            isFrst = !isFrst;
            isSend = true;
            isGlue = false;
            lineLength = 0;
            distanceJoint.enabled = false;
            gluePoint.position = transform.position;
            clearGulePoint();
            if(isLive&&!isDizziness)
            {
                AudioManager.Instance.PlaySFX("pop", 1f);
            }
        }
    }
    /// <summary>
    /// Drops an attached or flying rope; with neither, nothing happens.
    /// </summary>
    public void Break(){
        if (isGlue || isSend)
        {
            isGlue = false;
            isSend = false;
            lineLength = 0;
            clearGulePoint();
			distanceJoint.enabled = false;
			gluePoint.position = transform.position;
            if(isLive&&!isDizziness)
            {
                AudioManager.Instance.PlaySFX("break", 0.2f);
            }
        }
    }
    /// <summary>
    /// Attaches the rope straight to l_HangPoint and places the player radius units left of and
    /// below it. For radius 100, lineLength becomes about 141.4. The body turns dynamic and start
    /// state ends.
    /// </summary>
    public void HangSomeThing(Transform l_HangPoint,float radius)
    {
        isShowStatus = true;
        gluePoint.position = l_HangPoint.position;
        gluePoint.SetParent(l_HangPoint);
        transform.position = gluePoint.position + new Vector3(-radius,-radius,0);
        isGlue = true;
        isSend = false;
        isFrst = true;
        linePoint.Add(gluePoint);
        calcDistance();
        rigidBody2D.isKinematic = false;
        lineLength = (gluePoint.position - transform.position).magnitude;
        isStartState = false;
    }
    public void ChangeTrail(string trailName)
    {
        m_effectService.SetTrail(trailName);
    }
    //---------------------------private---------------------
    //控制逻辑
    void moveLogic()
    {
        // Dizziness replaces normal control entirely, including speed limiting.
        if(isDizziness)
        {
            OnDizziness();
        }
        else
        {
            OnOperation();
        }
    }
    void OnOperation()
    {
        if(isLive)
        {
            if(isGlue)
            {
                // Start state ends once the player hangs on the rope in any state but shrink.
                if(isStartState)
                {
                    if(lineState==GameEnum.lineState.none||lineState==GameEnum.lineState.Extend)
                    {
                        RemoveStartState();
                    }
                }
            }
        }
        //开始状态  
        if (isStartState&&Vector3.Dot(Vector3.up,rigidBody2D.velocity)>0)
        {
            // Upward speed is cut by 20% each step in start state: 100, 80, 64.
            rigidBody2D.velocity*=0.8f;
        } 
		// The joint is switched off every step and switched back on below only where its
		// conditions hold this step.
		distanceJoint.enabled = false;
        // Points from the player toward the last rope point; it is zero when there are no points.
        Vector3 l_LineDir = getLineDir();//锚点指向玩家
        //玩家黏住
        if (isGlue)
        {
            //伸长绳子状态绳子伸长
            if (lineState == GameEnum.lineState.none)
            {
                // With lineState none the joint stays off and the player is reeled in by force.
                isCalcDistance = false;
                // Moving away from the pivot adds a brake proportional to speed: at speed 200 the
                // extra pull is 6000.
                if (Vector3.Dot(l_LineDir, rigidBody2D.velocity) < 0)
                {
                    rigidBody2D.AddForce(l_LineDir.normalized * rigidBody2D.velocity.magnitude * 30);
                }
                distanceJoint.enabled = false;
                rigidBody2D.AddForce(l_LineDir.normalized * lineExendSpeed);
                // Keeps the joint distance equal to the current gap, so the joint does not snap
                // when it is re-enabled.
                calcDistance();
                limitLineSpeed();
            }
            else
            {
                //锚点下方状态
                if (gluePoint.position.y > transform.position.y)
                {
                    // Anchor above: the joint holds only while the player moves away from the
                    // pivot, so it acts as a maximum length and the player can still swing closer.
                    // This test uses gluePoint, not the last bend point.
                    if (Vector3.Dot(l_LineDir, rigidBody2D.velocity) < 0)
                    {
                        distanceJoint.enabled = true;
                        if (!isCalcDistance)
                        {
                            calcDistance();
                            isCalcDistance = true;
                        }
                    }
                    else
                    {
                        isCalcDistance = false;
                    }
                }
                else
                {
                    // Anchor at or below the player: the joint is always on, keeping the player at
                    // the captured distance.
                    distanceJoint.enabled = true;
                    if (!isCalcDistance)
                    {
                        calcDistance();
                        isCalcDistance = true;
                    }
                }//锚点上方状态
                //自由绳子长度
                if (lineState == GameEnum.lineState.Extend)
                {
                    freeLineLogic();
                }
                else if (lineState == GameEnum.lineState.none && lineDistance != 0)
                {
                    setJointDistance();
                }
            }
            addForceLogic();
        }
        // Runs whether glued or not, after all forces of this step.
        limitSpeed();
    }
    /// <summary>
    /// Counts dizziness down. While it lasts, the rope flags are cleared every step and upward
    /// motion is damped. When it runs out, the player is put in start state with rotation zeroed,
    /// so damage stays off until the next attachment.
    /// </summary>
    void OnDizziness()
    {
        DizzinessTime-=Time.deltaTime;
        distanceJoint.enabled=false;
        if(DizzinessTime<=0)
        {
            isDizziness=false;
            isStartState=true;
            transform.localEulerAngles=new Vector3();
        }
        //开始状态  
        if (Vector3.Dot(Vector3.up,rigidBody2D.velocity)>0)
        {
            rigidBody2D.velocity*=0.8f;
        } 
        isGlue=false;
        isSend=false;
    }
    //设置绳子是缩短的状态
    public void ToShrink()
    {
        isShrink = true;
    }
    //还原
    public void RemoveShrink()
    {
        isShrink = false;
    }
    //是否是在无敌时间
    public void ToIsShield(PropShield prop)
    {
        propShield = prop;
        isShield = true;
    }
    //无敌道具时间结束
    public void RemoveShield()
    {
        if (propShield != null)
        {
            propShield.LostEffect();
        }
        isShield=false;
    }
    public void ToSafeState()
    {
        isSafeState=true;
    }
    public void RemoveSafeState()
    {
        isSafeState=false;
    }
    //移除开始状态
    void RemoveStartState()
    {
        // Makes the body dynamic; reset left it kinematic.
        isFrst = true;
        isStartState = false;
        rigidBody2D.isKinematic = false;
    }
    //设置开始状态
    void SetStartState()
    {
        // Blocks damage in DangerLogic and BeAttacked and enables upward damping.
        isStartState = true;
    }
    void SetSafeState()
    {
        isSafeState = true;
        currentSafeTime= maxSafeTime;
    }
    //绳子方向
    Vector3 getLineDir()
    {
        // The last element is the bend nearest the player. With no points the result is zero, so
        // every force along it vanishes.
        Vector3 l_TargetPoint;
        if (linePoint.Count > 0)
        {
            l_TargetPoint = linePoint[linePoint.Count-1].position;
        }
        else
        {
            l_TargetPoint = transform.position;
        }
        return l_TargetPoint - transform.position;
    }
    //发射方向
    Vector3 getSendDir(bool isRight = true)
    {
        // A nearly vertical launch (0.15, 1) when in start state or standing still, otherwise 45
        // degrees (1, 1); isRight false negates x.
        Vector3 l_SendDir;
        if(isStartState||isJingZhi())
        {
            l_SendDir = new Vector3(0.15f, 1f, 0);
        }
        else
        {
            l_SendDir =new Vector3(1f, 1f, 0);
        }
        if(!isRight)
        {
            l_SendDir.x *=-1;
        }
        return l_SendDir;
    }
    //添加力旋转力
    void addForceLogic()
    {
        // No force when forceState is stop.
        if (forceState == lineForceDir.right)
        {
            rigidBody2D.AddForce(Vector3.right * lineForce);
        }
        else if (forceState == lineForceDir.left)
        {
            rigidBody2D.AddForce(Vector3.left * lineForce);
        }
    }
    /// <summary>
    /// Keeps direction and clips magnitude: velocity (900, 1200) has speed 1500, which becomes
    /// (480, 640) with maxSpeed 800.
    /// </summary>
    public void limitSpeed()
    {
        if (rigidBody2D.velocity.magnitude > maxSpeed)
        {
            rigidBody2D.velocity = rigidBody2D.velocity.normalized * maxSpeed;
        }
    }
    /// <summary>
    /// Splits velocity into the part along the rope and the part across it, and clips only a
    /// positive along-rope part, meaning approach toward the pivot. With rope direction (0, 1) and
    /// velocity (300, 700), the along part 700 exceeds 500 and the result is (300, 500).
    /// </summary>
    void limitLineSpeed()
    {
        Vector3 l_VelocityDir = rigidBody2D.velocity;
        Vector3 l_L = getLineDir();
        Vector3 l_VelocityDirNor = l_VelocityDir.normalized;
        Vector3 l_LNor = l_L.normalized;
        //计算投影
        float l_Product = l_VelocityDirNor.x * l_LNor.x + l_VelocityDirNor.y * l_LNor.y;
        float l_ProductLength = l_VelocityDir.magnitude * l_Product;
        Vector3 l_UnitLDir = l_LNor;
        Vector3 l_PerpendicularDir = l_VelocityDir - l_UnitLDir * l_ProductLength;
        if (l_ProductLength > maxlineSpeed)
        {
            Vector3 l_NewProductDir;
            l_NewProductDir = new Vector3();
            l_NewProductDir = l_UnitLDir * maxlineSpeed + l_PerpendicularDir;
            rigidBody2D.velocity = l_NewProductDir;
        }
    }
    /// <summary>
    /// Extend state: below the limit the joint is off and its distance keeps following the gap, so
    /// the rope pays out freely.
    /// </summary>
    void freeLineLogic()
    {
        if (lineLength < maxlineLength)
        {
            isCalcDistance=false;
            distanceJoint.enabled=false;
            calcDistance();
        }
        else
        {
            limitLineLength();  
        }
    }
    //最大绳子长度限制
    void limitLineLength()
    {
        // Only a length strictly over the limit gets a fixed 5000 force toward the pivot; exactly
        // equal gets none.
        dirTmp = getLineDir();
        if (lineLength > maxlineLength)
        {
            float l_MinDistance = maxlineLength - (lineLength - lineDistance);
            if (l_MinDistance < 0)
                l_MinDistance = 0;
            rigidBody2D.AddForce(dirTmp.normalized * 5000);
        }
    }
    //碰撞绳子直接miss
    void CutLineAndMissLogic()
    {
        // Called when the rope crosses a cutLine collider: the rope is dropped and pooled miss and
        // sweat tips appear at the player, the sweat tip keeping a reference to this player.
        isSend=false;
        isGlue=false;
        clearLine();
        GameObject l_Miss=ObjectPool.instance.getInstance("MissTips",missTipsPerfab);
        l_Miss.transform.position=transform.position;
        l_Miss.GetComponent<MissTips>().Show();
        GameObject l_Sweat=ObjectPool.instance.getInstance("SweatTip",sweatTipsPerfab);
        l_Sweat.transform.position=transform.position;
        l_Sweat.GetComponent<SweatTip>().player=this;
        l_Sweat.GetComponent<SweatTip>().Show();
        AudioManager.Instance.PlaySFX("lineBreak", 0.5f);
    }
    //清除绳子上的点
    void clearGulePoint()
    {
        // Starts at 1 because index 0 is gluePoint, a permanent object that must not go back to
        // the pool.
        for(int i=1;i<linePoint.Count;i++)
        {
            ObjectPool.instance.destroy_usePool(linePoint[i].gameObject);
        }
        linePoint.Clear();
    }
    //绳子逻辑
    void LineLogic()
    {
        // sendLogic can attach the tip, so GlueLogic may run in the same step as the hit.
        if (isSend)
        {
            sendLogic();
        }
        if (isGlue)
        {
            GlueLogic();
        }
        if(!isSend&&!isGlue)
        {
            clearLine();
        }
        else
        {
            drawLine();
        }
    }
    //发射绳子
    void sendLogic()
    {
        // Advances the tip, casts from the player toward it, and on a map, trap or dizziness hit
        // pins the tip to the hit point as the first rope point.
        if(isDizziness)
        {
            return;
        }

        if(!isLive)
        {
            return;
        }
        gluePoint.position += sendDir * lineSpeed * Time.deltaTime;
        gluePoint.gameObject.SetActive(true);
        lineLength += lineSpeed * Time.deltaTime;
        Vector3 l_Dir = gluePoint.position-transform.position;
       
        // The range is the grown length, so a hit anywhere between the player and the tip counts,
        // even if the tip already passed the surface.
        RaycastHit2D hit=Physics2D.Raycast(transform.position,l_Dir, lineLength, LayerMask.GetMask("map", "trap", "dizziness"));
        if (hit.collider != null)
        {
            gluePoint.position = hit.point;
            // Parenting to the hit collider makes the anchor move with moving platforms.
            gluePoint.SetParent(hit.collider.transform);
            isGlue = true;
            isSend = false;
            isFrst = true;
            linePoint.Add(gluePoint);
            calcDistance();
        }
        // Checked after attachment, so a cut line between the player and a fresh anchor still
        // drops the rope in the same step.
        RaycastHit2D l_CutLineHit=Physics2D.Raycast(transform.position,l_Dir,lineLength, LayerMask.GetMask("cutLine"));
        if(l_CutLineHit.collider)
        {
            CutLineAndMissLogic();
        }
        // Resynced to the real distance, which is larger than the summed step lengths for a
        // diagonal sendDir.
        lineLength = (gluePoint.position - transform.position).magnitude;
    }
    //黏住逻辑
    void GlueLogic()
    {
        // Index i stands for the segment from linePoint[i-1] to linePoint[i], or to the player
        // when i equals Count. The condition is re-read each pass because adding or removing
        // points changes Count.
        for(int l_CurrentIndex = 1;l_CurrentIndex <= linePoint.Count; l_CurrentIndex++)
        {
            //添加
            if(addPointLogic(l_CurrentIndex))
            {
            }
            //移除
           
            if(removePointLogic(l_CurrentIndex))
            {

            }

            //碰撞绳子直接死亡
            breakPointLogic(l_CurrentIndex);
        }
    }
    //添加一个锚点
    bool addPointLogic(int index)
    {
        // Casts from the segment's player-side end toward its anchor-side point. A solid obstacle
        // more than sqrt(2) from both ends means the rope now bends there: a pooled point is
        // inserted at index, parented to the obstacle. For linePoint [glue] and index 1, a hit
        // gives [glue, bend].
        bool l_IsChange = false;
        if(index!=linePoint.Count)
        {
            postionTmp = linePoint[index].position;
        }
        else
        {
            postionTmp = transform.position;
        }
        addPoint = linePoint[index-1].position;
        dirTmp = addPoint - postionTmp;

        // Starting one unit out and stopping one unit short keeps the ray from hitting the
        // colliders its own endpoints sit on.
        hit =Physics2D.Raycast(postionTmp + dirTmp.normalized, dirTmp.normalized,dirTmp.magnitude-1, LayerMask.GetMask("map", "trap", "dizziness"));
        Debug.DrawRay(postionTmp + dirTmp.normalized, dirTmp.normalized * (dirTmp.magnitude-1), Color.green, 0.02f);
        if (hit.collider != null && !hit.collider.isTrigger)
        {
            hitPoint=hit.point;
            lastPoint=linePoint[index-1].position;
            hitPoint.z=0;
            lastPoint.z=0;

            //计算添加锚点和删除锚点相交
            Vector3 l_vector1=hitPoint-lastPoint;
            Vector3 l_vector2=addPoint-hitPoint;
            if((hitPoint-lastPoint).sqrMagnitude>2)
            {
                //判断是否是障碍点
                if((hitPoint-postionTmp).sqrMagnitude>2)
                {
                    //判断是否是经过一个点
                    if(Mathf.Abs(Vector3.Angle(l_vector1,l_vector2)-180)<1f)
                    {
                        GameObject go = ObjectPool.instance.getInstance("pointPerfab", GetInstanceObject.GetPrefab("pointPerfab"));
                        go.name = "pointPerfab";
                        go.transform.SetParent(hit.collider.transform);
                        go.transform.position = hit.point;
                        // Inserting at index places the bend between linePoint[index-1] and the
                        // player-side end.
                        linePoint.Insert(index, go.transform);
                        calcDistance();
                        l_IsChange=true;
                    }
                }
            }
        }
        return l_IsChange;
    }

    //移除一个锚点
    bool removePointLogic(int index)
    {
        // Checks whether the segment's player-side end can see linePoint[index-2] directly. If
        // nothing blocks, or the hit lies within sqrt(2) of that point, the bend
        // linePoint[index-1] is no longer needed and goes back to the pool. Below index 2 there is
        // no earlier point to check. Unlike adding, this ray ignores the dizziness layer.
        bool l_IsChange = false;

        if(index<2)
        {
            return false;
        }
      
        if(index != linePoint.Count)
        {
            postionTmp = linePoint[index].position;
        }
        else
        {
            postionTmp=transform.position;
        }
        removePoint = linePoint[index - 2].position;
        dirTmp = removePoint - postionTmp;
        hit=Physics2D.Raycast(postionTmp + dirTmp.normalized*3, dirTmp, dirTmp.magnitude-0.5f, LayerMask.GetMask("map","trap"));
        Debug.DrawRay(postionTmp+dirTmp.normalized*3, dirTmp.normalized * (dirTmp.magnitude-1), Color.yellow, 0.02f);
        hitPoint = hit.point;
        lastPoint = linePoint[index - 2].position; 
        hitPoint.z=0;
        lastPoint.z=0;
        if (hit.collider == null || (hitPoint-lastPoint).sqrMagnitude<2)
        {
            //巧锚点不可销毁
            if(linePoint.Count!=1)
            {
                ObjectPool.instance.destroy_usePool(linePoint[index - 1].gameObject);
                linePoint.RemoveAt(index - 1);
                calcDistance();
                l_IsChange=true;
            }
        }
        return l_IsChange;
    }
    //碰撞绳子
    void breakPointLogic(int index)
    {
        // Bounds check, since adding or removing earlier in the same pass may have changed Count;
        // a cutLine collider across this segment drops the rope.
        if(index<1||index>linePoint.Count)
        {
            return;
        }
        if (index != linePoint.Count)
        {
            postionTmp = linePoint[index].position;
        }
        else
        {
            postionTmp = transform.position;
        }
        dirTmp = linePoint[index - 1].position - postionTmp;  
        hit=Physics2D.Raycast(postionTmp, dirTmp, dirTmp.magnitude-0.5f, LayerMask.GetMask("cutLine"));

        if(hit.collider!=null)
        {
            CutLineAndMissLogic();
        }
    }
    //清除绳子
    void clearLine()
    {
        // Only hides the tip and renderer; bend points stay in linePoint.
        gluePoint.position=transform.position;
        gluePoint.gameObject.SetActive(false);
        lineRendererService.gameObject.SetActive(false);
    }
    //求绳子的长度
    void calcLength()
    {
        // With no points the value from sendLogic is kept. Otherwise segments are summed: points
        // (0,0) and (30,40) with the player at (30,0) give 50 + 40 = 90.
        if(linePoint.Count==0)
        {
            return;
        }
        else if(linePoint.Count==1)
        {
            lineLength=(gluePoint.position-transform.position).magnitude;  
        }
        else
        {
            lineLength=0;
            for(int i=0;i<linePoint.Count-1;i++)
            {
                lineLength+=(linePoint[i].position-linePoint[i+1].position).magnitude;
            }
            lineLength+=(linePoint[linePoint.Count-1].position-transform.position).magnitude;  
        }
    }
    /// <summary>
    /// Both branches measure to the last rope point, which is gluePoint when only one exists;
    /// ForcePoint follows that pivot.
    /// </summary>
    void calcDistance()
    {
        if(linePoint.Count==1)
        {
            lineDistance=getLineDistance();
            ForcePoint.position=gluePoint.position;
        }
        else
        {
            lineDistance=getLineDistance();
			ForcePoint.position=linePoint[linePoint.Count-1].position;
        }
        distanceJoint.distance=lineDistance;
    }
    /// <summary>
    /// If the player is farther than lineDistance, moves 10 times fixedDeltaTime of the way toward
    /// the spot at exactly that distance on the current rope line, which is 20% per step at 0.02.
    /// </summary>
    void setJointDistance()
    {
        Vector3 l_Dir = getLineDir();
        if (getLineDistance() > lineDistance)
            transform.position = Vector3.Lerp(transform.position, linePoint[linePoint.Count - 1].position - l_Dir.normalized * lineDistance, Time.fixedDeltaTime * 10f);
    }
    float getLineDistance()
    {
        if (linePoint.Count == 1)
        {
            return (gluePoint.position - transform.position).magnitude;
        }
        return (linePoint[linePoint.Count-1].position - transform.position).magnitude;
    }
    /// <summary>
    /// Vertices run from the anchor through each bend to lineConnectPoint; while the tip flies with
    /// no points, only the tip and connect point are drawn. Width is 4 when shrunk, otherwise 8.
    /// </summary>
    void drawLine()
    {
        lineRendererService.gameObject.SetActive(true);
        lineRendererService.clearPosition();
        if (linePoint.Count != 0)
        {	
			for (int i = 0; i < linePoint.Count; i++)
            {
				lineRendererService.addPositon(linePoint[i].position);
            }
			lineRendererService.addPositon(lineConnectPoint.position);
        }
        else
        {
			lineRendererService.addPositon(gluePoint.position);
			lineRendererService.addPositon(lineConnectPoint.position);
        } 
        if(isShrink)
        {
            lineRendererService.weight = 4;
        }
        else
        {
            lineRendererService.weight = 8;
        }
    }
    //动画逻辑
    public void AnimLogic()
    {
        // A dead player shows no stun effect and no further animation changes.
        if(!isLive)
        {
            stun.SetActive(false);
            return;
        }
        if(isFinishMission)
        {
            // Set every frame while finishing, so zhanLi keeps looping.
            slimeAnim.state.SetAnimation(0,getAnimName(GameEnum.zhanLi),true);
            return;
        }
        if(isFloor)
        {
            floorTimer-=Time.deltaTime;
            if(floorTimer<=0)
            {
                isFloor=false;
            }
        }
        if(isDizziness)
        {
            dizzinessAnim();
        }
        else
        {
            normalAnim();
        }
    }
    /// <summary>
    /// Dizziness animations in phases by remaining time. In the last 0.5 seconds chongSheng plays
    /// once, then zhanLi. Earlier, poLie plays once, then xiaLuo loops. During xiaLuo a fast rise
    /// spins the body and a slow rise or a long still stops it with qiShen then yunXuan. During
    /// yunXuan the stun shows, and falling fast returns to xiaLuo.
    /// </summary>
    void dizzinessAnim()
    {
        SetDir(true);
        slimeAnim.state.TimeScale=1;
        if(DizzinessTime< 0.5f)
        {
            showStun(false);
            if(!isPlayChongShen)
            {
                isPlayChongShen=true;
                slimeAnim.state.SetAnimation(0,getAnimName(GameEnum.chongSheng),false);
                slimeAnim.state.AddAnimation(0,getAnimName(GameEnum.zhanLi), true, 0);
                transform.localEulerAngles =Vector3.zero;
                AudioManager.Instance.PlaySFX("blink");
            }
        }
        else
        {
            if(!isPlayPoLie)
            {
                isPlayPoLie=true;
                if(slimeAnim.AnimationName !=getAnimName(GameEnum.poLie))
                {
                    slimeAnim.state.SetAnimation(0,getAnimName(GameEnum.poLie),false);
                    slimeAnim.state.AddAnimation(0,getAnimName(GameEnum.xiaLuo), true, 0);
                    transform.localEulerAngles =Vector3.zero;
                }
                
            }
            if(slimeAnim.AnimationName ==getAnimName(GameEnum.xiaLuo))
            {
                showStun(false);
                if(rigidBody2D.velocity.y>0)
                {
                    if(!isJudgeFanGun)
                    {
                        isJudgeFanGun=true;
                        // A rise at or below fanGunThreshold zeroes velocity and moves on to
                        // qiShen; a faster one keeps spinning until it falls.
                        if(rigidBody2D.velocity.y>fanGunThreshold)
                        {
                            isFanGun=true;
                        }
                        else
                        {
                            isFanGun=false;
                            rigidBody2D.velocity=Vector3.zero;
                            slimeAnim.state.SetAnimation(0,getAnimName(GameEnum.qiShen), true);
                            slimeAnim.state.AddAnimation(0,getAnimName(GameEnum.yunXuan), true, 0);
                            transform.localEulerAngles =Vector3.zero;
                            AudioManager.Instance.PlaySFX("dizziness");
                        }
                    }
                   
                }
                if (rigidBody2D.velocity.y < 0)
                {
                    if(isJudgeFanGun)
                    {
                        isJudgeFanGun=false;
                    }
                }
                if(isFanGun)
                {
                    float l_RotationZ=transform.localEulerAngles.z;
                    // Spins with the z angle increasing when moving left or straight up,
                    // decreasing when moving right.
                    if(rigidBody2D.velocity.x<=0)
                    {
                        l_RotationZ+=rotationSpeed*Time.deltaTime;
                    }
                    else
                    {
                        l_RotationZ-=rotationSpeed*Time.deltaTime;
                    }
                    transform.localEulerAngles=new Vector3(0,0,l_RotationZ);
                }

                if(isJingZhiY())
                {
                    // With 0.3, entering the band at t 10.0 and still inside at t 10.31 triggers
                    // qiShen; leaving the band resets the timer.
                    if(staticTime!=0)
                    {
                        if(Time.time-staticTime>staticTimeThreshold)
                        {
                            slimeAnim.state.SetAnimation(0,getAnimName(GameEnum.qiShen), true);
                            slimeAnim.state.AddAnimation(0,getAnimName(GameEnum.yunXuan), true, 0);
                            transform.localEulerAngles =Vector3.zero;
                        }
                    }
                   else
                    {
                        staticTime=Time.time;
                    }
                }
                else
                {
                    staticTime=0;
                }
            }
            if(slimeAnim.AnimationName ==getAnimName(GameEnum.yunXuan))
            {
                transform.localEulerAngles =Vector3.zero;
                showStun(true);
                if(rigidBody2D.velocity.y<xiaLuoThreshold)
                {
                    slimeAnim.state.SetAnimation(0,getAnimName(GameEnum.xiaLuo), true);
                }
            }
              
        }
       
    }
    /// <summary>
    /// Flips only the sign of scale x, keeping its size, to face right or left.
    /// </summary>
    private void SetDir(bool isRight)
    {
        Vector3 s = transform.localScale;
        if (isRight)
        {
            if (s.x < 0)
                s.x *= -1;
        }
        else
        {
            if (s.x > 0)
                s.x *= -1;
        }
        transform.localScale = s;
    }
    /// <summary>
    /// In start state the animation flags are cleared so the next dizziness replays its one-shot
    /// animations.
    /// </summary>
    void normalAnim()
    {
        showStun(false);
        if(isStartState)
        {
            isPlayPoLie=false;
            isPlayChongShen=false;
            slimeAnim.state.TimeScale=1;
            transform.localEulerAngles = new Vector3(0,0,0);
            SetDir(true);

            return;
        }
        Vector3 l_Angle=Vector3.zero;
        if(isGlue)
        {
            slimeAnim.state.TimeScale=1;
            // Starts the looping zhongBai unless it or the zhuanShen turn is already playing.
            if(slimeAnim.AnimationName !=getAnimName(GameEnum.zhongBai)&&slimeAnim.AnimationName !=getAnimName(GameEnum.zhuanShen))
            {
                slimeAnim.Initialize(true);
                slimeAnim.state.SetAnimation(0,getAnimName(GameEnum.zhongBai),true);
            }
            l_Angle = getLineDir();
           
            // A facing change plays zhuanShen once; its Complete callback sets the new facing and
            // returns to zhongBai.
            if(isRight!=rigidBody2D.velocity.x>=0)
            {
                isRight = rigidBody2D.velocity.x >= 0;
                slimeAnim.state.SetAnimation(0, getAnimName(GameEnum.zhuanShen),false);
                slimeAnim.state.Complete +=  new AnimationState.CompleteDelegate(zhuanShenAnimEndCallBack);
            }

            // Rotates the body so its up axis points along the rope: direction (0,1) gives 0,
            // (1,1) gives -45 and (-1,0) gives 90 degrees.
            float angle = -1 * Mathf.Atan2(l_Angle.x, l_Angle.y) * Mathf.Rad2Deg;
            transform.localEulerAngles = new Vector3(0, 0, angle);
        }
        else
        {
            if(slimeAnim.AnimationName !=getAnimName(GameEnum.fanGun))
            {
                slimeAnim.state.SetAnimation(0,getAnimName(GameEnum.fanGun),true);
            }
            else
            {
                //动画时间 
                float l_AnimSpeed=rigidBody2D.velocity.sqrMagnitude/(maxSpeed*maxSpeed);
                if(l_AnimSpeed>1)
                {
                    l_AnimSpeed=1;
                }
                slimeAnim.state.TimeScale=l_AnimSpeed*1.5f+0.3f;
            }
            // Facing is left alone while standing still, so the body does not flicker between
            // sides.
            if(!isJingZhi())
            {
                SetDir(rigidBody2D.velocity.x >= 0);
            }
            if (isSend)
            {
                l_Angle = sendDir;
                float angle = -1 * Mathf.Atan2(l_Angle.x, l_Angle.y) * Mathf.Rad2Deg;
                transform.localEulerAngles = new Vector3(0, 0, angle);
            }

        }
    }
    /// <summary>
    /// True only for vertical speed strictly inside the band, from minus to plus jingZhiThreshold.
    /// </summary>
    bool isJingZhiY()
    {
        if(rigidBody2D.velocity.y<jingZhiThreshold)
        {
            if(rigidBody2D.velocity.y>-jingZhiThreshold)
            {
                return true;
            }
        }
        return false;
    }
    bool isJingZhiX()
    {
        if(rigidBody2D.velocity.x<jingZhiThreshold)
        {
            if(rigidBody2D.velocity.x>-jingZhiThreshold)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Still means both axes inside the band and a recent map contact, so a slow point at the top
    /// of a jump in mid-air does not count.
    /// </summary>
    public bool isJingZhi()
    {
        if(isJingZhiY()&&isJingZhiX()&&isFloor)
        {
            return true;
        }
        return false;
    }
    public void zhuanShenAnimEndCallBack(AnimationState state, int trackIndex, int loopCount)
    {
        SetDir(isRight);

        // A freshly built delegate still unsubscribes, because delegate equality compares target
        // and method.
        slimeAnim.state.Complete -=  new AnimationState.CompleteDelegate(zhuanShenAnimEndCallBack);
        slimeAnim.state.ClearTracks();
        slimeAnim.state.SetAnimation(0,getAnimName(GameEnum.zhongBai),true);
    }
    public void playResurgenceAnim()
    {
        slimeAnim.state.SetAnimation(0,getAnimName(GameEnum.fanGun),true);
        slimeAnim.state.AddAnimation(0,getAnimName(GameEnum.chongSheng),true, 0);
        slimeAnim.state.AddAnimation(0,getAnimName(GameEnum.zhanLi),true, 0.5f);
    }
    
    /// <summary>
    /// Prefixes the character: "char01" and a given name become "char01_" followed by that name.
    /// </summary>
    public string getAnimName(string animName)
    {
        return charName +"_"+animName;
    }
    /// <summary>
    /// Showing is delayed by delayShowStunTime through Invoke, and delayShowStun shows the stun
    /// only if yunXuan is still playing by then; hiding is immediate.
    /// </summary>
    void showStun(bool isShow)
    {
        if(stun)
        {
            if (isShow)
            {
                if (!stun.activeSelf)
                {
                    Invoke("delayShowStun", delayShowStunTime);
                }
            }
            else
            {
                stun.SetActive(false);
            }
        }
    }
    void delayShowStun()
    {
        if(slimeAnim.AnimationName ==getAnimName(GameEnum.yunXuan))
        {
            stun.SetActive(true);
        }
    }
    public void OnCollisionEnter2D(Collision2D coll)
    {
        // Any map contact refreshes the floor window used by isJingZhi.
        if(coll.gameObject.layer==mapLayer)
        {
            isFloor=true;
            floorTimer=floorTime;
        }
        if(isGuide)
        {
            return;
        }
        CollisionLogic(coll);
    }
    public void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.layer==mapLayer)
        {
            isFloor=true;
            floorTimer=floorTime;
        }
        // While dizzy, new triggers are ignored, so coins, props, the end point and hazards are
        // not taken.
        if(isDizziness)
        {
            return;
        }
        TriggerLogic(coll);
    }
    /// <summary>
    /// Hazards are checked every step while overlapping, so a hazard still touched when start or
    /// safe state ends takes effect then.
    /// </summary>
    public void OnTriggerStay2D(Collider2D coll)
    {
        if(isLive)
        {
            DangerLogic(coll);
        }
    }
    public void CollisionLogic(Collision2D coll)
    {
        if(isLive)
        {
            if(coll.gameObject.layer==mapLayer)
            {
				// The bounce sound plays at most once per second; bounceSFXtime starts at -100 so
				// the first bounce always sounds.
				if(Time.time-bounceSFXtime>1)
				{
					bounceSFXtime=Time.time;
					AudioManager.Instance.PlaySFX("bounce");
				}
            }
            DangerLogic(coll.collider);
        }
    }
    float bounceSFXtime=-100;
    public void TriggerLogic(Collider2D coll)
    {
        if(!isLive)
        {
            return;
        }
        DangerLogic(coll);
        if(coll.gameObject.layer==coinLayer)
        {
            coll.gameObject.GetComponent<CoinService>().GetCoin();
        }
        if(coll.gameObject.layer==propLayer)
        {
            coll.gameObject.GetComponent<Prop>().DestroyProp();
            m_propService.AcquireProp(coll.gameObject.GetComponent<Prop>().m_propType);
        }
        // Reaching the end point hides the rope, freezes the body and hands movement to the aimPos
        // glide in FixedUpdate.
        if(coll.gameObject.layer==endPointLayer)
        {
            coll.gameObject.GetComponent<EndPointServer>().IntoEndPoint();
            //任务已经完成
            clearLine();
            isFinishMission=true;
            rigidBody2D.velocity=Vector3.zero;
            rigidBody2D.isKinematic=true;
            aimPos=coll.transform.position;
            //动画
            slimeAnim.Initialize(true);
        }
    }
    /// <summary>
    /// Start or safe state blocks both hazards. A shield absorbs either one. Dizziness starts only
    /// if the player is not already dizzy, and it releases the joint at once.
    /// </summary>
    void DangerLogic(Collider2D coll)
    {
        if(!isSafeState &&!isStartState)
        {
            if (coll.gameObject.layer == deadLayer)
            {
                if(isShield)
                {
                    ShieldBroken();
                }
                else
                {
                    setDie();
                    GameLogicManager.instance.PlayerDie();
                }
            }
            if(coll.gameObject.layer==dizzinessLayer&&!isDizziness)
            {
                if(isShield)
                {
                    ShieldBroken();
                }
                else
                {
                    AudioManager.Instance.PlaySFX("pop");
                    isDizziness=true;
                    DizzinessTime=maxDizzinessTime;
                    distanceJoint.enabled=false;
                }
            }
        }
    }

    /// <summary>
    /// A broken shield leaves 3 seconds of Invincible prop and plays the effect on the player.
    /// </summary>
    void ShieldBroken()
    {
        RemoveShield();
        m_propService.AcquireProp(PropType.Invincible, 3);
        ObjectPool.instance.AddFX(transform, "fx_Prop02",1,true);
    }

    //---------------------Test--------------
    void OnGUI()
    {
        // Pressing T hangs the player from a new empty object at the world origin with radius 100.
        if (Input.GetKeyDown(KeyCode.T))
        {
            GameObject l_Hang=new GameObject("test");
            this.HangSomeThing(l_Hang.transform,100);
        }
    }

}
