using UnityEngine;
using Xunit;

public class SettingsAndConfigTests : EngineTest
{
    [Fact]
    public void SettingReadsBackAsItsType()
    {
        Assert.Equal((object)0, Singleton<SettingConfigController>.Instance.GetData("ResourceLoadType").GetValue());
        Assert.Equal((object)"1.0.0", Singleton<SettingConfigController>.Instance.GetData("Versions").GetValue());
    }

    [Fact]
    public void TableRowFoundByFieldText()
    {
        GameValueConfig row = GALMETOR.Utils.GetItemFromFieldValue(ConfigDataManager.GetConfig<GameValueConfig>(), "value", "0");
        Assert.Equal("testModel", row.key);
    }
}
