// Stand-in for the ShareSDK Unity plugin (cn.sharesdk.unity3d): authorization, sharing and friend lists on
// social platforms. No platform app is on the device: authorizing and sharing succeed, the authorized user's
// info is empty. The platform account's friends are read from friends.json in the device's data folder, a JSON
// list of users ({"id", "name", "profile_image_url"}); none when it is missing. Results come back a frame later,
// as the native calls do.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { Unknown = 0, Facebook = 10, Twitter = 11, WeChat = 22, QQ = 24 }

    public enum ResponseState { Begin = 0, Success = 1, Fail = 2, Cancel = 3 }

    public enum ContentType { Auto = 0, Text = 1, Image = 2 }

    public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

    public class ShareSDK : MonoBehaviour
    {
        public EventHandler authHandler, shareHandler, showUserHandler, getFriendsHandler, followFriendHandler;
        int reqID;

        public int Authorize(PlatformType platform)
        {
            return Reply(() => authHandler, platform, new Hashtable());
        }

        public void CancelAuthorize(PlatformType platform)
        {
        }

        public Hashtable GetAuthInfo(PlatformType platform)
        {
            return new Hashtable();
        }

        public int ShowShareContentEditor(PlatformType platform, ShareContent content)
        {
            return Reply(() => shareHandler, platform, new Hashtable());
        }

        public int GetFriendList(PlatformType platform, int count, int page)
        {
            string file = System.IO.Path.Combine(Application.persistentDataPath, "friends.json");
            List<object> users = new List<object>();
            if (System.IO.File.Exists(file))
                foreach (Dictionary<string, string> user in System.Text.Json.JsonSerializer.Deserialize<List<Dictionary<string, string>>>(System.IO.File.ReadAllText(file)))
                    users.Add(new Hashtable(user));
            return Reply(() => getFriendsHandler, platform, new Hashtable { { "users", users.Skip(page * count).Take(count).ToList() } });
        }

        int Reply(System.Func<EventHandler> handler, PlatformType platform, Hashtable data)
        {
            int id = ++reqID;
            StartCoroutine(Answer(handler, id, platform, data));
            return id;
        }

        IEnumerator Answer(System.Func<EventHandler> handler, int id, PlatformType platform, Hashtable data)
        {
            yield return null;
            EventHandler h = handler();
            if (h != null) h(id, ResponseState.Success, platform, data);
        }
    }

    public class ShareContent
    {
        public Hashtable content = new Hashtable();

        public void SetText(string text) { content["text"] = text; }
        public void SetImagePath(string path) { content["imagePath"] = path; }
        public void SetImageUrl(string url) { content["imageUrl"] = url; }
        public void SetTitle(string title) { content["title"] = title; }
        public void SetTitleUrl(string url) { content["titleUrl"] = url; }
        public void SetShareType(ContentType type) { content["type"] = (int)type; }
    }

    public class MiniJSON
    {
        public static string jsonEncode(object json)
        {
            return System.Text.Json.JsonSerializer.Serialize(json);
        }
    }
}
