/*
 * Shows the player's friends as a list of rows. When the window finishes showing and the network
 * is connected, it asks the share controller for a page of friends. From Initialize until the
 * window hides, it listens for UpdateAddFriendCharacter. Each such event replaces all rows with
 * clones of the item template, one per CharacterDataItem.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class AddFriendWindow : UIWindowBase
{
    public Transform content;
    public GameObject item;

    List<CharacterDataItem> dataList;

    List<GameObject> uiItem = new List<GameObject>();

    public override void Initialize()
    {
        GlobalEvent.AddEvent(EventEnum.UpdateAddFriendCharacter, UpdateAddFriendCharacter);
    }
    protected override void OnHideWindow()
    {
        GlobalEvent.RemoveEvent(EventEnum.UpdateAddFriendCharacter, UpdateAddFriendCharacter);
    }
    protected override void OnShowWindowEnd()
    {
        if (GALMETOR.NetworkManager.Instance.networkState == NetworkState.Connected)
        {
            // The request is for 15 friends from page 0. No request is made, and no answer comes,
            // while no platform is authorized, because GetFriendList then returns -1.
            ShareSDKController.Instance.GetFriendList(15, 0);
        }
    }
    private void UpdateAddFriendCharacter(params object[] lists)
    {

        // The first event argument must be a List<CharacterDataItem>. A null or any other type
        // leaves the current rows untouched.
        dataList = lists[0] as List<CharacterDataItem>;

        if (dataList == null)
        {
            return;
        }

        // Old rows are destroyed first, so repeated events replace the list instead of stacking
        // duplicates.
        ClearItems();
        for (int i = 0; i < dataList.Count; i++)
        {
            GameObject temp = GameObject.Instantiate(item);
            temp.SetActive(true);
            AddFriendCharacterItem info = temp.GetComponent<AddFriendCharacterItem>();
            info.Initialize(dataList[i].nickName, dataList[i].headIcon);
            // Clones are parented only after Initialize, and rows are added in data order.
            temp.transform.SetParent(content);
            uiItem.Add(temp);
        }
    }
    private void ClearItems()
    {
        for (int i = 0; i < uiItem.Count; i++)
        {
            GameObject.Destroy(uiItem[i]);
        }
        uiItem.Clear();
    }

    public void Button_share()
    {
        AudioManager.Instance.PlaySFX("button");
    }
}
