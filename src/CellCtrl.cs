/*
 * Drives one placed map item shown as a UI Image, using the user-data XML node in element as its
 * saved state. Start reads infoItem and element, so both must be set before the first frame. Two
 * buildings reload a countdown, and habitats spawn their dragons and start a once-a-second coin
 * income. Update lets the player drag the item while move is set and snaps it on release to the
 * grid coordinate ItemMove tracks. ClickComplete is reached through the button ProgressItem leaves
 * behind when a timer ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using System.Xml.Linq;
using System.Globalization;

public class CellCtrl : MonoBehaviour
{

    /// <summary>
    /// Base sprite name kept so that SetSprite and SetSpriteSelect can rebuild the path
    /// Images/{infoItem.type}/{spritename}.
    /// </summary>
    public string spritename = string.Empty;
    public Image img;
    public Sprite _sprite;
    internal InfoItem infoItem;
    public ToaDo toado;
    TextAsset textData;

    public StateItem state;
    /// <summary>
    /// Alpha that EffectSelect swings between about 0.5 and 1, with isPlus giving the direction.
    /// </summary>
    private float alpha = 0.5f;
    public bool move;
    /// <summary>
    /// Stays true from a press on this item until the button is released, and makes UpdatePosition
    /// follow the pointer.
    /// </summary>
    public bool moving;
    private Vector3 posDefault;

    public List<GameObject> Dragons;

    /// <summary>
    /// Set by ProgressItem.Complete when this item's countdown reaches zero.
    /// </summary>
    internal bool complete;
    internal bool isMarket;

    GameObject go_Collect;
    /// <summary>
    /// Income waiting to be collected, held in memory and written to the "coin" attribute of
    /// element.
    /// </summary>
    public float coin;
    /// <summary>
    /// Coins added per LoadCoin tick, so per second, rebuilt by InitLoadCoin from the Dragon
    /// children.
    /// </summary>
    internal float deltaCoin;

    /// <summary>
    /// Ensures the saved "coin" attribute is added to coin only on the first InitLoadCoin call.
    /// </summary>
    bool isLoadFirst=true;

    private bool isPlus;
    public XElement element;
    // Use this for initialization
    void Start()
    {
        img = transform.GetComponent<Image>();

        posDefault = transform.position;

        if (infoItem.id == "building7" || infoItem.id == "building8")
        {
            LoadProgress();
        }

        if (infoItem.type == "Habitat")
        {
            LoadDragon();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The A key runs the same save path as a pause.
        if (Input.GetKeyDown(KeyCode.A))
            OnApplicationPause();
        if (!move)
            return;

        if (moving)
            UpdatePosition();

        if (Input.GetMouseButtonDown(0))
        {
            // A raycast with zero direction only tests what lies under the pointer, so this checks
            // that the press landed on this item's collider.
            Vector2 clickPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D raycastHit = Physics2D.Raycast(clickPos, Vector2.zero);
            if (raycastHit.transform == transform)
            {
                moving = true;
                img.color = new Color(1, 1, 1, 0.4f);
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            moving = false;
            Vector2 clickPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D raycastHit = Physics2D.Raycast(clickPos, Vector2.zero);
            if (raycastHit.transform == transform)
            {
                // The item lands on the grid coordinate ItemMove is showing, not on the raw
                // release point.
                transform.localPosition = InitMap.Instance.ConvertToaDoToPos(ItemMove.Instance.toado);
                img.color = Color.white;
            }
            if (!moving)
            {
                // moving was cleared just above, so this runs on every release while move is set.
                MainMenuManager.Instance.MoveToTrungTam();
            }
        }
    }
    void OnApplicationPause()
    {
        // Only habitats carry income: the balance is written to element and the whole user
        // document is saved to Global.pathUserData.
        if (infoItem.type == "Habitat")
        {
            element.Attribute("coin").SetValue(coin);
            DataManager.docUserData.Save(Global.pathUserData);
        }
    }
    internal void LoadProgress()
    {
        // Items without an Action child have no running job and show no progress.
        if (element.Element("Action") == null)
            return;
        // "time" is in minutes, turned into whole seconds as ActionFarm does, so 1.5 becomes 90.
        float time = float.Parse(element.Element("Action").Attribute("time").Value, CultureInfo.InvariantCulture);
        // The start string goes through unchanged, and the negated footprint size is passed as the
        // last argument.
        DataManager.ShowProgress(gameObject, infoItem.complete, (int)(time * 60), element.Element("Action").Attribute("start").Value, -infoItem.size);
    }

    void LoadDragon()
    {
        int pos = 2;
        List<InfoDragon> listInfoDragon = new List<InfoDragon>();
        DataManager.CountButtonDragon(element, ref pos, ref listInfoDragon);
        // When CountButtonDragon finds no dragons, no children are added and no income timer
        // starts.
        if (listInfoDragon.Count == 0)
            return;

        Dragons= new List<GameObject>();

        IEnumerable<XElement> listDragon = element.Elements("Dragon");
        foreach (var elem in listDragon)
        {
            string _id = elem.Attribute("id").Value;
            // One child is added per Dragon element, built from its id.
            ICTools.AddChild(gameObject, _id);
        }
        InitLoadCoin();
    }
    void UpdatePosition()
    {
        Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The item follows the pointer freely while dragged; snapping to the grid happens only on
        // release.
        transform.position = pos;
    }

    internal void SetSpriteInit(string name)
    {
        spritename = name;
        string urlImage = "Images/" + infoItem.type + "/" + spritename;
        _sprite = Resources.Load<Sprite>(urlImage);
        if (_sprite)
        {
            transform.GetComponent<Image>().sprite = _sprite;
            GetComponent<RectTransform>().sizeDelta = _sprite.bounds.size;
            // Sprite.pivot is in pixels and bounds in units, so this gives a normalized pivot at
            // 100 pixels per unit: a 200x100 px sprite with pivot (100,0) has bounds 2x1 and gets
            // (0.5,0).
            GetComponent<RectTransform>().pivot = new Vector2(_sprite.pivot.x / (_sprite.bounds.size.x * 100), _sprite.pivot.y / (_sprite.bounds.size.y * 100));
        }
    }

    internal void SetSprite()
    {
        string urlImage = "Images/" + infoItem.type + "/" + spritename;
        _sprite = Resources.Load<Sprite>(urlImage);
        if (_sprite)
        {
            transform.GetComponent<Image>().sprite = _sprite;
            GetComponent<RectTransform>().sizeDelta = _sprite.bounds.size;
            GetComponent<RectTransform>().pivot = new Vector2(_sprite.pivot.x / (_sprite.bounds.size.x * 100), _sprite.pivot.y / (_sprite.bounds.size.y * 100));
            // The white tint clears the gray that SetSpriteSelect sets when a selected sprite is
            // missing.
            transform.GetComponent<Image>().color = Color.white;
        }
    }

    private void EffectSelect()
    {
        // From the start values (alpha 0.5, isPlus false) the first call drops alpha to 0.47 and
        // flips isPlus. Alpha then climbs 0.03 per call until it reaches 1 or more, and falls
        // again.
        if (isPlus)
            alpha += 0.03f;
        else
            alpha -= 0.03f;
        img.color = new Color(1, 1, 1, alpha);
        if (alpha >= 1)
            isPlus = false;
        if (alpha <= 0.5)
            isPlus = true;
    }

    internal void SetSpriteSelect()
    {
        // The selected look is the base sprite with a "_2" suffix; without one the current sprite
        // is tinted gray.
        string urlImage = "Images/" + infoItem.type + "/" + spritename + "_2";
        _sprite = Resources.Load<Sprite>(urlImage);
        if (_sprite)
        {
            transform.GetComponent<Image>().sprite = _sprite;
            GetComponent<RectTransform>().sizeDelta = _sprite.bounds.size;
            GetComponent<RectTransform>().pivot = new Vector2(_sprite.pivot.x / (_sprite.bounds.size.x * 100), _sprite.pivot.y / (_sprite.bounds.size.y * 100));
        }
        else
            transform.GetComponent<Image>().color = Color.gray;
    }

    void InitLoadCoin()
    {
        if (infoItem.type == "Habitat")
        {
            // The rate is summed anew on every call, so repeated calls keep the same income.
            deltaCoin = 0;
            IEnumerable<XElement> listDragon = element.Elements("Dragon");
            foreach (var elem in listDragon)
            {
                int level = int.Parse(elem.Attribute("level").Value);
                int earns = int.Parse(elem.Attribute("earns").Value);
                // Each dragon adds the level's unit rate times earns, cut to an int and spread
                // over 360 ticks. A unit rate of 12 with earns 30 gives 360, so 1 coin per second;
                // level must be at least 1.
                deltaCoin += (int)(Global.UnitEarnsByLevel[level - 1] * earns) / 360f;
            }
            if (isLoadFirst)
            {
                coin += float.Parse(element.Attribute("coin").Value, CultureInfo.InvariantCulture);
            }

            isLoadFirst = false;

            // Cancelling first keeps a single LoadCoin repeat running when this method is called
            // again.
            if (IsInvoking("LoadCoin"))
                CancelInvoke("LoadCoin");

            // The first tick runs at once, then one tick each second.
            InvokeRepeating("LoadCoin", 0, 1);

            // The collect button is made on the first call only.
            if (go_Collect)
                return;
            GameObject _obj = Resources.Load<GameObject>("Prefabs/complete");
            _obj.GetComponent<RectTransform>().pivot = new Vector2(0.5f, -1.5f);
            _obj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/MainMenu/tb_Collect_Bac");

            // An existing ProgressItem child is reused as the collect button; otherwise a copy of
            // the complete prefab is added.
            if (transform.GetComponentInChildren<ProgressItem>())
                go_Collect = transform.GetComponentInChildren<ProgressItem>().gameObject;
            else
                go_Collect = ICTools.AddChild(gameObject, _obj);


            go_Collect.GetComponent<Button>().onClick.AddListener(()=> 
            {
                CollectBac();
            });
            // The button stays hidden until LoadCoin sees a balance above 10.
            go_Collect.SetActive(false);
        }
    }

    void LoadCoin()
    {
        // Income stops once coin reaches 2000, though the last tick can overshoot: 1999.5 plus 1
        // leaves 2000.5.
        if (coin >= 2000)
            return;
        // Button visibility uses the balance from before this tick's income is added.
        if (coin > 10)
            go_Collect.SetActive(true);
        else
            go_Collect.SetActive(false);
        coin += deltaCoin;
        if (gameObject == MainMenuManager.go_selected)
        {
            // The collect panel is refreshed only while this item is the selected one.
            MainMenuManager.Instance.collect.Load(coin, deltaCoin);
        }
    }

    internal void CollectBac()
    {
        // Fractional coins are dropped when the balance is converted to int and reset to 0, the
        // saved balance too.
        if (coin == 0)
            return;
        go_Collect.SetActive(false);
        // The whole-coin amount goes to CreateBonus, with the other two arguments zero.
        MainMenuManager.Instance.CreateBonus((int)coin,0,0);
        coin = 0;
        // Only the XML node changes here; it reaches disk at the next save in OnApplicationPause.
        element.Attribute("coin").SetValue(coin);
    }

    internal void ClickComplete()
    {
        // The selection is recorded first so that panels opened below act on this item.
        MainMenuManager.go_selected = gameObject;
        if (infoItem.id == "building6")
        {
            if (transform.childCount == 0)
                return;
            // The first child is passed to PanelReady as its egg, so building6 must have a child
            // here.
            MainMenuManager.Instance.go_Panel.GetComponent<PanelReady>().go_egg = transform.GetChild(0).gameObject;
            MainMenuManager.Instance.ShowPanel(Panel.Ready);
            MainMenuManager.Instance.ShowDefault(false);
        }
        else if (infoItem.id == "building7" || infoItem.id == "building8")
        {
            // Removing Action means a later LoadProgress finds no job; the timer and button
            // children are hidden.
            DataManager.RemoveElement(element, "Action");
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        else
        {
            InitMap.Instance.CompleteBuilding(infoItem.type, infoItem.toado.x, infoItem.toado.y);
            if (infoItem.type != "Other")
            {
                // Buildings and habitats stay visible and only hide their timer and button children.
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            else
            {
                // Items of type Other free their grid cells and are hidden completely.
                if (infoItem.type == "Other")
                    InitMap.Instance.RemoveToado(infoItem.toado, infoItem.size, false);
                gameObject.SetActive(false);
            }
        }
    }
}
