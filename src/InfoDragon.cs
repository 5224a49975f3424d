/// <summary>
/// A dragon living in a habitat; type holds its gems, one digit each.
/// </summary>
public class InfoDragon
{
    public string id2;
    public string idDragon;
    public string name;
    public int level;
    public int earns;
    public float percent;
    public char[] type;
}
