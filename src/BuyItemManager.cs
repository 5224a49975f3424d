/*
 * Shows a purchase popup for the MarketItem stored in `info`, which must be set before the object
 * is enabled. Each time it is shown, OnEnable fills in the image, gem icons, name, cost, earnings
 * and description texts, grows the panel from zero, and enables Buy only when the matching balance
 * covers the cost. Buy charges through HeaderManager, shrinks the panel, then hides it and places
 * the item: Dragon items through MainMenuManager.CreateItem, all others through InitMap onto the
 * grid. Exit shrinks and hides the panel without charging.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyItemManager : MonoBehaviour
{
    public Button btnBuy;
    public Button btnExit;
    public Text txtname, txtCoin, txtEarn, txtInfo;
    public GameObject Gem;
    public Image img, imgCoin;
    internal MarketItem info;

    private void Awake()
    {
        btnBuy.onClick.AddListener(() =>
        {
            // One purchase a showing: OnEnable enables Buy again.
            btnBuy.interactable = false;
            // The sign of price picks the balance, and both branches pass a negative amount. A
            // price of -50 calls ChangeBac(-50), and a price of 30 calls ChangeVang(-30). A price
            // of 0 goes to the vang branch as ChangeVang(0).
            if (info.price < 0)
            {
                HeaderManager.Instance.ChangeBac(info.price);
            }
            else
            {
                HeaderManager.Instance.ChangeVang(-info.price);
            }
            // Child 0 is the visible panel. Hiding and placing the item wait until the 0.3 s
            // shrink finishes, so `info` is read at that moment.
            LeanTween.scale(transform.GetChild(0).gameObject, Vector3.one * 0.1f, 0.3f).setOnComplete(() =>
            {
                gameObject.SetActive(false);
                if (info.type != "Dragon")
                {
                    InitMap.Instance.InstanceItemMarket(MainMenuManager.Instance.trfGrid.gameObject, info);
                }
                else
                {
                    MainMenuManager.Instance.CreateItem(info);
                }
            });
        });
        btnExit.onClick.AddListener(() =>
        {
            LeanTween.scale(transform.GetChild(0).gameObject, Vector3.one * 0.1f, 0.3f).setOnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        });
    }

    private void OnEnable()
    {
        // Starts at zero scale so the tween on the last line grows the panel each time it is
        // shown.
        transform.GetChild(0).localScale = Vector3.zero;
        // Also decides which coin icon is loaded further down.
        string type = info.price < 0 ? "bac" : "vang";
        // A balance equal to the cost is enough, as ChangeBac and ChangeVang take it. Example:
        // price -50 with bac 50 gives true.
        btnBuy.interactable = info.price < 0 ? HeaderManager.bac >= (-info.price) : HeaderManager.vang >= (info.price);
        for (int i = 0; i < Gem.transform.childCount; i++)
        {
            // Items parsed without gems leave every gem slot as the previous showing left it.
            if (info.gems == null) break;
            // Slots past the gem count are hidden. With gems {2,5} and four slots, slots 0-1 show
            // gem2 and gem5, and slots 2-3 are hidden.
            if (i < info.gems.Length)
            {
                Gem.transform.GetChild(i).gameObject.SetActive(true);
                Gem.transform.GetChild(i).GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Market/gem" + info.gems[i]);
            }
            else
            {
                Gem.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        Sprite sp;
        if (info.type != "Dragon")
        {
            sp = Resources.Load<Sprite>("Images/" + info.type + "/" + info.id);
        }
        else
        {
            // Once one nest has a child, Buy turns off and the guard keeps it off. It stays on
            // only if the balance check passed and every nest in ListNest is empty.
            for (int i = 0; i < MainMenuManager.ListNest.Count; i++)
            {
                if (btnBuy.interactable)
                {
                    btnBuy.interactable = MainMenuManager.ListNest[i].transform.childCount == 0;
                }
            }
            sp = Resources.Load<Sprite>("Images/IconDragon/" + info.id);
        }
        imgCoin.sprite = Resources.Load<Sprite>("Images/MainMenu/" + type);
        img.sprite = sp;
        txtname.text = info.name;
        // Shows the cost without its sign, so -50 displays as "50".
        txtCoin.text = Mathf.Abs(info.price).ToString();
        txtEarn.text = info.Earn;
        txtInfo.text = info.info;
        LeanTween.scale(transform.GetChild(0).gameObject, Vector3.one, 0.5f);
    }
}
