/*
 * Static profile of the local user. DiamondNumber and Stamina store their values through
 * Utils.MixNumber and return them through Utils.RecoverOriginalNumber, so code must use the
 * properties rather than the fields. HighScore is written to PlayerPrefs on every set. The login
 * flag sends LoginSucess only when it is set to true.
 */
using UnityEngine;
using GALMETOR;


public static class UserData
{
    public static string nickName = string.Empty;
    public static string ID = string.Empty;
    public static string platform = string.Empty;
    public static string headIcon = string.Empty;

    static int coinNumber = 0;
    public static int CoinNumber
    {
        get { return UserData.coinNumber; }
        set
        {
            UserData.coinNumber = value;
        }
    }

    public static int characterID = 0;

    //钻石
    static int diamondNumber = Utils.MixNumber(215);
    public static int DiamondNumber
    {
        get
        {
            return Utils.RecoverOriginalNumber(diamondNumber);
        }
        set
        {

            // The field keeps the mixed form; only the getter gives back the plain number.
            diamondNumber = Utils.MixNumber(value);

            PlayerPrefs.SetInt("DiamondNumber", value);
        }
    }

    static int highScore = 0;
    public static int HighScore
    {
        get { return UserData.highScore; }
        set
        {
            UserData.highScore = value;
            // Written on every assignment, even when the value is unchanged; no other field here
            // is saved.
            PlayerPrefs.SetInt("HighScore", UserData.HighScore);
        }
    }

    static int stamina = Utils.MixNumber(215);
    public static int Stamina
    {
        get { return Utils.RecoverOriginalNumber(stamina); }
        set
        {
            stamina = Utils.MixNumber(value);
        }
    }

    public static int unLockLevel = 0;

    static bool isLoginSucess = false;
    public static bool IsLoginSucess
    {
        get { return UserData.isLoginSucess; }
        set
        {
            UserData.isLoginSucess = value;
            // Setting false updates the flag silently, and setting true again sends LoginSucess
            // again.
            if (isLoginSucess)
            {
                GlobalEvent.DispatchEvent(EventEnum.LoginSucess);
            }
        }
    }
    public static PlayerLevelData playerLevelData = new PlayerLevelData();

    public static bool IsShared = false;

    static bool testModel = false;
    public static bool TestModel
    {
        // Test mode reads true only while the user is not logged in, so logging in turns it off
        // without clearing the stored flag.
        get { return UserData.testModel && !IsLoginSucess; }
        set { UserData.testModel = value; }
    }

    static string registerData = string.Empty;
    public static string RegisterData
    {
        get { return registerData; }
        set { registerData = value; }
    }
    static bool isRegister = false;

    public static bool IsRegister
    {
        get { return isRegister; }
        set { isRegister = value; }
    }

    /// <summary>
    /// 玩家操作模式
    /// </summary>
    public static OperationModle operationModle = OperationModle.easy;
}
public enum OperationModle
{
    easy,//简单
    OneButton = easy,
    normal//一般
}
