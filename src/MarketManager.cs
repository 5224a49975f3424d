/*
 * Runs the market screen's two selector columns. Each category button except Expand moves the
 * select1 marker to the button's height, shows the gem column (go_Tab2) only for Dragon, reshapes
 * the scroll view, and reloads the grid through LoadDataManager.LoadGridMarket. Expand only
 * changes the layout and marker and keeps the grid already shown. The gem buttons move select2 and
 * call LoadByGem with ids 1-6, or with no id for All. The buy popup starts hidden;
 * SelectButtonMarket hands it ItemSelect before showing it. Exit returns to the default view
 * through MainMenuManager.ShowDefault(false).
 */
using UnityEngine;
using UnityEngine.UI;

public class MarketManager : MonoBehaviour
{
    public Image select1, select2;
    public RectTransform content;
    public GameObject go_BuyItem, go_Tab2;
    public Button btnExit;
    internal MarketItem ItemSelect;
    internal static MarketManager Instance;
    public Button btnDragon, btnHabitats, btnBuilding, btnDecor, btnExpand;
    public Button btnAll, btnGem1, btnGem2, btnGem3, btnGem4, btnGem5, btnGem6;
    public RectTransform transScrollView;
    private void Awake()
    {
        // Assigned in Awake, so other scripts can only use it once this object has woken.
        Instance = this;
        // The popup starts hidden and appears only through SelectButtonMarket, after its item has
        // been set.
        go_BuyItem.SetActive(false);
        btnDragon.onClick.AddListener(ClickBtnDragon);
        btnHabitats.onClick.AddListener(ClickBtnHabitats);
        btnBuilding.onClick.AddListener(ClickBtnBuilding);
        btnDecor.onClick.AddListener(ClickBtnDecor);
        btnExpand.onClick.AddListener(ClickBtnExpand);
        btnAll.onClick.AddListener(ClickBtnAll);
        btnGem1.onClick.AddListener(ClickBtnGem1);
        btnGem2.onClick.AddListener(ClickBtnGem2);
        btnGem3.onClick.AddListener(ClickBtnGem3);
        btnGem4.onClick.AddListener(ClickBtnGem4);
        btnGem5.onClick.AddListener(ClickBtnGem5);
        btnGem6.onClick.AddListener(ClickBtnGem6);
        btnExit.onClick.AddListener(() =>
        {
            MainMenuManager.Instance.ShowDefault(false);
        });
    }
    private void ClickBtnDecor()
    {
        go_Tab2.SetActive(false);
        // Tabs without the gem column use x 44 and width 654, while Dragon uses x 89 and width
        // 567.
        transScrollView.localPosition = new Vector3(44, 0);
        transScrollView.sizeDelta = new Vector2(654, 480);
        LoadDataManager.Instance.LoadGridMarket(Global.marketDecor);
        // Slides select1 over 0.1 s to the pressed button's local y.
        LeanTween.moveLocalY(select1.gameObject, btnDecor.transform.localPosition.y, 0.1f);
    }
    private void ClickBtnDragon()
    {
        go_Tab2.SetActive(true);
        // Dragon is the only tab that shows go_Tab2, and it uses the narrower scroll view.
        transScrollView.localPosition = new Vector3(89, 0);
        transScrollView.sizeDelta = new Vector2(567, 480);
        LoadDataManager.Instance.LoadGridMarket(Global.marketDragon);
        LeanTween.moveLocalY(select1.gameObject, btnDragon.transform.localPosition.y, 0.1f);
    }
    private void ClickBtnHabitats()
    {
        go_Tab2.SetActive(false);
        transScrollView.localPosition = new Vector3(44, 0);
        transScrollView.sizeDelta = new Vector2(654, 480);
        LoadDataManager.Instance.LoadGridMarket(Global.marketHabitat);
        LeanTween.moveLocalY(select1.gameObject, btnHabitats.transform.localPosition.y, 0.1f);
    }
    private void ClickBtnBuilding()
    {
        go_Tab2.SetActive(false);
        transScrollView.localPosition = new Vector3(44, 0);
        transScrollView.sizeDelta = new Vector2(654, 480);
        LoadDataManager.Instance.LoadGridMarket(Global.marketBuilding);
        LeanTween.moveLocalY(select1.gameObject, btnBuilding.transform.localPosition.y, 0.1f);
    }
    private void ClickBtnExpand()
    {
        go_Tab2.SetActive(false);
        transScrollView.localPosition = new Vector3(44, 0);
        transScrollView.sizeDelta = new Vector2(654, 480);
        // The grid is not reloaded, so the items from the last loaded category stay on screen.
        LeanTween.moveLocalY(select1.gameObject, btnExpand.transform.localPosition.y, 0.1f);
    }
    private void ClickBtnAll()
    {
        LeanTween.moveLocalY(select2.gameObject, btnAll.transform.localPosition.y, 0.1f);
        // With no argument, LoadByGem uses its default of -1 and shows every loaded item.
        LoadDataManager.Instance.LoadByGem();
    }
    private void ClickBtnGem1()
    {
        LeanTween.moveLocalY(select2.gameObject, btnGem1.transform.localPosition.y, 0.1f);
        LoadDataManager.Instance.LoadByGem(1);
    }
    private void ClickBtnGem2()
    {
        LeanTween.moveLocalY(select2.gameObject, btnGem2.transform.localPosition.y, 0.1f);
        LoadDataManager.Instance.LoadByGem(2);
    }
    private void ClickBtnGem3()
    {
        LeanTween.moveLocalY(select2.gameObject, btnGem3.transform.localPosition.y, 0.1f);
        LoadDataManager.Instance.LoadByGem(3);
    }
    private void ClickBtnGem4()
    {
        LeanTween.moveLocalY(select2.gameObject, btnGem4.transform.localPosition.y, 0.1f);
        LoadDataManager.Instance.LoadByGem(4);
    }
    private void ClickBtnGem5()
    {
        LeanTween.moveLocalY(select2.gameObject, btnGem5.transform.localPosition.y, 0.1f);
        LoadDataManager.Instance.LoadByGem(5);
    }
    private void ClickBtnGem6()
    {
        LeanTween.moveLocalY(select2.gameObject, btnGem6.transform.localPosition.y, 0.1f);
        LoadDataManager.Instance.LoadByGem(6);
    }

    private void SelectButtonMarket()
    {
        // The item is assigned before activation because BuyItemManager's OnEnable reads `info` as
        // soon as the popup is enabled.
        go_BuyItem.GetComponent<BuyItemManager>().info = ItemSelect;
        go_BuyItem.SetActive(true);
    }
}
