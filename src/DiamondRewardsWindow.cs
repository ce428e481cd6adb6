/*
 * Shows the diamonds won from top-ranking in levels and in endless mode, then animates them flying
 * away on close.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiamondRewardsWindow : UIWindowBase
{
    public Text Text_content;
    public Text all_DiamondNumberText;
    public GameObject DiamonParent;
    public int awardDiamond;
    public Button B_close;

    public void Initialize(int levelDiamondNum, int endlessDiamondNum)
    {
        Text_content.text = UILangLocalManager.GetText("getlevelTopOneAward",levelDiamondNum);
        Text_content.text += "\n"; 
        Text_content.text += UILangLocalManager.GetText("getendlessTopOneAward", endlessDiamondNum);
        // The text and the stored award both hold the sum of the two amounts.
        all_DiamondNumberText.text = "X" + (levelDiamondNum + endlessDiamondNum);
        awardDiamond = levelDiamondNum + endlessDiamondNum;
        B_close.enabled = true;
    }

    public void Button_close()
    {
        // The button is disabled first so a second click cannot start another diamond animation.
        B_close.enabled = false;
        AniDiamondMove.Initialize(this, awardDiamond, Vector3.zero, 0.5f, DiamonParent, true);
        AniDiamondMove script = gameObject.AddComponent<AniDiamondMove>();
        script.BeginDiamonAni();
    }
}
