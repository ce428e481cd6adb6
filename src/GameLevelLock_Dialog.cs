/*
 * Confirmation popup for a locked level tier. Open shows it with the given text and a localized
 * confirm prompt and remembers the tier; Yes hides it and asks that tier to unlock, so Open must
 * run before Yes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameLevelLock_Dialog : MonoBehaviour
{
	public Text Info;
	public Text Info2;
	LevelTopShowItem nowItem;

	public void Open(LevelTopShowItem Item, string info)
	{
		gameObject.SetActive(true);
		nowItem = Item;
		Info.text = info;
		Info2.text = UILangLocalManager.GetText("sureDeblocking");
	}

	public void Button_dialog_Yes()
	{
		gameObject.SetActive(false);
		nowItem.Deblock();
	}

	public void Button_dialog_No()
	{
		gameObject.SetActive(false);
	}
}
