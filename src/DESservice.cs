//网络请求加密解密

using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;
using System.IO;

/// <summary>
/// Static helpers that turn a string into uppercase hex DES ciphertext and back; Encode and Decode
/// round-trip only when they are given the same key.
/// </summary>
public class DESservice {

    /// <summary>
    /// 加密函数
    /// </summary>
    /// <param name="str">被加密的明文</param>
    /// <param name="key">密钥（8位）</param>
    /// <returns></returns>
    public static string Encode(string str, string key)
    {
        try
        {
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            // Only the first 8 characters of key are used, and the same bytes serve as both key
            // and IV; they must encode to exactly 8 UTF-8 bytes, so a shorter key or non-ASCII
            // characters throw and land in the catch.
            DES.Key = Encoding.UTF8.GetBytes(key.Substring(0, 8));
            DES.IV = Encoding.UTF8.GetBytes(key.Substring(0, 8));
            byte[] inputByteArray = Encoding.UTF8.GetBytes(str);
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, DES.CreateEncryptor(), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock writes the padded last block, so output is whole 8-byte blocks:
            // "abc" (3 bytes) becomes 8 bytes, which is 16 hex characters.
            cStream.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            foreach (byte b in mStream.ToArray())
            {
                // Each byte becomes two uppercase hex digits, e.g. 10 becomes "0A".
                ret.AppendFormat("{0:X2}", b);
            }
            mStream.Close();
            return ret.ToString();
        }
        catch (Exception)
        {

            return "xxxx";
        }

    }

    /// <summary>
    /// 解密
    /// </summary>
    /// <param name="str"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string Decode(string str, string key)
    {
        try
        {
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            DES.Key = Encoding.UTF8.GetBytes(key.Substring(0, 8));
            DES.IV = Encoding.UTF8.GetBytes(key.Substring(0, 8));
            // Two hex characters make one byte, so "0AFF" gives {10, 255}; an odd last character
            // is ignored, and a non-hex pair throws.
            byte[] inputByteArray = new byte[str.Length / 2];
            for (int x = 0; x < str.Length / 2; x++)
            {
                int i = (Convert.ToInt32(str.Substring(x * 2, 2), 16));
                inputByteArray[x] = (byte)i;
            }
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, DES.CreateDecryptor(), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            // Checks and removes the padding; a wrong key or damaged input throws here.
            cStream.FlushFinalBlock();
            mStream.Close();
            return Encoding.UTF8.GetString(mStream.ToArray());
        }
        catch (Exception)
        {
            // Every failure returns an empty string, the same result as decrypting empty text.
            return string.Empty;
        }
    }
}
