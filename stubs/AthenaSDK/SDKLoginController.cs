// Stand-in for SDKLoginController, the bridge from the Athena login SDK to the game: it takes the
// user the SDK reports into UserData.
using System.Collections.Generic;

public static partial class SDKLoginController
{
    public static void LoginInfoCallBack(Dictionary<string, object> user)
    {
        UserData.platform = user["platform"].ToString();
        UserData.ID = user["ID"].ToString();
        UserData.nickName = user["nickName"].ToString();
    }
}
