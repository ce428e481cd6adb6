/*
 * Encrypts the socket text with DESservice (uppercase hex, so no '&' framing mark can appear in it).
 * Text that is not a cipher, such as NetWorkTool's plain "BreakConnect", comes back from Decrypt as
 * it was, so that NetworkManager can still recognise it.
 */
public class EncryptionService
{
    const string key = "GALMETOR";

    public static string Encrypt(string str)
    {
        return DESservice.Encode(str, key);
    }

    public static string Decrypt(string str)
    {
        string text = DESservice.Decode(str, key);
        return text == string.Empty ? str : text;
    }
}
