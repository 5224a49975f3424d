/// <summary>
/// One kind of decor kept in storage and how many of it.
/// </summary>
public class InfoStorage
{
    public string id;
    public string name;
    public int count;
}
