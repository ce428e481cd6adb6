/*
 * Shows a popup that lists award icons, building one HallowmasNoticeItem per
 * ShowHallowmasAwardConfig entry in Awake and animating itself open and closed through
 * AniUIOpen01. Awake starts it hidden; HallowmasWindow calls Open once it has been shown and calls
 * Close from its exit handling. Each entry's playerPartType string selects which config table
 * supplies the item's icon.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GALMETOR;

public class HallowmasNoticeDialog : MonoBehaviour
{
	public GameObject itemObj;
	public Transform itemParent;
	public Text s_Title;
	/// <summary>
	/// Set on the first Open and never cleared, so any later Open call does nothing.
	/// </summary>
	bool b_seed;
	//动画
	public AniUIOpen01 aniUI;
	public GameObject go_black, go_lightBG, go_Mask, go_closeButton;
	float n_toColor = 1;
	/// <summary>
	/// Start and end values handed to AniUIOpen01.Initialize; the size values are Vector2 stored in
	/// Vector3 fields, so their z is 0.
	/// </summary>
	Vector3 v3_bgFrom = new Vector3 (1300, 15, 0),
	        v3_bgTo = new Vector3 (0, 15, 0);
	Vector3 v2_sizeFrom = new Vector2 (100, -635),
	        v2_sizeTo = new Vector2 (100, -429);

    List<PlayerHeadIconConfig> headconfs = new List<PlayerHeadIconConfig>();
    List<PlayerSkinInfoConfig> skinConfs = new List<PlayerSkinInfoConfig>();
    List<PlayerTrailInfoConfig> trailConfs = new List<PlayerTrailInfoConfig>();

    void Awake()
	{
		gameObject.SetActive (false);
		go_closeButton.SetActive (false);

		s_Title.text = UILangLocalManager.GetText ("hallowmasDialogTitle");

		List<ShowHallowmasAwardConfig> confs = ConfigDataManager.GetConfig<ShowHallowmasAwardConfig> ();
		for(int i=0; i < confs.Count ; i++){
			GameObject item = GameObject.Instantiate (itemObj);
			item.transform.SetParent (itemParent);
            item.SetActive(true);
			HallowmasNoticeItem cItem = item.GetComponent<HallowmasNoticeItem> ();
            // Enum.Parse throws if the string names no PlayerPartType member. Part types other
            // than the three below leave the item without an icon.
            PlayerPartType p_Type = (PlayerPartType)Enum.Parse(typeof(PlayerPartType), confs[i].playerPartType);
            if (p_Type == PlayerPartType.HeadIcon)
            {
                List<PlayerHeadIconConfig> allConfs = ConfigDataManager.GetConfig<PlayerHeadIconConfig>();
                // The award id is converted to a string and matched against each config's "id"
                // field.
                PlayerHeadIconConfig cConf = Utils.GetItemFromFieldValue<PlayerHeadIconConfig>(allConfs, "id", confs[i].id.ToString());
                cItem.Init(cConf);
            }
            else if (p_Type == PlayerPartType.RoleSkin)
            {
                List<PlayerSkinInfoConfig> allConfs = ConfigDataManager.GetConfig<PlayerSkinInfoConfig>();
                PlayerSkinInfoConfig cConf = Utils.GetItemFromFieldValue<PlayerSkinInfoConfig>(allConfs, "id", confs[i].id.ToString());
                cItem.Init(cConf);
            } else if (p_Type == PlayerPartType.TrailEffect)
            {
                List<PlayerTrailInfoConfig> allConfs = ConfigDataManager.GetConfig<PlayerTrailInfoConfig>();
                PlayerTrailInfoConfig cConf = Utils.GetItemFromFieldValue<PlayerTrailInfoConfig>(allConfs, "id", confs[i].id.ToString());
                cItem.Init(cConf);
            }
        }
	}
	
	public void Open(){
		if (!b_seed) {
			gameObject.SetActive (true);
			b_seed = true;

			// A new AniUIOpen01 replaces any instance assigned in the inspector, and Close depends
			// on this one.
			aniUI = new AniUIOpen01 ();
			aniUI.Initialize (go_black, n_toColor, go_lightBG, v3_bgFrom, v3_bgTo, v2_sizeFrom, v2_sizeTo, go_Mask, go_closeButton);
			// The close button is enabled only after the open animation finishes.
			aniUI.OpenAni (delegate (object[] o) {
				go_closeButton.SetActive (true);
			});
		}
	}
	
	public void Close(){
		// The close button is hidden first so it cannot be pressed while the close animation runs.
		go_closeButton.SetActive (false);
		
		aniUI.CloseAni (delegate (object[] o) {
			
			gameObject.SetActive (false);
		});
	}
}
