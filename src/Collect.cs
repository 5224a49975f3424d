/*
 * Shows a coin amount as a truncated int. On enable it reads the selected map cell's
 * CellCtrl.coin. Load sets coin to the base plus the increment, so 10.7 and 0.5 show 11.
 */
using UnityEngine;
using UnityEngine.UI;

public class Collect : MonoBehaviour
{
    public Text txtCoin;
    public float coin, deltaCoin;

    void OnEnable()
    {
        txtCoin.text = ((int)MainMenuManager.go_selected.GetComponent<CellCtrl>().coin).ToString();
    }

    internal void Load(float prCoin, float prDeltaCoin)
    {
        coin = prCoin;
        deltaCoin = prDeltaCoin;
        coin += deltaCoin;
        txtCoin.text = ((int)coin).ToString();
    }

}
