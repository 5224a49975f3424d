using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Global
{
    // Player files in the save folder.
    public static string pathUserData { get { return Path.Combine(Application.persistentDataPath, "UserData.xml"); } }
    public static string pathUser { get { return Path.Combine(Application.persistentDataPath, "User.xml"); } }
    public static string pathDefault { get { return Path.Combine(Application.persistentDataPath, "Default.xml"); } }
    public static string pathStorage { get { return Path.Combine(Application.persistentDataPath, "Storage.xml"); } }

    // Each name is both the Data/Market file and MarketItem.type.
    public const string marketDragon = "Dragon";
    public const string marketHabitat = "Habitat";
    public const string marketBuilding = "Building";
    public const string marketDecor = "Decor";

    /// <summary>
    /// Silver rate per dragon level, indexed by level - 1; times earns over 360 gives a second's income.
    /// </summary>
    public static readonly float[] UnitEarnsByLevel = new float[] { 6, 7, 8, 9, 10, 12, 14, 16, 18, 20, 23, 26, 29, 32, 36, 40, 45, 50, 55, 60 };

    /// <summary>
    /// A text that DateTime.Parse reads back unchanged on any culture, without a zone.
    /// </summary>
    public static string DateTimeToString(DateTime time)
    {
        return time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }
}
