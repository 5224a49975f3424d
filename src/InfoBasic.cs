/// <summary>
/// An occupied footprint: its centre tile and its size. A struct, so List.Remove finds an equal one.
/// </summary>
public struct InfoBasic
{
    public ToaDo toado;
    public int size;
}
