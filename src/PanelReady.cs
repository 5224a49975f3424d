/*
 * Handles a finished egg on the selected cell. On enable in the Ready state, it enables the
 * habitat button only when DataManager.ActivateHabitat allows it, loads the dragon's MarketItem,
 * icon and gem sprites, and switches to SelectGUI. Selling pays a tenth of the absolute price, and
 * placing in a habitat assigns the dragon to the first candidate cell. Both paths destroy the egg,
 * remove the Action element and send Exit to this object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PanelReady : MonoBehaviour
{
    public Button btnSell, btnHabitat;
    public Text txtMsg;
    public Image img;

    public Transform trsGems;

    private int price;

    MarketItem info;

    public GameObject go_egg;

    string idRong = string.Empty;

    void Awake()
    {
        btnSell.onClick.AddListener(() =>
        {
            // info is set in OnEnable, so selling relies on the panel having been enabled in the
            // Ready state first.
            price = info.price;
            // A price of -200 or 200 both pay (int)(200 * 0.1f) = 20.
            price = (price < 0 ? -price : price);

            HeaderManager.Instance.ChangeBac((int)(price * 0.1f));
            Destroy(go_egg);
            DataManager.RemoveElement(MainMenuManager.go_selected.GetComponent<CellCtrl>().element, "Action");
            SendMessage("Exit", SendMessageOptions.DontRequireReceiver);
        });

        btnHabitat.onClick.AddListener(() =>
        {
            // idRong is filled by reference here and then passed to SetDragon.
            List<CellCtrl> ListPos = DataManager.GetHabitat(MainMenuManager.go_selected.GetComponent<CellCtrl>().element, ref idRong);

            if (ListPos.Count == 0)
                return;
       
            MainMenuManager.go_selected = ListPos[0].gameObject;
            LeanTween.move(MainMenuManager.Instance.trfContent.gameObject, MainMenuManager.Instance.trfContent.transform.position-MainMenuManager.go_selected.transform.position, .5f);

            DataManager.SetDragon(ListPos[0], idRong);

            for (int i = 0; i < ListPos.Count; i++)
            {
                ListPos[i].SetSpriteSelect();
            }
           
           
            Destroy(go_egg);
            // Destroy takes effect at the end of the frame, so go_egg's parent can still be read
            // here.
            DataManager.RemoveElement(go_egg.transform.parent.GetComponent<CellCtrl>().element, "Action");
           SendMessage("Exit", SendMessageOptions.DontRequireReceiver);

        });
    }

    void OnEnable()
    {
        if (GetComponent<PanelManager>().statePanel == Panel.Ready)
        {
            btnHabitat.interactable=DataManager.ActivateHabitat(MainMenuManager.go_selected.GetComponent<CellCtrl>().element);
            info=DataManager.CompleteInitDragon(MainMenuManager.go_selected.GetComponent<CellCtrl>().infoItem);

            Sprite sr = Resources.Load<Sprite>("Images/IconDragon/" + info.id);

            img.sprite = sr;
            // A gem slot is shown only if its index is below info.gems.Length: with two gems and
            // four slots, slots 0 and 1 get sprites and slots 2 and 3 are hidden.
            for (int i = 0; i < trsGems.childCount; i++)
			{
                				bool isActive=info.gems.Length>i;
				trsGems.GetChild(i).gameObject.SetActive(isActive);
				if(isActive){
				//load sprite
				Sprite sr1 = Resources.Load<Sprite>("Images/Market/gem" + info.gems[i]);
				trsGems.GetChild(i).GetComponent<Image>().sprite=sr1;
				}
			}
			
        
            MainMenuManager.Instance.SetStateGame(StateGame.SelectGUI);
        }
    }
    
}
