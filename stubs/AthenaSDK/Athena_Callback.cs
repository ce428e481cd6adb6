// Stand-in for Athena_Callback, the game's glue that reports to the Athena SDK and shows its init-failed
// dialog. No platform is present: the reports and the dialog only go to the log.
using UnityEngine;

public static class Athena_Callback
{
    public static void OpenInitFailedDialog()
    {
        Debug.LogWarning("Athena_Callback.OpenInitFailedDialog: the Athena SDK is not initialised (no platform)");
    }

    public static void CreateRole()
    {
        Debug.Log("Athena_Callback.CreateRole");
    }

    public static void EnterMainMenu()
    {
        Debug.Log("Athena_Callback.EnterMainMenu");
    }
}
