/// <summary>
/// State of a map item (CellCtrl.state).
/// </summary>
public enum StateItem { None, Select, Move }
