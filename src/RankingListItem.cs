/*
 * Is one row in a ranking list. It shows the name, score and rank, loads the head-icon picture for
 * the given icon id, and highlights the row when its id matches the local user. The playback
 * button replays the row's endless-mode run using the stored id and the displayed score; the two
 * stamina buttons only show a locked-feature hint.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GALMETOR;

public class RankingListItem : MonoBehaviour {

    public Text labelname;
    public Text score;
    public Text rank;
    public Image headIconImage;
    public Image selfbg;
    private string id;
    public void Initialize(string name, string score, string rank, string headIcon, string id = "") {
        this.labelname.text = name;
        this.score.text = score;
        this.rank.text = rank;
        List<PlayerHeadIconConfig> confs = ConfigDataManager.GetConfig<PlayerHeadIconConfig>();
        // A null or empty icon id falls back to "0" before the config is looked up by its "id"
        // field.
        if (string.IsNullOrEmpty(headIcon))
            headIcon = "0";
        PlayerHeadIconConfig conf = Utils.GetItemFromFieldValue<PlayerHeadIconConfig>(confs, "id", headIcon);
        ResourcesManager.Instance.LoadResourcesDataAsync(conf.iconPath, (ResourceAssetData data) => {
            if (data.MemoryData != null) {
                Texture2D t2d = data.MemoryData as Texture2D;
                headIconImage.sprite = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), new Vector2(0.5f, 0.5f));
            }
        });
        this.id = id;
        // Rows without selfbg stop here, but the id has already been stored, so playback still has
        // it.
        if (selfbg == null)
            return;
        // An empty id never highlights the row. Friend rows pass no id, so the default "" keeps
        // them unhighlighted.
        if (UserData.ID == id && id != string.Empty) {
            selfbg.gameObject.SetActive(true);
        }
        else {
            selfbg.gameObject.SetActive(false);
        }
    }

    #region UI event
    public void Button_playback() {
        AudioManager.Instance.PlaySFX("button");
        // The score is parsed back from the label text, so that text must stay a plain integer.
        PlaybackController.Instance.Initialize(id, GameModel.endlessModel, int.Parse(score.text));
    }

    public void Button_giftTiLi() {
        AudioManager.Instance.PlaySFX("button");
        GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "functionLock");
    }

    public void Button_receiveTiLi() {
        AudioManager.Instance.PlaySFX("button");
        GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "functionLock");
    }

    #endregion
}
