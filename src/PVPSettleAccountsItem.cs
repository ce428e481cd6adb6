/*
 * Shows one player's row on the PvP settlement screen: name, score, rendered skin, a result badge
 * and the diamond change. Initialize can run again on the same item, because it reuses the skin
 * preview and first clears all three badges. OnDisable destroys the preview, so it is rebuilt on
 * the next Initialize.
 */
using UnityEngine;
using UnityEngine.UI;

public class PVPSettleAccountsItem : MonoBehaviour
{

    public Text name_text;
    public Text score_text;

    public RawImage player_rawImage;

    public GameObject win_image_obj;
    public GameObject lose_image_obj;

    public GameObject running_image_obj;

    public Text diamond_text;

    public GameObject diamond_obj;

    public GameObject playerSkinPoint;

    private GameObject playerObj;

    public void Initialize(string name, int score, int SkinID, int diamondNum, PVPResultState state)
    {
        win_image_obj.SetActive(false);
        lose_image_obj.SetActive(false);
        running_image_obj.SetActive(false);
        name_text.text = name;

        if (playerObj == null)
        {

            playerObj = GetInstanceObject.GetInstance(playerSkinPoint.gameObject, "UIPlayerCamera");
        }
        ShowPlayerInUI showPlayer = playerObj.GetComponentInChildren<ShowPlayerInUI>();
        showPlayer.Initialize(SkinID);

        player_rawImage.texture = showPlayer.GetRenderTexture();

        // A negative score marks a player still running, shown as "Running....".
        if (score < 0)
        {
            score_text.text = "Running....";
        }
        else
        {
            score_text.text = score.ToString();
        }

        diamond_obj.SetActive(true);

        // At most one badge is turned on; the running state also hides the diamond display.
        if (state == PVPResultState.win)
        {
            win_image_obj.SetActive(true);
        }
        else if (state == PVPResultState.lose)
        {
            lose_image_obj.SetActive(true);
        }
        else if (state == PVPResultState.running)
        {
            running_image_obj.SetActive(true);
            diamond_obj.SetActive(false);
        }
        // Only positive values get a sign added, so 20 shows "+20", while -20 and 0 show as "-20"
        // and "0".
        diamond_text.text = diamondNum > 0 ? "+" + diamondNum : string.Empty + diamondNum;
    }

    private void OnDisable()
    {
        Destroy(playerObj);
    }
}
