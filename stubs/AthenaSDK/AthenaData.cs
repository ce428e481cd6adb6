// Stand-in for the Athena SDK's AthenaData: the platform's values. No platform is present, so the operator id is empty.
public static class AthenaData
{
    public static string KEY_OPID = "";
    public static string ROLE_regtime = "";
}
