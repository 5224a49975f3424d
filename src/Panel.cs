/// <summary>
/// The panel bodies under go_Panel; PanelManager.statePanel names the one shown.
/// </summary>
public enum Panel { Plant, Info, Upgrade, Ready, InfoItem }
