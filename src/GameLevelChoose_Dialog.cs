/*
 * Confirmation dialog for unlocking a TraditionalForest level with diamonds instead of stars.
 * Initialize takes the clicked level button, shows owned stars against the level's requirement and
 * prices the shortfall. The Yes button then pays and unlocks through the player's level data. The
 * owning window is fetched in Start and used after a successful unlock to refocus the level list.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameLevelChoose_Dialog : MonoBehaviour
{
	public Text m_showStars;
	public Text m_costDiamondNum;

	GameLevelChooseWindow win;
	LevelShowItem clickItem;
	int costDiamontNum;

	void Start()
	{
		win = UIManager.Instance.GetUIWindowInCache<GameLevelChooseWindow>();
	}

	public void Initialize(LevelShowItem clickItem)
	{
		this.clickItem = clickItem;

		LevelMapModelInfo mapData = LevelMapController.Instance.GetMapLevelData(LevelMapType.TraditionalForest, clickItem.levelData.levelID);
		m_showStars.text = "<color=red>"+UserData.playerLevelData.GetPlayerHaveStarNumber(LevelMapType.TraditionalForest) +"</color>/"+ mapData.unLockStarNumber;

		// Two diamonds per missing star: a requirement of 30 with 24 owned costs (30-24)*2 = 12.
		costDiamontNum = (mapData.unLockStarNumber - UserData.playerLevelData.GetPlayerHaveStarNumber(LevelMapType.TraditionalForest))* 2;
		m_costDiamondNum.text = "X" + costDiamontNum;
	}

	public void Button_dialog_Yes()
	{
        AudioManager.Instance.PlaySFX("button");
        if (UserData.DiamondNumber >= costDiamontNum)
        {
            // Returns the unlocked level data, or null on failure. Only on success is
            // GameLogicManager told, local data saved and the button refreshed with the unlock
            // effect.
            LevelData tempLevelData = UserData.playerLevelData.UnlockNextLevelUseDiamond(LevelMapType.TraditionalForest, costDiamontNum);
            if (tempLevelData != null)
            {
                GameLogicManager.instance.UnlockLevelUseDiamond(clickItem.levelData.levelID, costDiamontNum);
                UserData.playerLevelData.SavePlayerLevelDataToLocal();

                clickItem.Initialize(tempLevelData);
                clickItem.ShowNewUnlock(0.5f);

                // Scrolls the level list back toward the highest unlocked level.
                win.FocusTopUnlockItem();
            }
            else
            {
                GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "unlockLevelFail");
            }
        }
        else
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "noDiamond");
        }

		// The dialog closes on every outcome, including the failure hints.
		gameObject.SetActive(false);
	}

	public void Button_dialog_No()
	{
		AudioManager.Instance.PlaySFX ("button");
		gameObject.SetActive(false);
	}
}
