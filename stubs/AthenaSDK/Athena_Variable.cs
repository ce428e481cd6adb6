// Stand-in for the Athena SDK's Athena_Variable: the signed-in platform user id.
public static class Athena_Variable
{
    public static string user_id = "";
}
