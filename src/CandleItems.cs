/*
 * Drives one level candle in a level map. Initialize picks one of three looks from the level data:
 * passed (lit), open (unlit but clickable) or locked (grey and not clickable). LightFireLater and
 * ShowCanFireCandle run short timed effects that move a candle into the lit or clickable state.
 * Clicking checks stamina, stores the chosen level in runtime data, starts the game and swaps to
 * the touch control window behind a camera fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class CandleItems : MonoBehaviour {
	public GameObject go_show;
	public GameObject go_grayCandle;
	public Image I_show;
	public Button B_click;
	public GameObject go_fireFX;

	/// <summary>
	/// While this flag is set, a passed level is not lit by Initialize; LightFire clears it once
	/// the delayed lighting has played.
	/// </summary>
	public bool readyLight = false;

	int n_levelID;

	/// <summary>
	/// Rotations and scale are reset first so a reused candle starts from a clean transform.
	/// </summary>
	public void Initialize(int id, LevelData levelData)
	{
		go_show.transform.eulerAngles = Vector3.zero;
		go_grayCandle.transform.eulerAngles = Vector3.zero;
		transform.localScale = Vector3.one;

		n_levelID = id;
		B_click.enabled = true;
		go_grayCandle.SetActive (false);
		if(levelData.isPass)
		{
			if(!readyLight)
			{
				go_fireFX.SetActive (true);
				B_click.enabled = true;
				go_grayCandle.SetActive (false);
			}
		}
		else if(!levelData.isPass && !levelData.isLock)
		{
			go_fireFX.SetActive (false);
			B_click.enabled = true;
			go_grayCandle.SetActive (false);
		}
		else
		{
			go_fireFX.SetActive (false);
			B_click.enabled = false;
			go_grayCandle.SetActive (true);
		}
	}

	public void LightFireLater()
	{
		// The method name is passed as a string, so LightFire must keep this exact name. It runs
		// one second later.
		Invoke ("LightFire", 1f);
	}

	void LightFire()
	{
		AudioManager.Instance.PlaySFX ("smallFire");
		go_fireFX.SetActive (true);
		readyLight = false;
	}

	public void ShowCanFireCandle()
	{
		// Fades the grey overlay from alpha 1 to 0 over 3 seconds, then hides it and re-enables
		// the click.
		AnimSystem.UguiAlpha (go_grayCandle, 1, 0, 3, InteType.Default, true, (o) => {
			go_grayCandle.SetActive (false);
			B_click.enabled = true;
		});
	}
	public void Button_ClickLevel()
	{
		AudioManager.Instance.PlaySFX ("button");
		Debug.Log ("点击关卡" + n_levelID);
		// The level is not entered without enough stamina; a hint dialog is shown instead.
		if(!StaminaChangeController.Instance.HaveStaminaToStartGame()){
			GlobalEvent.DispatchEvent (EventEnum.ShowSmallHintDialog,"nosTamina");
			return;
		}
		GameRuntimeData.levelMapModelInfo =  LevelMapController.Instance.GetMapLevelData (LevelMapType.HallowmasType, n_levelID);
		GameRuntimeData.levelMapType = LevelMapType.HallowmasType;

		GameLogicManager.instance.currentGameModel = GameModel.missionModel;

		GameLogicManager.instance.GameStart ();
		CameraFade.Instance.FadeIn (0.3f, ()=>{
			UIManager.Instance.HideAllWindow();
			UIManager.Instance.OpenWindow<TouchControllUIWindow>();
			// Fades back in and starts the level timer only after resources report loaded.
			GALMETOR.Utils.WaitForResLoad (()=>{
				CameraFade.Instance.FadeOut(0.2f);
				GameLogicManager.instance.StartLevelTimer();
			});
		});
	}
}
