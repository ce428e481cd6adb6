using GALMETOR;
using UnityEngine;
using Xunit;

public class UserDataTests : EngineTest
{
    [Fact]
    public void MixedNumbersRoundTripAndPersistThroughPlayerPrefs()
    {
        Assert.NotEqual(1234, Utils.MixNumber(1234));
        Assert.Equal(1234, Utils.RecoverOriginalNumber(Utils.MixNumber(1234)));
        UserData.DiamondNumber = 1234;
        UserData.Stamina = 17;
        UserData.HighScore = 560;
        Assert.Equal(1234, UserData.DiamondNumber);
        Assert.Equal(17, UserData.Stamina);
        EngineHost.SetPersistentDataPath(Application.persistentDataPath);
        Assert.Equal(1234, PlayerPrefs.GetInt("DiamondNumber"));
        Assert.Equal(560, PlayerPrefs.GetInt("HighScore"));
    }
}
