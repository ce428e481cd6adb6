/*
 * Fills the panel shown before a PvP game with both players' head icons, names and rendered skins,
 * and schedules the match start. Initialize first sets a 2.5 second one-shot timer. Its fade
 * destroys both preview instances, sets PVP mode, replaces all windows with the touch controls,
 * starts the game and logs "pvp_started". The rest reads the opponent from the first entry of
 * matchMes["matchData"] and loads the icons asynchronously.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GALMETOR;


public class PVPMatch_PK_Ready : MonoBehaviour
{

    public Image my_headIcon_image;
    public Text my_Name_text;

    public Image other_headIcon_image;
    public Text other_Name_text;


    public RawImage show_myPlayer_image;
    public RawImage show_otherPlayer_Image;

    public Transform myPlayer_Point;
    public Transform otherPlayer_point;

    private GameObject myPlayer;
    private GameObject otherPlayer;

    public void Initialize(Dictionary<string, object> matchMes) {
        //传入PK玩家的信息, 显示头像等数据
        TimerCallBackUtility.SetCallOnceTimer(2.5f, () =>
        {
            //开始游戏
            CameraFade.Instance.FadeInToOut(1.0f, 0.5f, 1.0f, () =>
            {
                Destroy(myPlayer);
                Destroy(otherPlayer);
                GameLogicManager.instance.currentGameModel = GameModel.PVPModel;
                UIManager.Instance.HideAllWindow();
                UIManager.Instance.OpenWindow<TouchControllUIWindow>();
                GameLogicManager.instance.GameStart();
                SDKManager.Instance.LogEvent("pvp_started", string.Empty);
            });
            
        });
        // matchData must be a list whose first entry is a dictionary holding headIcon, nickName
        // and SkinID.
        List<object> list = matchMes["matchData"] as List<object>;

        Dictionary<string, object> mes = list[0] as Dictionary<string, object>;

        //自己的头像
        var headIconConfigs = ConfigDataManager.GetConfig<PlayerHeadIconConfig>();
        // -1 means no head icon is saved, and the player's own icon is then left as it is.
        int headIcon_index = PlayerPrefs.GetInt("HeadIconUse", -1);
        
        if (headIcon_index != -1)
        {

            PlayerHeadIconConfig my_headIcon_config = Utils.GetItemFromFieldValue<PlayerHeadIconConfig>(headIconConfigs, "id", headIcon_index.ToString());
            ResourcesManager.Instance.LoadResourcesDataAsync(my_headIcon_config.iconPath, (ResourceAssetData data) =>
            {
                // The loaded texture is wrapped whole in a sprite with a centered pivot; a null
                // result leaves the image unchanged.
                if (data.MemoryData != null)
                {
                    Texture2D t = (Texture2D)data.MemoryData;
                    my_headIcon_image.sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
                }
            });
        }

        my_Name_text.text = UserData.nickName;

        PlayerHeadIconConfig other_headIcon_config = Utils.GetItemFromFieldValue<PlayerHeadIconConfig>(headIconConfigs, "id", mes["headIcon"].ToString());


        ResourcesManager.Instance.LoadResourcesDataAsync(other_headIcon_config.iconPath, (ResourceAssetData data) =>
        {
            if (data.MemoryData != null)
            {
                Texture2D t = (Texture2D)data.MemoryData;
                other_headIcon_image.sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
            }
        });

        other_Name_text.text = mes["nickName"].ToString();

        //显示角色

        int other_skinID = int.Parse(mes["SkinID"].ToString());

        // The preview is created only when absent; the start callback destroys it, so a later
        // Initialize builds a new one.
        if (otherPlayer == null) {
            otherPlayer = GetInstanceObject.GetInstance(otherPlayer_point.gameObject, "UIPlayerCamera");
        }

        ShowPlayerInUI showPlayer = otherPlayer.GetComponentInChildren<ShowPlayerInUI>();
        showPlayer.Initialize(other_skinID);
        show_otherPlayer_Image.texture = showPlayer.GetRenderTexture();


        if (myPlayer == null)
        {
            myPlayer = GetInstanceObject.GetInstance(myPlayer_Point.gameObject, "UIPlayerCamera");
        }
        showPlayer = myPlayer.GetComponentInChildren<ShowPlayerInUI>();
        // The player's own preview uses the saved player ID as its skin, while the opponent's uses
        // the SkinID from the message.
        showPlayer.Initialize(MultiplayerObjectManager.GetSavePlayerID());

        show_myPlayer_image.texture = showPlayer.GetRenderTexture();
    }

}
