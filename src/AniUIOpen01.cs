/*
 * Runs a three-step UI open animation and its reverse close animation. Initialize must run first:
 * it stores every target and puts the panel in its start pose. OpenAni fades the black backdrop
 * in, slides the light background from bgFrom to bgTo, then grows it from sizeFrom to sizeTo, with
 * each step started in the previous step's callback. Only after the last step does it unmask the
 * panel, show the close button and call the caller back. CloseAni undoes the same steps in reverse
 * order.
 */
using UnityEngine;
using UnityEngine.UI;

public class AniUIOpen01 {
	GameObject go_black;
	float n_toColor = 1;

	GameObject go_lightBG;
	Vector3 v3_bgFrom = new Vector3(1300, 0, 0);
	Vector3 v3_bgTo;

	Vector2 v2_sizeFrom = new Vector2 (187, -640f);
	Vector2 v2_sizeTo = new Vector2 (187, -327f);

	GameObject go_Mask;
	GameObject go_closeButton;

	public delegate void AnimCallBack(params object[] arg);

	/// <summary>
	/// Overwrites the field defaults with the given values and resets the panel to its closed pose:
	/// start size and position, an opaque enabled mask and a hidden close button.
	/// </summary>
	public void Initialize (GameObject black, float toAlpha, GameObject lightBG, Vector3 bgFrom, Vector3 bgTo, Vector2 sizeFrom, Vector2 sizeTo, GameObject mask, GameObject close) {
		go_black = black;
		n_toColor = toAlpha;

		go_lightBG = lightBG;
		v3_bgFrom = bgFrom;
		v3_bgTo = bgTo;
		v2_sizeFrom = sizeFrom;
		v2_sizeTo = sizeTo;

		go_Mask = mask;
		go_closeButton = close;

		go_lightBG.GetComponent<RectTransform> ().sizeDelta = v2_sizeFrom;
		go_lightBG.GetComponent<RectTransform> ().localPosition= v3_bgFrom;
		go_Mask.GetComponent<Image> ().color = new Color (0, 0, 0, 1);
		go_Mask.GetComponent<Mask> ().enabled = true;

		go_closeButton.SetActive (false);
	}

	public void OpenAni(AnimCallBack callBack, params object[] parameter)
	{
		go_black.SetActive (true);
		// Timings add up to 1.5 seconds: a 0.5 s fade, then a 0.5 s move, then a 0.5 s resize.
		AnimSystem.UguiAlpha (go_black, 0, n_toColor, 0.5f, InteType.Default, true, (o) => {
			AnimSystem.UguiMove (go_lightBG, v3_bgFrom, v3_bgTo, 0.5f, InteType.OutQuad, (o2) => {
				AnimSystem.UguiSizeDelta (go_lightBG, v2_sizeFrom, v2_sizeTo, 0.5f, InteType.Default, (o3) => {
					go_Mask.GetComponent<Image> ().color = new Color (0, 0, 0, 0);
					go_Mask.GetComponent<Mask> ().enabled = false;
					go_closeButton.SetActive(true);
					callBack (parameter);
				});
			});
		});
	}

	public void CloseAni(AnimCallBack callBack, params object[] parameter)
	{
		// The mask is re-enabled before shrinking so the content stays clipped while the panel
		// collapses. The steps take 0.3 + 0.3 + 0.5 = 1.1 seconds before the callback runs.
		go_closeButton.SetActive (false);
		go_Mask.GetComponent<Mask> ().enabled = true;
		go_Mask.GetComponent<Image> ().color = new Color (0, 0, 0, 1);
		AnimSystem.UguiSizeDelta (go_lightBG, v2_sizeTo, v2_sizeFrom, 0.3f, InteType.Default, (o3) => {
			AnimSystem.UguiMove (go_lightBG, v3_bgTo, v3_bgFrom, 0.3f, InteType.Default, (o2) => {
				AnimSystem.UguiAlpha (go_black, n_toColor, 0, 0.5f, InteType.Default, true, (o) => {
					callBack (parameter);
				});
			});
		});		
	}
}
