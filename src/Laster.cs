/*
 * Drives a laser that fires in turn at up to five inspector-set points. Update counts a timer
 * down, and each shot aims from the head child toward the next point. The beam end is animated
 * outward while the line, particle effect, box collider and a raycast follow it each frame. After
 * the last point a longer pause begins and the head rotates and bobs before the cycle repeats.
 * Init finds the children laser_Render, fx_laster and laser_head by name, so they must exist.
 */
using UnityEngine;

public class laster : MonoBehaviour
{

	private const float n_stopTimeBeforeRota = 0.2f;
	private const float n_headRotateTime = 0.5f;
	/// <summary> 特效长度和激光长度的比例  </summary>
	private const float n_lasterFXLengthScale = -1;

	[Tooltip("激光打击点1")]
	public Vector3 Pos1;
	[Tooltip("激光打击点2")]
	public Vector3 Pos2;
	[Tooltip("激光打击点3")]
	public Vector3 Pos3;
	[Tooltip("激光打击点4")]
	public Vector3 Pos4;
	[Tooltip("激光打击点5")]
	public Vector3 Pos5;

	[Tooltip("激光起点宽度")]
	public float n_startWidth = 40;
	[Tooltip("激光终点宽度")]
	public float n_endWidth = 20;

	[Tooltip("激光存在时间")]
	public float n_lifeTime;
	[Tooltip("激光动画时间")]
	public float n_aniTime;
	[Tooltip("打击间隔")]
	public  float n_space = 2;
	[Tooltip("循环间隔")]
	public float n_circulationSpace;

	private Vector3 v3_headMoveDown = new Vector3 (0, 0.46f, 0);

	private Vector3 v3_headMoveTop = new Vector3 (0, 1, 0);
	private Vector3 v3_headRotate = new Vector3 (0, 0, -180);

	private float n_Timer;

	private float n_suspensionTime;

	private Vector3 v3_lineRotate;
	private float n_lineEugle;
	private float n_lineLength;
	private float n_scaleX;

	/// <summary>
	/// Holds the nonzero Pos1..Pos5 values packed in order; only the first n_endPointNum entries
	/// are used.
	/// </summary>
	private Vector3[] endPoints = new Vector3[5];
	private int n_endPointNum;
	/// <summary>
	/// Starts at -1 so the first shot advances to index 0.
	/// </summary>
	private int n_nowPointID = -1;

	private Vector3 v3_From;
	private Vector3 v3_To;
	private GameObject go_head;
	private Transform tran_head;
	private LineRenderer lineRender;
	private Transform tran_line;
	private GameObject go_line;
	private GameObject go_fxLaster;
	private Transform tran_fxLaser;
	private ParticleSystemRenderer FX_laster;
	private RaycastHit2D hit;


	#region mono

	void Reset ()
	{
		Init ();
		n_startWidth = 40;
		n_endWidth = 20;
		n_space = 0.2f;
		n_lifeTime = 0.1f;
		n_aniTime = 0.1f;
		n_circulationSpace = 4;
	}

	void Awake ()
	{
		Init ();
	}

	void Update ()
	{
		// With no points set there is nothing to aim at, so the list is rebuilt every frame until
		// one appears.
		if (n_endPointNum == 0) {
			UpdateEndPoints ();
			return;
		}
		if (n_Timer > 0) {
			n_Timer -= Time.deltaTime;
		} else {


			ShootOneTime ();

			ResetTimer ();
		}


		// The line is active only between ShowLaster and the delayed HideLasder, so hit checks and
		// visuals run only while the beam is visible.
		if (go_line.activeSelf) {
			UpdateLineData ();
			CreatLineFX ();
			InteractPlayer ();
		}


	}

	#endregion

