/// <summary>
/// Grid coordinates of a tile.
/// </summary>
[System.Serializable]
public struct ToaDo
{
    public int x;
    public int y;
}
