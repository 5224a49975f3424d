/*
 * Holds references for an upgrade panel along with prSprite, prNameItem and prPrice values. Only
 * the cancel button has behavior: it collapses the panel, hides it and returns to View.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelUpgrade : MonoBehaviour
{
    public Button btnCancel, btnUpgrade;

    public Transform trs_panelUpgrade;

    public Image img;
    public Text txtNameItem, txtPrice;

    [HideInInspector]
    internal Sprite prSprite;
    [HideInInspector]
    internal string prNameItem;
    [HideInInspector]
    internal int prPrice;


    void Awake()
    {
        btnCancel.onClick.AddListener(() =>
        {
            trs_panelUpgrade.localScale = Vector2.zero;
            gameObject.SetActive(false);
            MainMenuManager.Instance.SetStateGame(StateGame.View);
        });
    }


}
