/*
 * Catches the player on trigger contact, pulls it to the thrower's centre, then launches it with
 * an impulse along an aimed direction. Meanwhile a row of pooled markers shows the predicted path
 * every frame. The aim comes from rotating the DirectionFrom child to n_throwAngles and taking the
 * vector from it to its DirectionTo child.
 */
using UnityEngine;

public class Throw : MonoBehaviour
{

	[Tooltip("投掷力度")]
	public float n_throwForce;
	[Tooltip("投掷角度")]
	public float n_throwAngles;
	private GameObject go_player;
	private Transform tran_throwDirectionFrom;
	private Transform tran_throwDirectionTo;
	private Vector3 v3_throwDirection;
	private float n_scaleX;
	private GameObject pre_pathPoint;
	[Tooltip("玩家碰到碰撞器后，被吸到中心的时间")]
	private float n_TimeToCenter = 1;

	/// <summary>
	/// Number of path markers; they sit 0.1 s apart, so the preview covers 1.9 s.
	/// </summary>
	static int c_numPathPoint = 20;
	private Vector3 c_addAnglesPerClick = new Vector3 (0, 0, 10);
	/// <summary>
	/// Gravity multiplier used only by the path preview.
	/// </summary>
	private float c_playerGravityScale = 60;
	private float c_frameSpace = 0.02f;
	private float c_gravity = 9.81f;
	private float c_fillTimeC = 0.05f;
	private float c_pathPointScale = 0.2f;
	private GameObject[] gos_pathPoint = new GameObject[c_numPathPoint];

	#region mono

	void Reset ()
	{
		Init ();
	}

	void Awake ()
	{
		Init ();
	}

	void Update ()
	{
		UpdatePathShow (v3_throwDirection, n_throwForce, false);
		UpdateThrowDirction ();
	}

	void FixedUpdate ()
	{
	}

	//调整角度
	void AddThrowAngles ()
	{
		tran_throwDirectionFrom.transform.localEulerAngles += c_addAnglesPerClick;
		// The angle field is the source of truth; UpdateThrowDirction rebuilds the child's
		// rotation from it.
		n_throwAngles += c_addAnglesPerClick.z;
	}

	void OnTriggerEnter2D (Collider2D collider)
	{
		if (collider.transform != null) {
			go_player = collider.transform.GetComponent<Player> ().gameObject;
		}
		if (go_player == null) {
			return;
		}
		UpdateThrowDirction ();

		// The player is kinematic while it is pulled in, so physics does not fight the move. The
		// completion callback releases it just before the impulse.
		go_player.GetComponent<Rigidbody2D> ().isKinematic = true;
		AnimSystem.Move (go_player, transform.position, n_TimeToCenter, InteType.Default, false, ( args ) =>
            {
				go_player.GetComponent<Rigidbody2D> ().isKinematic = false;
				ThrowSomething (go_player, v3_throwDirection, n_throwForce);
			});
	}

	#endregion

	//初始化数据
	void Init ()
	{
		// These values overwrite the inspector values on every Awake and Reset.
		n_throwForce = 10;
		n_throwAngles = 45;
		n_scaleX = transform.localScale.x;
		// With a force of 10, the pull takes 0.5 s.
		n_TimeToCenter = n_throwForce * c_fillTimeC;
		// Read from the Physics2D settings, so the preview uses the project's gravity.
		c_gravity = Physics2D.gravity.y;
		// The preview divides by this step to turn the force into a launch speed.
		c_frameSpace = Time.fixedDeltaTime;
		pre_pathPoint = transform.Find ("PathPoint").gameObject;
		pre_pathPoint.SetActive (false);
		tran_throwDirectionFrom = transform.Find ("DirectionFrom");
		if (tran_throwDirectionFrom == null) {
			Debug.LogError ("DirectionFrom == null");
		}
		tran_throwDirectionTo = tran_throwDirectionFrom.Find ("DirectionTo");
		if (tran_throwDirectionTo == null) {
			Debug.LogError ("DirectionTo == null");
		}
	}

	//更新判定方向
	void UpdateThrowDirction ()
	{
		tran_throwDirectionFrom.localEulerAngles = new Vector3 (0, 0, n_throwAngles);
		v3_throwDirection = tran_throwDirectionTo.transform.position - tran_throwDirectionFrom.transform.position;
	}

	//抛出某物体
	void ThrowSomething (GameObject stone, Vector3 direction, float throwForce)
	{
		Rigidbody2D rigid = stone.GetComponent<Rigidbody2D> ();
		// Velocity is cleared first so the launch does not add to leftover motion.
		rigid.velocity = Vector3.zero;
		rigid.AddForce (direction * n_throwForce, ForceMode2D.Impulse);
	}

	//轨迹判定
	void OnDrawGizmos ()
	{
		UpdateThrowDirction ();
		UpdatePathShow (v3_throwDirection, n_throwForce, true);
		Gizmos.color = Color.red;
		Gizmos.DrawSphere (tran_throwDirectionFrom.transform.position, c_frameSpace * n_scaleX);
		Gizmos.DrawSphere (tran_throwDirectionTo.transform.position, 0.1f * n_scaleX);
		Gizmos.DrawLine (tran_throwDirectionFrom.position, tran_throwDirectionTo.position);
	}

	//更新轨迹
	void UpdatePathShow (Vector3 direction, float throwForce, bool isGizmos)
	{
		// The preview's launch speed is force divided by the fixed step. A force of 10 and a 0.02
		// step give 500 units/s, about 353.6 on each axis at 45 degrees.
		float velocityX = (direction.normalized * throwForce * (1 / c_frameSpace)).x;
		float velocityY = (direction.normalized * throwForce * (1 / c_frameSpace)).y;

		//不考虑阻力
		for (int i = 0; i < c_numPathPoint; i++) {
			float time = i * 0.1f;
			float x = velocityX * time;
			// With those numbers and a gravity of -9.81, at t = 1 the height is about 353.6 -
			// 294.3 = 59.3.
			float y = velocityY * time + 0.5f * c_gravity * c_playerGravityScale * time * time;

			Vector3 targetPos = new Vector3 (x, y, 0);

			if (isGizmos) {
				Gizmos.DrawSphere (targetPos + transform.position, 0.1f * n_scaleX);
			} else {
				// Each slot gets a marker from the pool only once and is then just repositioned.
				if (gos_pathPoint [i] == null) {
					gos_pathPoint [i] = ObjectPool.instance.getInstance ("ThrowPathPoint", pre_pathPoint);
				}
				UpdatePathPointPos (i, targetPos);
			}
		}
	}

	//更新pathPoint的位置
	void UpdatePathPointPos (int i, Vector3 v3_localPos)
	{
		gos_pathPoint [i].transform.SetParent (transform);
		gos_pathPoint [i].transform.localScale = Vector3.one * c_pathPointScale;
		// Positions are offsets from the thrower, added back in world space.
		gos_pathPoint [i].transform.position = v3_localPos + transform.position;
		gos_pathPoint [i].SetActive (true);

	}

	void OnDisable ()
	{
		for (int i = 0; i < c_numPathPoint; i++) {
			if (gos_pathPoint [i] != null) {
				// Markers are destroyed rather than handed back to the pool.
				Destroy (gos_pathPoint [i]);
			}
		}
	}

}
