// Stand-in for the ad service (ShowAdmodFull): no ad service runs here, so no ad is shown.
using UnityEngine;

public static class cls_public
{
    /// <summary>
    /// Stand-in for the full-screen ad: no ad service runs here, so nothing is shown.
    /// </summary>
    public static void ShowAdmodFull()
    {
    }

    public static void ExitGame()
    {
        Application.Quit();
    }
}
