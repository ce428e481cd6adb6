// EncryptionService: the socket text round trip, and plain text left as it is for NetworkManager.
using Xunit;

public class EncryptionServiceTests
{
    [Fact]
    public void RoundTripKeepsNonAsciiTextAndLeavesNoFramingMark()
    {
        string text = "{\"MC\":1,\"nickName\":\"Zoë & 龍\"}";
        string cipher = EncryptionService.Encrypt(text);
        Assert.DoesNotContain("&", cipher);
        Assert.Equal(text, EncryptionService.Decrypt(cipher));
    }

    [Fact]
    public void PlainBreakConnectComesBackAsItIs()
    {
        Assert.Equal("BreakConnect", EncryptionService.Decrypt("BreakConnect"));
    }
}
