/*
 * At start, picks an effect name from the inspector-set FXType. PlayFX then asks the object pool
 * to spawn that effect at a given position under the Player-tagged object; Default plays nothing.
 */
using UnityEngine;

// 障碍物增加爆炸特效
public class AttackColliderFX : MonoBehaviour {

	public enum FXType
	{
		Default,
		Laster,
	}

	public FXType fxType;
	string fxNmae;
    Transform player;

	// Use this for initialization
	void Start () 
	{
		switch(fxType)
		{
		case FXType.Default:
			fxNmae = string.Empty;
			break;
		case FXType.Laster:
			fxNmae = "fx_laster01";
			break;
		default:
			Debug.LogError("FXType : " + fxType);
			break;
		
		}
        // Needs an object tagged Player when Start runs.
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
        player = playerObj.transform;
	}
	
	public void PlayFX(Vector3 Pos)
	{
		if (fxNmae == string.Empty) {
			return;
		}
		ObjectPool.instance.AddFX (player, fxNmae, 1, false, Pos);
	}
}
