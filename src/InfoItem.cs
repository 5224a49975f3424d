/// <summary>
/// An item placed on the map: its catalog values and its state in the save.
/// </summary>
public class InfoItem
{
    public string id;
    public string name;
    public int size;
    public ToaDo toado;
    public bool isDone;
    public string complete;
    public int totalTime;
    public bool isActivate;
    public string timeStart;
    public string type;
}
