/*
 * Bridges to Android Java code. Init loads a Java class, runs its static Init and keeps its static
 * instance, which CheckPermission uses, so CheckPermission needs Init first. GetAndroidAPILevel
 * reads Build.VERSION.SDK_INT directly and needs no Init.
 */
using UnityEngine;

public class Unity4AndroidPermission
{
    private static AndroidJavaObject ssdk { get; set; }
    public static void Init()
    {
        AndroidJavaClass playerClass = new AndroidJavaClass("slime.bridenix.com.adxmisdk.ADxmi");
        playerClass.CallStatic("Init");
        ssdk = playerClass.GetStatic<AndroidJavaObject>("instance");
    }

    public static int CheckPermission(string permission)
    {
        return ssdk.Call<int>("", permission);
    }

    public static int GetAndroidAPILevel()
    {
        // The $ is the JNI separator for the nested VERSION class.
        AndroidJavaClass jc = new AndroidJavaClass("android.os.Build$VERSION");
        int buildLevel = jc.GetStatic<int>("SDK_INT");
        return buildLevel;
    }
}
