/// <summary>
/// An item sold in the market; a negative price is paid in bac, else in vang.
/// </summary>
public class MarketItem
{
    public string name;
    public int price;
    public string id;
    public int level;
    public string info;
    public int[] gems;
    public string type;
    public string Earn;
}
