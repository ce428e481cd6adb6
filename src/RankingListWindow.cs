/*
 * Shows a global or friends ranking list fetched from the server. Initialize requests the chosen
 * list and shows the loading indicator only while no rows exist. OnShowWindowEnd subscribes to the
 * two list-update events and hides the main menu's logo and info; OnHideWindow unsubscribes. Each
 * update event replaces all rows with new RankingListItem instances built from the received list.
 */
using UnityEngine;
using System.Collections.Generic;
using GALMETOR;
public class RankingListWindow : UIWindowBase {
    public Transform content;
    public GameObject item;
    public GameObject loading;
    List<CharacterDataItem> rankList;
    List<GameObject> uiItem = new List<GameObject>();



    public void Initialize(bool isGlobalRank) {
        // When offline, only a hint is shown; the request is still made.
        if (NetworkManager.Instance.networkState != NetworkState.Connected) {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "plaeaseConnectToServer");
        }
        var netControllerEndless = NetworkManager.Instance.GetMessageController<RankingListMessageControl>();
        if (isGlobalRank) {
            netControllerEndless.GetGlobalRankingList();
        }
        else {
            netControllerEndless.GetFriendRankingList();
        }

        // Rows from an earlier opening remain on screen, so no loading indicator is shown while
        // they refresh.
        if (uiItem.Count == 0) {
            loading.SetActive(true);
        }
        else {
            loading.SetActive(false);
        }
        ShowInTop();

    }

    protected override void OnShowWindowEnd() {
        // Listeners are added here and removed in OnHideWindow, so they stay registered only while
        // the window is shown.
        GlobalEvent.AddEvent(EventEnum.UpdateRankListGlobal, UpdateRankListGlobal);
        GlobalEvent.AddEvent(EventEnum.UpdateRankListMyFriends, UpdateRankListFriends);
        MainMenuWindow mainMenuWin = UIManager.Instance.GetUIWindowInCache<MainMenuWindow>();
        mainMenuWin.SetLogoAndInfosIsActive(false);
        mainMenuWin.isShowRankingListWin = true;
    }

    void UpdateRankListGlobal(params object[] lists) {
        // A payload that is not a list ends the handler silently, keeping the old rows.
        rankList = lists[0] as List<CharacterDataItem>;
        if (rankList == null) return;


        ClearItems();
        loading.SetActive(false);
        for (int i = 0; i < rankList.Count; i++) {
            var _item = GameObject.Instantiate(item);
            _item.SetActive(true);
            RankingListItem li = _item.GetComponent<RankingListItem>();
            // Global rows pass the player ID, which enables the self-highlight and gives playback
            // an id. Friend rows below pass none.
            li.Initialize(rankList[i].nickName, rankList[i].score + "", rankList[i].rank + "", rankList[i].headIcon, rankList[i].ID);
            _item.transform.SetParent(content);
            uiItem.Add(_item);
        }
    }
    void UpdateRankListFriends(params object[] lists) {
        rankList = lists[0] as List<CharacterDataItem>;
        if (rankList == null) return;

        ClearItems();
        loading.SetActive(false);
        for (int i = 0; i < rankList.Count; i++) {
            var _item = GameObject.Instantiate(item);
            _item.SetActive(true);
            RankingListItem li = _item.GetComponent<RankingListItem>();
            li.Initialize(rankList[i].nickName, rankList[i].score + "", rankList[i].rank + "", rankList[i].headIcon);
            _item.transform.SetParent(content);
            uiItem.Add(_item);
        }
    }

    /// <summary>
    /// Every row object is destroyed before the list is emptied, so the rebuild starts from
    /// nothing.
    /// </summary>
    void ClearItems() {
        for (int i = 0; i < uiItem.Count; i++) {
            Destroy(uiItem[i]);
        }
        uiItem.Clear();
    }

    protected override void OnHideWindow() {
        GlobalEvent.RemoveEvent(EventEnum.UpdateRankListGlobal, UpdateRankListGlobal);
        GlobalEvent.RemoveEvent(EventEnum.UpdateRankListMyFriends, UpdateRankListFriends);
    }
}
