/*
 * UserData's number properties are stored in PlayerPrefs under keys named after the properties.
 */
using UnityEngine;
using Xunit;

public class UserDataTests : EngineTest
{
    [Fact]
    public void NumbersPersistThroughPlayerPrefs()
    {
        UserData.DiamondNumber = 1234;
        UserData.HighScore = 560;
        EngineHost.SetPersistentDataPath(Application.persistentDataPath);
        Assert.Equal(1234, PlayerPrefs.GetInt("DiamondNumber"));
        Assert.Equal(560, PlayerPrefs.GetInt("HighScore"));
    }
}
