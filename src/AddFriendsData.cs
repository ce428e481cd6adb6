/*
 * Holds the add-friend candidate list in a static field. Assigning through the property broadcasts
 * UpdateAddFriendCharacter with the new list, but changing the returned list in place sends
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class AddFriendsData
{
    static List<CharacterDataItem> getFriendsList = new List<CharacterDataItem>();

    public static List<CharacterDataItem> GetFriendsList
    {
        get { return getFriendsList; }
        set 
        {
            getFriendsList = value;
            GlobalEvent.DispatchEvent(EventEnum.UpdateAddFriendCharacter, getFriendsList);
        }
    }
}
