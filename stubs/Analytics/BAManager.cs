// Stand-in for BAManager, the second analytics SDK wrapper (levels, logins, payments, spending): log only.
using UnityEngine;

public static class BAManager
{
    public static void BeginLevel(int levelID)
    {
        Debug.Log("BAManager.BeginLevel " + levelID);
    }

    public static void EndLevel(int levelID, bool isPass, float seconds)
    {
        Debug.Log("BAManager.EndLevel " + levelID + " " + isPass + " " + seconds);
    }

    public static void CharacterLogin()
    {
        Debug.Log("BAManager.CharacterLogin");
    }

    public static void OnPay(string orderId, string platform, string amount, string currency, string diamonds)
    {
        Debug.Log("BAManager.OnPay " + orderId + " " + platform + " " + amount + " " + currency + " " + diamonds);
    }

    public static void UseMoney(int number)
    {
        Debug.Log("BAManager.UseMoney " + number);
    }
}
