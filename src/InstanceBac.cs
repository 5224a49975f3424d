/*
 * Accumulates a value up to a cap. Awake starts invoking the method named "LoadTime" every second
 * with no initial delay and loads the collect sprite. Each InitCoin call adds plusValue,
 * recomputes the fill ratio and caps the value at maxValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstanceBac : MonoBehaviour
{
    public static bool isAction=false;
    public static InfoItem info;
    internal InfoDragon[] listDragon;
    private int maxValue;
    private float percent, value, plusValue;
    private Sprite spriteComplete;
    private void Awake()
    {
        InvokeRepeating("LoadTime", 0, 1);
        spriteComplete = Resources.Load<Sprite>("MainMenu/tb_Collect_Bac");
    }

    /// <summary>
    /// Example: value 90, plusValue 20 and maxValue 100 give 110 and a percent of 1.1, so value is
    /// capped at 100. The percent keeps the uncapped ratio.
    /// </summary>
    private void InitCoin()
    {
        value += plusValue;
        percent = value / maxValue;
        if (percent >= 1)
        {
            value = maxValue;
        }
    }
}
