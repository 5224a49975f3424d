using UnityEngine;

/// <summary>
/// A tile of the grid and its position. A struct, so List.Contains compares by value.
/// </summary>
public struct InfoTileBasic
{
    public ToaDo toado;
    public Vector3 position;
}