	void ShootOneTime ()
	{
		n_nowPointID++;
		if (n_nowPointID >= n_endPointNum)
			n_nowPointID = 0;

		// The last point swaps the short n_space pause for n_circulationSpace and schedules the
		// head animations.
		if (IsCirculationEnd ()) {
			OneCirculationEnd ();
		} else {
			InOneCirculation ();
		}

		// Both ends start at the head; v3_To then moves toward the target through EndPointMove.
		UpdateLasterEndAndStartToStart ();

		LineRenderSetPosition (0, v3_From);

		ShowLaster ();

		// Invoke looks methods up by name, so renaming HideLasder, HeadRotation or HeadMoveAnim
		// stops these delayed calls.
		Invoke ("HideLasder", n_lifeTime);
	}

	void ShowLaster ()
	{
		go_fxLaster.SetActive (true);
		go_line.SetActive (true);
		ShowLasterAni ();
	}

	void HideLasder ()
	{
		go_fxLaster.SetActive (false);
		go_line.SetActive (false);
	}



	void OneCirculationEnd ()
	{

		// With n_circulationSpace 4, the head turns after 0.4 s and starts its bob after 0.8 s.
		Invoke ("HeadRotation", n_circulationSpace * n_stopTimeBeforeRota * 0.5f);
		Invoke ("HeadMoveAnim", n_circulationSpace * n_stopTimeBeforeRota);
		n_suspensionTime = n_circulationSpace;
	}

	void InOneCirculation ()
	{

		n_suspensionTime = n_space;
	}

	void Init ()
	{
		tran_line = transform.Find ("laser_Render");
		lineRender = tran_line.GetComponent<LineRenderer> ();
		go_line = lineRender.gameObject;
		tran_fxLaser = transform.Find ("fx_laster");
		go_fxLaster = tran_fxLaser.gameObject;
		FX_laster = tran_fxLaser.GetComponentInChildren<ParticleSystemRenderer> (true);
		tran_head = transform.Find ("laser_head");
		go_head = tran_head.gameObject;
		n_scaleX = transform.localScale.x;
		n_Timer = n_space * 0.5f;
		lineRender.SetWidth (n_startWidth, n_endWidth);
		UpdateEndPoints ();

	}

	void UpdateEndPoints ()
	{
		if (endPoints.Length < 5) {
			endPoints = new Vector3[5];
		}
		n_endPointNum = 0;
		// A zero vector marks a slot as unused. With only Pos1 and Pos3 set, endPoints[0] is Pos1,
		// endPoints[1] is Pos3 and the count is 2.
		if (Pos1 != Vector3.zero) {
			n_endPointNum++;
			endPoints [n_endPointNum - 1] = Pos1;
		}
		if (Pos2 != Vector3.zero) {
			n_endPointNum++;
			endPoints [n_endPointNum - 1] = Pos2;
		}
		if (Pos3 != Vector3.zero) {
			n_endPointNum++;
			endPoints [n_endPointNum - 1] = Pos3;
		}
		if (Pos4 != Vector3.zero) {
			n_endPointNum++;
			endPoints [n_endPointNum - 1] = Pos4;
		}
		if (Pos5 != Vector3.zero) {
			n_endPointNum++;
			endPoints [n_endPointNum - 1] = Pos5;
		}

	}

	//重设计数器
	void ResetTimer ()
	{
		// With n_space 0.2 and n_circulationSpace 4, shots within a cycle come 0.2 s apart and the
		// pause after the last point is 2.1 s.
		n_Timer = n_suspensionTime * 0.5f + n_space * 0.5f;
	}

	void UpdateLasterEndAndStartToStart ()
	{

		v3_From = tran_head.position;
		v3_To = v3_From;
	}

	void LineRenderSetPosition (int pointID, Vector3 v3_Pos)
	{
		lineRender.SetPosition (pointID, v3_Pos);
	}

	bool IsCirculationEnd ()
	{
		// With three points, the shot at index 2 ends the cycle.
		return n_nowPointID >= n_endPointNum - 1;
	}

