/*
 * Mask that covers the UI on entry; after resources load it plays its color animation and hides
 * itself when the animation ends.
 */
using UnityEngine;
using UnityEngine.UI;
using GALMETOR;

public class GoIntoUIEffectShow : MonoBehaviour 
{
	public Image mask;

	public static GoIntoUIEffectShow Instance = null;

	ColorAnimPlayObject anim;

	void Awake()
	{
		// The static Instance points at whichever copy woke last.
		Instance = this;
		anim = mask.GetComponent<ColorAnimPlayObject>();
	}

	public void Initialize()
	{
		mask.gameObject.SetActive(true);

		Utils.WaitForResLoad(()=>{
			anim.Play(()=>{
				mask.gameObject.SetActive(false);
			});	
		});
	}
}
