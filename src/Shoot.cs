/*
 * Fires copies of its own object from one point to another on a timer. Update counts down
 * n_spaceTime, and each shot takes an instance from the object pool and moves it over n_flyTime.
 * The copy may also spin, and it goes back to the pool on arrival.
 */
using UnityEngine;





public class Shoot : MonoBehaviour
{

	[Tooltip("子弹")]
	private GameObject go_shooter;
	[Tooltip("发射起点")]
	public Vector3 v3_from;
	[Tooltip("发射终点")]
	public Vector3 V3_to;
	[Tooltip("子弹飞行到终点的时间")]
	public float n_flyTime;
	[Tooltip("子弹多久发射一次")]
	public float n_spaceTime;
	[Tooltip("子弹旋转一周的时间")]
	public float n_rotaLoopTime;


	private Transform m_transform;
	private GameObject m_gameObject;

	private float shootTimer;



	#region mono

	void Reset ()
	{
		m_transform = transform;
		m_gameObject = gameObject;
		v3_from = m_transform.position;
		V3_to = m_transform.position + new Vector3 (1, 1, 0);
		n_flyTime = 0.5f;
		n_spaceTime = 2;
	}

	void Awake ()
	{
		m_transform = transform;
		m_gameObject = gameObject;
		go_shooter = m_gameObject;
	}

	void Update ()
	{
		// shootTimer starts at 0, so the first shot happens on the first frame.
		if (shootTimer > 0) {
			shootTimer -= Time.deltaTime;
		} else {
			shootTimer = n_spaceTime;
			ShootOneTime ();
		}
	}

	#endregion

	void ShootOneTime ()
	{
		GameObject shooter = ObjectPool.instance.getInstance (go_shooter.name, go_shooter);
		// The copy carries this same script, so it is disabled to keep the copy from shooting too.
		shooter.transform.GetComponent<Shoot> ().enabled = false;
		AnimSystem.Move (shooter, v3_from, V3_to, n_flyTime, InteType.Default, false, (args) => {
			ObjectPool.instance.destroy_usePool (shooter);
			// Stopping animations also ends the looping rotation started below.
			AnimSystem.StopAnim (shooter);
		});
		if (n_rotaLoopTime > 0 && shooter.activeSelf)
			AnimSystem.Rotate (shooter, shooter.transform.eulerAngles, shooter.transform.eulerAngles + (new Vector3 (0, 0, 360)),
				n_rotaLoopTime, InteType.Default, RepeatType.Loop);
	}

	void OnDrawGizmos ()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawSphere (v3_from, 0.2f * transform.localScale.x);
		Gizmos.color = Color.red;
		Gizmos.DrawSphere (V3_to, 0.2f * transform.localScale.x);
	}


}
