/*
 * Hashes a string with MD5 and returns the 16-byte digest as 32 uppercase hex characters; the
 * input bytes use the platform default encoding.
 */
using System;
using System.Text;
using System.Security.Cryptography;


class MD5Class
{
    public static string stringToMD5(string s)
    {
        MD5CryptoServiceProvider MD5 = new MD5CryptoServiceProvider();
        byte[] inputBytes = System.Text.Encoding.Default.GetBytes(s);
        byte[] md5Data = MD5.ComputeHash(inputBytes);
        string md5Str = System.Text.Encoding.Unicode.GetString(md5Data);
        md5Str = BitConverter.ToString(md5Data).Replace("-", "").ToUpper();
        return md5Str;
    }

}
