// Stand-in for GoodsInfo of the payment plugin: one store product as the store reports it.
public class GoodsInfo
{
    public string productId;
    public string price;
    public string price_currency_code;
}
