/*
 * Requests a ranking list and stores the parsed result in RankData. mesType remembers whether the
 * pending request was global or friends, which decides both the reply key and where the result
 * goes. For the global list the entries are sorted, and the player's own entry from selfRank is
 * forced in when it is not already listed.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankingListMessageControl : NetWorkSendReceiveBase
{
    /// <summary>
    /// Set before each send, because the reply handler relies on it to choose which key to read and
    /// where to store the list.
    /// </summary>
    private string mesType = string.Empty;

    /// <summary>
    /// 发送请求全球排行榜信息
    /// </summary>
    public void GetGlobalRankingList()
    {
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 10);
        mesType = "GlobalRank";
        SendMessage(message,false);
    }

    public void GetFriendRankingList()
    {
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 10);
        mesType = "FriendRank"; 
        SendMessage(message, false);
    }
    protected override void ReceviceMessage(Dictionary<string, object> mes)
    {
        List<CharacterDataItem> CharacterList = null;
        List<object> result = null;
        if (mesType == "GlobalRank")
        {
            result = mes["GlobalRank"] as List<object>;  
        }
        else if (mesType == "FriendRank")
        {
            result = mes["FriendRank"] as List<object>;
            
        }
        CharacterList = tempChangeList(result);
        if (mesType == "GlobalRank")
        {
            CharacterList.Sort();
            CharacterDataItem temp = tempChangeItem(mes["selfRank"] as Dictionary<string, object>);
            for (int i = 0; i < CharacterList.Count; i++)
            {
                //如果自己已经在排行榜里面了就直接赋值
                if (CharacterList[i].ID == temp.ID)
                {
                    RankData.RankListGlobal = CharacterList;
                    return;
                }

            }
            // The list length is kept by overwriting the tail. For example, with 50 entries and
            // the player not among them, index 49 becomes the player's own entry.
            if (CharacterList.Count > 0)
            {
                CharacterList[CharacterList.Count - 1] = temp;
            }
            else if (temp != null)
            {
                CharacterList.Add(temp);
            }
            RankData.RankListGlobal = CharacterList;
        }
        else
        {
            RankData.RankListMyFriends = CharacterList;
        }
    }

    private List<CharacterDataItem> tempChangeList(List<object> rankDatas)
    {
        List<CharacterDataItem> CharacterList = new List<CharacterDataItem>();
        // Each entry must be a JSON object, because the explicit cast throws otherwise.
        if (rankDatas.Count > 0)
        {
            for (int i = 0; i < rankDatas.Count; i++)
            {
                Dictionary<string, object> temp =
                    (Dictionary<string, object>)rankDatas[i];
                CharacterList.Add(tempChangeItem(temp));
            }
        }
        return CharacterList;
    }
    /// <summary>
    /// 转换
    /// </summary>
    /// <param name="temp"></param>
    /// <returns></returns>
    private CharacterDataItem tempChangeItem(Dictionary<string, object> temp)
    {
        CharacterDataItem item = new CharacterDataItem();
        // A missing or malformed field is logged, and the item is returned with the fields read up
        // to that point, so one bad entry does not stop the whole list.
        try
        {
            item.ID = temp["ID"].ToString();
            item.nickName = temp["nickName"].ToString();
            item.score = int.Parse(temp["highScore"].ToString());
            item.rank = int.Parse(temp["rank"].ToString());
            item.headIcon = temp["headIcon"].ToString();
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
        return item;
    }
}
