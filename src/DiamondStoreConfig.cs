/// <summary>
/// Data row for one diamond pack: amount, price, currency, icon and name.
/// </summary>
public class DiamondStoreConfig : ConfigDataBase
{
    public string id;
    public int goodsNumber;
    public string iconPath;
    public float costNum;
    public string currency;
    public string goodsName;
}
