/// <summary>
/// Data row for one stamina pack: amount, icon and price.
/// </summary>
public class StaminaStoreConfig : ConfigDataBase
{
    public int id;
    public int goodsNumber;
    public string iconPath;
    public int costNum;
}
