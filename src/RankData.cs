/*
 * Holds the global and the friends ranking lists. Each setter replaces its list and broadcasts it.
 * The friends list is sorted by rank before it is broadcast, while the global list keeps the order
 * it was received in.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankData
{
    static List<CharacterDataItem> rankListGlobal = new List<CharacterDataItem>();
    public static List<CharacterDataItem> RankListGlobal
    {
        get { return rankListGlobal; }
        set
        {
            rankListGlobal = value;
            GlobalEvent.DispatchEvent(EventEnum.UpdateRankListGlobal, rankListGlobal);
        }
    }

    static List<CharacterDataItem> rankListMyFriends = new List<CharacterDataItem>();
    public static List<CharacterDataItem> RankListMyFriends
    {
        get { return rankListMyFriends; }
        set
        {
            rankListMyFriends = value;
            // Sorts in place, so the caller's own list object is reordered too, because the field
            // now refers to that same list.
            rankListMyFriends.Sort(); //根据排名排接收到的列表
            GlobalEvent.DispatchEvent(EventEnum.UpdateRankListMyFriends, rankListMyFriends);
        }
    }
}
public class CharacterDataItem : System.IComparable<CharacterDataItem>
{
    public string ID;
    public string nickName;
    public int score;
    public int rank;
    public string headIcon;

    /// <summary>
    /// Orders by rank, ascending; for example, ranks 3, 1, 2 sort to 1, 2, 3. Score is ignored, and
    /// a null other throws.
    /// </summary>
    public int CompareTo(CharacterDataItem other)
    {
        return rank.CompareTo(other.rank);//按玩家排名 升序
    }
}
