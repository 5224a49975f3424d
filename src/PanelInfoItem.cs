/*
 * Shows details of the selected cell's item. On enable, if the sibling PanelManager is in the
 * InfoItem state and a cell is selected, it fills the name, sprite and description from that
 * cell's InfoItem; the exit button collapses the panel, returns to View and hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelInfoItem : MonoBehaviour
{

    public Text txtName, txtInfo;
    public Button btnExit;
    public Image img;

    public Transform trs_PanelInfoItem;

    void Awake()
    {
        btnExit.onClick.AddListener(() =>
        {
            trs_PanelInfoItem.localScale = Vector2.zero;
            MainMenuManager.Instance.SetStateGame(StateGame.View);
            gameObject.SetActive(false);
        });
    }



    void OnEnable()
    {
        if (GetComponent<PanelManager>().statePanel == Panel.InfoItem)
            if (MainMenuManager.go_selected)
            {
                InfoItem info = MainMenuManager.go_selected.GetComponent<CellCtrl>().infoItem;

                txtName.text = info.name;
                // The sprite path is built from the item's type and id, so a missing asset leaves
                // the sprite null.
                img.sprite = Resources.Load<Sprite>("Images/" + info.type + "/" + info.id);
                txtInfo.text = DataManager.GetInfoItem(info);
            }
    }
}