	void UpdateLineData ()
	{
		LineRenderSetPosition (1, v3_To);
		v3_lineRotate = v3_To - v3_From;
		n_lineLength = Vector3.Distance (v3_From, v3_To);
		// Angle in degrees from the x axis: a beam from (0,0) to (1,1) gives 45 and a length of
		// about 1.414.
		n_lineEugle = (float)( System.Math.Atan2 (v3_lineRotate.y, v3_lineRotate.x) * 180.0d / System.Math.PI );
	}

	//与玩家交互
	void InteractPlayer ()
	{

		CreatDieRay ();

		CreatCutBox ();

	}

	//射线检测
	void CreatDieRay ()
	{
		// Only the first collider on the Default layer along the beam is tested. A live Player
		// there is attacked on every frame the beam touches it.
		hit = Physics2D.Raycast (v3_From, v3_To - v3_From, n_lineLength, LayerMask.GetMask ("Default"));
		if (hit.collider != null) {
			Player player = hit.collider.transform.GetComponent<Player> ();
			if (player != null && player.isLive) {
				player.BeAttacked ();
			}
		}
	}

	//创建判定
	void CreatCutBox ()
	{
		tran_line.position = (v3_To + v3_From) * 0.5f;
		tran_line.localEulerAngles = new Vector3 (0, 0, n_lineEugle);
		// The collider sits at the beam's midpoint, turned to its angle. Its sizes are divided by
		// the root x scale read in Init to offset that scale.
		tran_line.GetComponent<BoxCollider2D> ().size = new Vector2 (n_lineLength / n_scaleX, 10 / n_scaleX);

	}

	//激光头子对象的移动

	void HeadMoveAnim ()
	{
		// The downward move lasts 30% of the current pause; its callback then moves the head back
		// up over half the shot interval.
		AnimSystem.Move
		(
			go_head,
			v3_headMoveTop,
			v3_headMoveDown,
			n_suspensionTime * 0.3f,
			InteType.OutCubic,
			RepeatType.Once,
			true,
			(args) =>
			{
				AnimSystem.Move
				(
				go_head,
				v3_headMoveDown,
				v3_headMoveTop,
				n_space * 0.5f,
				InteType.OutCubic,
				RepeatType.Once,
				true
				);
			}
		);
	}

	void HeadRotation ()
	{

		AnimSystem.Rotate (go_head, tran_head.localEulerAngles, tran_head.localEulerAngles + v3_headRotate, n_headRotateTime, InteType.OutCubic,
			RepeatType.Once, true);

	}

	//激光动画
	void ShowLasterAni ()
	{
		// Moves the beam end from the head to the current target over n_aniTime on an OutExpo
		// curve.
		AnimSystem.CustomMethodToVector3 (EndPointMove, v3_From, endPoints [n_nowPointID], n_aniTime, InteType.OutExpo);

	}

	void EndPointMove (Vector3 v3)
	{
		v3_To = v3;
	}

	//生成线特效
	void CreatLineFX ()
	{
		tran_fxLaser.position = v3_From;
		// The particle length follows the beam length, multiplied by the negative constant and
		// divided by the root x scale.
		FX_laster.lengthScale = n_lasterFXLengthScale * n_lineLength / n_scaleX;
		tran_fxLaser.localEulerAngles = new Vector3 (0, 0, n_lineEugle);

	}

	//判定线
	void OnDrawGizmos ()
	{
		// Runs in the editor as well, so it rebuilds the point list and finds the head itself
		// instead of relying on Awake.
		UpdateEndPoints ();
		if (tran_head == null)
			tran_head = transform.Find ("laser_head");
		v3_From = tran_head.position;
		Gizmos.color = Color.red;

		for (int i = 0; i < n_endPointNum; i++) {
			Gizmos.DrawLine (v3_From, endPoints [i]);
			// Spheres grow with the index, so the firing order can be read in the scene view.
			Gizmos.DrawSphere (endPoints [i], (1 + i) * 0.1f * n_scaleX);
		}
	}
}
