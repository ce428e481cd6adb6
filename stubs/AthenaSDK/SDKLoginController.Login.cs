// Stand-in for SDKLoginController's sign-in through the Athena SDK. No platform account is on the device, so
// Login goes on as the SDK's guest path does: the game's own login with its saved or tourist id.
public static partial class SDKLoginController
{
    public static bool isSDKLogin;

    public static void Login()
    {
        isSDKLogin = true;
        LoginController.AutoLogin();
    }
}
