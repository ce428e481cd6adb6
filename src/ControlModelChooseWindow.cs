/*
 * Lets the player pick an easy or normal control mode and saves the choice in PlayerPrefs under
 * "OperationModle". The static check opens this window only when nothing has been saved yet.
 * Either way, it then loads the saved mode into UserData.
 */
using UnityEngine;

public class ControlModelChooseWindow : UIWindowBase {

	public override void Initialize ()
	{
		base.Initialize ();
		
	}

	public void Button_SimpleMode()
	{
		AudioManager.Instance.PlaySFX ("button");
		UserData.operationModle = OperationModle.easy;
		PlayerPrefs.SetInt("OperationModle",(int)UserData.operationModle);
		UIManager.Instance.HideWindow(this);
	}

	public void Button_NormalMode()
	{
		AudioManager.Instance.PlaySFX ("button");
		UserData.operationModle = OperationModle.normal;
		PlayerPrefs.SetInt("OperationModle",(int)UserData.operationModle);
		UIManager.Instance.HideWindow(this);

	}

	/// <summary>
	/// A missing key reads as -1 and is mapped to enum value 0.
	/// </summary>
	static void SetOperationModleFromSave()
	{
		int index = PlayerPrefs.GetInt ("OperationModle",-1);
		if (index == -1) {
			index = 0;
		}
		UserData.operationModle = (OperationModle)index;
	}

	public static void CheckIsOpenControlModelChooseWindow()
	{
		
		// The -1 default marks "never chosen", so the window opens only on the first check.
		int index = PlayerPrefs.GetInt ("OperationModle",-1);
		if (index == -1)
		{
			UIManager.Instance.OpenWindow<ControlModelChooseWindow> ();
		}

		SetOperationModleFromSave ();
	}

	
}
