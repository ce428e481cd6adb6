// Stand-in for the Athena SDK's StringUtil: decodes Base64 text (the SDK's login ticket) to UTF-8.
using System;
using System.Text;

public static class StringUtil
{
    public static string Base64ToCommonString(string base64) { return Encoding.UTF8.GetString(Convert.FromBase64String(base64)); }
}
