/*
 * Builds the market grid from XML TextAssets under Resources "Data/Market/". LoadGridMarket turns
 * each child of the root element into a MarketItem in ListMarketGrid. It then lays the items out
 * four to a row in row objects kept in ListGroup under `content`, creating rows only when more are
 * needed and reusing existing ones. LoadByGem redraws the same rows from ListMarketGrid, either
 * all items or only those whose gems contain an id, so it depends on LoadGridMarket having already
 * run for the current category. Start loads the dragon category first, and MarketManager calls
 * both methods through the static Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LoadDataManager : MonoBehaviour
{
    public RectTransform content;
    /// <summary>
    /// Assigned in Awake, so other scripts can use it only after this object has woken.
    /// </summary>
    internal static LoadDataManager Instance;
    public Text txtBac, txtVang;
    public List<MarketItem> ListMarketGrid = new List<MarketItem>();
    public List<GameObject> ListGroup = new List<GameObject>();
    private XDocument doc;
    private TextAsset textData;
    private string typeItem;
    private void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        LoadGridMarket(Global.marketDragon);
    }
    private void OnEnable()
    {
        // Refreshes both balance labels each time the object is enabled.
        txtBac.text = HeaderManager.bac.ToString();
        txtVang.text = HeaderManager.vang.ToString();
    }

    internal void LoadGridMarket(string type)
    {
        ListMarketGrid.Clear();
        textData = Resources.Load<TextAsset>("Data/Market/" + type);
        doc = XDocument.Parse(textData.text);
        // Whether gems are read is decided once for the whole document, and the result then
        // applies to every element.
        bool hasType = doc.Root.Elements().Attributes("type").Any();
        foreach (var ele in doc.Root.Elements())
        {
            MarketItem item = new MarketItem();
            item.name = ele.Attribute("name").Value;
            item.price = int.Parse(ele.Attribute("price").Value);
            // The element's tag name becomes the id. BuyItemManager joins it with the type to find
            // the sprite.
            item.id = ele.Name.ToString();
            item.level = int.Parse(ele.Attribute("level").Value);
            // The element's text content becomes the item description.
            item.info = ele.Value;
            if (hasType)
            {
                string gemValue = ele.Attribute("type").Value.Trim();
                // A single character is parsed directly. Anything longer is split on commas, so
                // "1,3" gives {1,3} and "12" gives {12}.
                if (gemValue.Length == 1)
                {
                    item.gems = new int[] { int.Parse(gemValue) };
                }
                else
                {
                    item.gems = gemValue.Split(',').Select(x => int.Parse(x)).ToArray();
                }
            }
            else
            {
                item.gems = null;
            }
            // The category resource name is stored on each item and later used to build sprite
            // paths.
            item.type = type;
            ListMarketGrid.Add(item);
        }
        int totalItem = ListMarketGrid.Count();
        // This is ceiling division by four. Nine items give 2 + 1 = 3 rows, and eight items give
        // 2.
        int count = totalItem / 4 + (totalItem % 4 == 0 ? 0 : 1);
        // Rows are only ever added. A category with fewer items reuses the rows made for a larger
        // one and hides the surplus further down.
        if (content.childCount < count)
        {
            for(int i = content.childCount; i < count; i++){
                GameObject go = ICTools.AddChild(content.gameObject);
                // New rows are appended here, so the loops below can look up rows in ListGroup by
                // row index.
                ListGroup.Add(go);
                var layout = go.AddComponent<HorizontalLayoutGroup>();
                layout.padding = new RectOffset(15, 15, 15, 15);
                layout.childForceExpandHeight = false;
                layout.childForceExpandWidth = false;
                // Every row gets exactly four itemMarket prefab slots, which matches the
                // four-per-row indexing below.
                for (int j = 0; j < 4; j++)
                {
                    ICTools.AddChild(go, Resources.Load<GameObject>("Prefabs/itemMarket"));
                }
            }
        }
        // Each row is 200 tall, plus a fixed 100. Three rows give a height of 700, and the width
        // stays at 550.
        content.sizeDelta = new Vector2(550, count * 200 + 100);
        if (totalItem == 0)
        {
            for (int i = 0; i < ListGroup.Count; i++)
            {
                ListGroup[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                ListGroup[i].SetActive(true);
                for (int j = 0; j < 4; j++)
                {
                    // Once the flat index i*4+j passes the last item, the rest of this row is
                    // hidden. With 9 items, row 2 shows slot 0 (item 8) and hides slots 1-3.
                    if (i * 4 + j >= totalItem)
                    {
                        for (int k = j; k < ListGroup[i].transform.childCount; k++)
                        {
                            ListGroup[i].transform.GetChild(k).gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        var item = ListGroup[i].transform.GetChild(j).gameObject;
                        item.SetActive(true);
                        ChangeValueItem(item.transform, ListMarketGrid[i * 4 + j]);

                    }
                }
            }
            // Hides rows left over from an earlier, larger category.
            for (int i = count; i < ListGroup.Count; i++)
            {
                ListGroup[i].SetActive(false);
            }
        }
        // Scrolls the content back to its start after every reload.
        content.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        // The parsed document is not kept once the items are built.
        textData = null;
        doc = null;
    }
    internal void LoadByGem(int id = -1)
    {
        // If nothing has been loaded, the rows are left exactly as they are.
        if (ListMarketGrid.Count == 0) return;
        for (int i = 0; i < ListGroup.Count; i++)
        {
            ListGroup[i].SetActive(false);
        }
        List<MarketItem> lstFind;
        int totalItem = 1;
        if (id == -1)
        {
            totalItem = ListMarketGrid.Count;
            lstFind = ListMarketGrid;
        }
        else
        {
            // Keeps only items whose gem list contains the id; the gem buttons pass ids 1-6.
            lstFind = ListMarketGrid.Where(x => x.gems.Contains(id)).ToList();
            totalItem = lstFind.Count;
        }
        // The filtered list is a subset of ListMarketGrid, so it never needs more rows than
        // LoadGridMarket already created.
        int count = totalItem / 4 + (totalItem % 4 == 0 ? 0 : 1);
        content.sizeDelta = new Vector2(550, count * 200 + 100);
        if (totalItem == 0)
        {
            for (int i = 0; i < ListGroup.Count; i++)
            {
                ListGroup[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                ListGroup[i].SetActive(true);
                for (int j = 0; j < 4; j++)
                {
                    if (i * 4 + j >= totalItem)
                    {
                        for (int k = j; k < ListGroup[i].transform.childCount; k++)
                        {
                            ListGroup[i].transform.GetChild(k).gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        var item = ListGroup[i].transform.GetChild(j).gameObject;
                        item.SetActive(true);
                        ChangeValueItem(item.transform, lstFind[i * 4 + j]);
                    }
                }
            }
            for (int i = count; i < ListGroup.Count; i++)
            {
                ListGroup[i].SetActive(false);
            }
        }
        content.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
    }
    /// <summary>
    /// Switches on the slot's "gem" child and hands the item to the slot's ButtonItemMarket. The
    /// slot prefab must provide both.
    /// </summary>
    void ChangeValueItem(Transform prRoot, MarketItem prValue)
    {
        ButtonItemMarket item = prRoot.GetComponent<ButtonItemMarket>();
        prRoot.Find("gem").gameObject.SetActive(true);
        item.SetValue(prValue);
    }
    /// <summary>
    /// Shows one child per gem with the sprite "Images/Market/gem" plus the gem number, and hides
    /// the remaining children.
    /// </summary>
    private void LoadInfoGem(Transform prGem, MarketItem Info)
    {
        int[] gems = Info.gems;
        for (int j = 0; j < prGem.childCount; j++)
        {
            if (j < gems.Length)
            {
                prGem.GetChild(j).gameObject.SetActive(true);
                prGem.GetChild(j).GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Market/gem" + gems[j]);
            }
            else
            {
                prGem.GetChild(j).gameObject.SetActive(false);
            }
        }
    }

}
/// <summary>
/// Plain data holder; nothing in these files reads or writes it.
/// </summary>
public class InfoItemMarket
{
    public string name;
    public int coin;
    public string Info;
    public string Earn;
    public string[] gems;
}
