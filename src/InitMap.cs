/*
 * Builds a diamond-shaped grid of tile coordinates at Awake. LoadGrid reads every saved item from
 * the user XML, and InstanceItems creates a cell object for each one, with its sprite, diamond
 * collider and sibling order. Occupied spots go into ListDisableToaDo, which ToaDoEmpty searches
 * when a market purchase needs a free spot. SetToado writes a finished move back to the XML, and
 * CompleteBuilding closes construction. Coordinates (ToaDo) are in half-cell units: one x step is
 * 0.5 world units and one y step is 0.25.
 */
using Mkey;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;

public class InitMap : Manager
{
    internal static InitMap Instance;
    private GameObject go_grid;
    public GameObject go_cell, go_progress;
    /// <summary>
    /// Half-extent of the grid in coordinate units, used by InitGrid and by the search bounds in
    /// ToaDoEmpty.
    /// </summary>
    public Vector2 SizeGrid = new Vector2(25f, 25f);
    /// <summary>
    /// A cell is 1 unit wide and 0.5 high, the 2:1 diamond that the coordinate conversions and
    /// colliders are built on.
    /// </summary>
    private Vector2 SizeCell = new Vector2(1f, 0.5f);
    public List<InfoTileBasic> ListGrid = new List<InfoTileBasic>();
    /// <summary>
    /// Centers and sizes of placed items. ToaDoEmpty treats each one as a blocked circle.
    /// </summary>
    internal List<InfoBasic> ListDisableToaDo = new List<InfoBasic>();
    /// <summary>
    /// Every item element from the user XML. The name of each element's parent is used as the
    /// item's type.
    /// </summary>
    public List<XElement> ListInfoItem = new List<XElement>();
    internal static AudioSource audioGameSelected;

    /// <summary>
    /// True when |x| + |y| &lt;= limit, checked one quadrant at a time. For example, with limit 10,
    /// (4,-5) gives 9 and passes, while (6,-5) gives 11 and fails.
    /// </summary>
    internal static bool CheckMove(ToaDo toado, int limit)
    {
        if (toado.x >= 0)
        {
            if (toado.y >= 0)
            {
                if (toado.x <= -toado.y + limit)
                    return true;
                else
                    return false;
            }
            else
            {
                if (toado.x <= toado.y + limit)
                    return true;
                else
                    return false;
            }
        }
        else
        {
            if (toado.y >= 0)
            {
                if (toado.x >= toado.y - limit)
                    return true;
                else
                    return false;
            }
            else
            {
                if (toado.x >= -toado.y - limit)
                    return true;
                else
                    return false;
            }
        }
    }

    /// <summary>
    /// Instance is set first so other scripts can reach this map. The grid is built before the
    /// prefabs load because it does not need them.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        audioGameSelected = GetComponent<AudioSource>();
        go_grid = this.gameObject;
        InitGrid();
        go_cell = Resources.Load<GameObject>("Prefabs/cell");
        go_progress = Resources.Load<GameObject>("Prefabs/progress");
        DataManager.InitData();
    }

    /// <summary>
    /// Example: (4,2) maps to (4 * 1 / 2, 2 * 0.5 / 2) = (2, 0.5).
    /// </summary>
    internal Vector3 ConvertToaDoToPos(ToaDo prToado)
    {
        return new Vector3(prToado.x * SizeCell.x / 2f, prToado.y * SizeCell.y / 2f);
    }

    /// <summary>
    /// Inverse of ConvertToaDoToPos, rounded to the nearest coordinate. For example, (2.1, 0.4)
    /// gives (round 4.2, round 1.6) = (4,2).
    /// </summary>
    internal ToaDo ConvertPosToToaDo(Vector2 pos)
    {
        ToaDo toado = new ToaDo();
        toado.x = Mathf.RoundToInt(pos.x / (SizeCell.x / 2f));
        toado.y = Mathf.RoundToInt(pos.y / (SizeCell.y / 2f));

        return toado;
    }

    /// <summary>
    /// Same rounding, applied to the local position of the selected object.
    /// </summary>
    internal ToaDo ConvertPosToToaDo()
    {
        Vector2 pos = MainMenuManager.go_selected.transform.localPosition;
        ToaDo toado = new ToaDo();
        toado.x = Mathf.RoundToInt(pos.x / (SizeCell.x / 2f));
        toado.y = Mathf.RoundToInt(pos.y / (SizeCell.y / 2f));

        return toado;
    }

    /// <summary>
    /// Sibling order is x * 100 + y, so (3,5) gets 305. A larger x, then a larger y, puts the cell
    /// later in the hierarchy.
    /// </summary>
    internal void SetOder(Transform trans, ToaDo _toado)
    {
        int oder = _toado.x * 100 + _toado.y;
        trans.SetSiblingIndex(oder);
    }

    /// <summary>
    /// Fills ListGrid with the points of the first quadrant where x + y &lt; 25 and x and y have
    /// the same parity. Each point is mirrored into the other three quadrants. A mirror is added
    /// only when ListGrid.Contains reports no equal entry, which matters on the axes, where the
    /// mirrors of points with x = 0 or y = 0 coincide.
    /// </summary>
    private void InitGrid()
    {
        int row = (int)SizeGrid.x;
        for (int y = 0; y < SizeGrid.y; y++)
        {
            for (int x = 0; x < row; x++)
            {
                // Skips points whose parities differ. For example, (0,0) and (1,1) are kept, but
                // (1,0) is skipped, which leaves only diamond centers.
                if ((y % 2 == 0 && x % 2 == 1) || (y % 2 == 1 && x % 2 == 0)) continue;

                ListGrid.Add(new InfoTileBasic()
                {
                    toado = new ToaDo() { x = x, y = y },
                    position = ConvertToaDoToPos(new ToaDo() { x = x, y = y })
                });


                if (!ListGrid.Contains(new InfoTileBasic()
                {
                    toado = new ToaDo() { x = -x, y = y },
                    position = new Vector3(-ConvertToaDoToPos(new ToaDo() { x = x, y = y }).x, ConvertToaDoToPos(new ToaDo() { x = x, y = y }).y, ConvertToaDoToPos(new ToaDo() { x = x, y = y }).z)
                }))
                    ListGrid.Add(new InfoTileBasic()
                    {
                        toado = new ToaDo() { x = -x, y = y },
                        position = new Vector3(-ConvertToaDoToPos(new ToaDo() { x = x, y = y }).x, ConvertToaDoToPos(new ToaDo() { x = x, y = y }).y, ConvertToaDoToPos(new ToaDo() { x = x, y = y }).z)
                    });


                if (!ListGrid.Contains(new InfoTileBasic()
                {
                    toado = new ToaDo() { x = -x, y = -y },
                    position = new Vector3(-ConvertToaDoToPos(new ToaDo() { x = x, y = y }).x, -ConvertToaDoToPos(new ToaDo() { x = x, y = y }).y, -ConvertToaDoToPos(new ToaDo() { x = x, y = y }).z)
                }))
                    ListGrid.Add(new InfoTileBasic()
                    {
                        toado = new ToaDo() { x = -x, y = -y },
                        position = new Vector3(-ConvertToaDoToPos(new ToaDo() { x = x, y = y }).x, -ConvertToaDoToPos(new ToaDo() { x = x, y = y }).y, -ConvertToaDoToPos(new ToaDo() { x = x, y = y }).z)
                    });

                if (!ListGrid.Contains(new InfoTileBasic()
                {
                    toado = new ToaDo() { x = x, y = -y },
                    position = new Vector3(ConvertToaDoToPos(new ToaDo() { x = x, y = y }).x, -ConvertToaDoToPos(new ToaDo() { x = x, y = y }).y, -ConvertToaDoToPos(new ToaDo() { x = x, y = y }).z)
                }))
                    ListGrid.Add(new InfoTileBasic()
                    {
                        toado = new ToaDo() { x = x, y = -y },
                        position = new Vector3(ConvertToaDoToPos(new ToaDo() { x = x, y = y }).x, -ConvertToaDoToPos(new ToaDo() { x = x, y = y }).y, -ConvertToaDoToPos(new ToaDo() { x = x, y = y }).z)
                    });
            }
            // Each new y shortens the row by one, so the kept x satisfies x < 25 - y.
            row--;
        }
    }

    /// <summary>
    /// Flattens two levels of the user XML: root children are type groups, and their children are
    /// items. Every item is queued, then InstanceItems builds all of them.
    /// </summary>
    internal void LoadGrid()
    {
        IEnumerable<XElement> xListRoot = DataManager.docUserData.Root.Elements();
        foreach (XElement x in xListRoot)
        {
            IEnumerable<XElement> xListInfoItem = x.Elements();
            foreach (XElement item in xListInfoItem)
            {
                ListInfoItem.Add(item);
            }
        }
        InstanceItems();
    }

    /// <summary>
    /// Ends a move. It finds the item's XML node by type and old coordinates; Single throws unless
    /// exactly one node matches. If ItemMove.changePos is set, the cell snaps to the rounded new
    /// spot; otherwise it goes back to its old one. Normal state and scrolling are then restored.
    /// </summary>
    internal void SetToado(CellCtrl prInfo)
    {
        XElement xInfoItem = DataManager.docUserData.Root.Element(prInfo.infoItem.type).Elements().Where(x => x.Attribute("x").Value == prInfo.toado.x.ToString() && x.Attribute("y").Value == prInfo.toado.y.ToString()).Single();
        ToaDo toado = MainMenuManager.Instance.go_itemMove.GetComponent<ItemMove>().changePos ? Instance.ConvertPosToToaDo(prInfo.transform.localPosition) : prInfo.toado;
        prInfo.transform.localPosition = ConvertToaDoToPos(toado);
        SetOder(prInfo.transform, toado);
        MainMenuManager.Instance.state = StateGame.None;
        MainMenuManager.Instance.scroll.horizontal = true;
        MainMenuManager.Instance.scroll.vertical = true;
        prInfo.move = false;
        SetOder(prInfo.transform, toado);
        MainMenuManager.Instance.SortItemAll();
        if (MainMenuManager.Instance.go_itemMove.GetComponent<ItemMove>().changePos)
        {

            // Called with isAdd true and the old coordinate as both arguments, this removes only
            // the old occupancy entry. It must run before prInfo.toado is overwritten, and
            // DisableToadoBySize then records the new spot.
            ChangeDisabeToaDo(prInfo.toado, prInfo.toado, prInfo.infoItem.size, true);
            xInfoItem.Attribute("x").SetValue(toado.x);
            xInfoItem.Attribute("y").SetValue(toado.y);
            prInfo.toado = toado;
            prInfo.infoItem.toado = toado;
            DisableToadoBySize(toado, prInfo.infoItem.size);
        }
        // A freshly bought item (isMarket) starts its construction progress and the construction
        // prefab only here, once. Decor returns early with neither.
        if (prInfo.isMarket)
        {
            if (prInfo.infoItem.type == "Decor")
            {
                return;
            }
            var timeStart = xInfoItem.Attribute("timestart").Value;
            // The progress time is totalTime * 60, and the vertical offset depends on the item's
            // size.
            DataManager.ShowProgress(prInfo.gameObject, prInfo.infoItem.complete, prInfo.infoItem.totalTime * 60, timeStart, -prInfo.infoItem.size);
            prInfo.isMarket = false;
            GameObject go_thicong = Resources.Load<GameObject>("Prefabs/thicong");
            ICTools.AddChild(prInfo.gameObject, go_thicong);
        }
    }

    /// <summary>
    /// For each saved item, parses the catalog "Data/&lt;group&gt;" text asset and reads the item's
    /// size, name and optional Collect value. It then creates a cell that carries an InfoItem,
    /// which joins MainMenuManager.ListItem and the occupancy list.
    /// </summary>
    internal void InstanceItems()
    {
        for (int i = 0; i < ListInfoItem.Count; i++)
        {
            XElement xRoot = XDocument.Parse(Resources.Load<TextAsset>("Data/" + ListInfoItem[i].Parent.Name).text).Root;
            ToaDo _toado = new ToaDo();
            _toado.x = int.Parse(ListInfoItem[i].Attribute("x").Value.Trim());
            _toado.y = int.Parse(ListInfoItem[i].Attribute("y").Value.Trim());
            XElement xInfo = xRoot.Element(ListInfoItem[i].Name);
            int _size = int.Parse(xInfo.Attribute("size").Value);
            string _complete = xInfo.Element("Collect") == null ? string.Empty : xInfo.Element("Collect").Value;
            string _name = xInfo.Attribute("name").Value;
            int _time = 0;

            // A missing activate or done attribute counts as true.
            bool isActivate = ListInfoItem[i].Attribute("activate") == null ? true : ListInfoItem[i].Attribute("activate").Value == "true" ? true : false;
            bool _isDone = ListInfoItem[i].Attribute("done") == null ? true : ListInfoItem[i].Attribute("done").Value == "true" ? true : false;
            string _timeStart = ListInfoItem[i].Attribute("timestart") == null ? string.Empty : ListInfoItem[i].Attribute("timestart").Value;
            string id = ListInfoItem[i].Name.ToString();
            // Reached only when a done attribute exists with a value other than "true", so
            // SetValue always has an attribute to update. The item is marked done in the XML, and
            // _time becomes 1.
            if (isActivate && !_isDone)
            {
                _isDone = true;
                ListInfoItem[i].Attribute("done").SetValue("true");
                _time = 1;
            }
            if (!_isDone || ListInfoItem[i].Parent.Name == "Other")
            {
                // The catalog time attribute is parsed with the invariant culture and multiplied
                // by 60. For example, "1.5" gives 90.
                _time = (int)(float.Parse(xInfo.Attribute("time").Value, CultureInfo.InvariantCulture) * 60f);
            }
            InfoItem prInfo = new InfoItem()
            {
                id = id,
                name = _name,
                size = _size,
                toado = _toado,
                isDone = _isDone,
                complete = _complete,
                totalTime = _time,
                isActivate = isActivate,
                timeStart = _timeStart,
                type = ListInfoItem[i].Parent.Name.ToString()
            };


            GameObject go_cell = ICTools.AddChild(this.gameObject, this.go_cell);
            go_cell.name = "[" + _toado.x + "," + _toado.y + "]";
            go_cell.transform.localPosition = ConvertToaDoToPos(_toado);

            CellCtrl cellCtrl = go_cell.GetComponent<CellCtrl>();
            MainMenuManager.ListItem.Add(cellCtrl);
            cellCtrl.element = ListInfoItem[i];
            cellCtrl.infoItem = prInfo;
            cellCtrl.toado = _toado;
            // building6 cells also join ListNest and are passed to DataManager.CheckAction.
            if (ListInfoItem[i].Name == "building6")
            {
                MainMenuManager.ListNest.Add(go_cell);
                DataManager.CheckAction(cellCtrl.element, go_cell);
            }
            DisableToadoBySize(cellCtrl.toado, cellCtrl.infoItem.size);
            PolygonCollider2D col = go_cell.GetComponent<PolygonCollider2D>();
            // Collider diamond scaled by size. Size 2 gives (0,0.5), (-1,0), (0,-0.5) and (1,0),
            // which is size world units wide and half that high.
            Vector2 v1 = new Vector2(0, 0.25f * cellCtrl.infoItem.size);
            Vector2 v2 = new Vector2(-0.5f * cellCtrl.infoItem.size, 0);
            Vector2 v3 = new Vector2(0, -0.25f * cellCtrl.infoItem.size);
            Vector2 v4 = new Vector2(0.5f * cellCtrl.infoItem.size, 0);
            Vector2[] list = new Vector2[] { v1, v2, v3, v4 };
            col.points = list;
            cellCtrl.SetSpriteInit(id);


            //time to Building, Farm, Breedingdens, Evolutiontemple;
            if (isActivate && !(ListInfoItem[i].Parent.Name == "Other" && _timeStart != string.Empty))
            {
                // Activated items get no progress bar, except Other items that carry a timestart.
                // So progress appears only for items not yet activated and for Other items that
                // have started.
                continue;
            }
            // _time is multiplied by 60 again here, so a catalog time of 1.5 reaches ShowProgress
            // as 5400.
            DataManager.ShowProgress(go_cell, cellCtrl.infoItem.complete, _time * 60, _timeStart, -_size - 2);
            // Other items show progress but never get the construction prefab.
            if (cellCtrl.infoItem.type == "Other")
            {
                continue;
            }
            GameObject go_thicong = Resources.Load<GameObject>("Prefabs/thicong");
            ICTools.AddChild(go_cell, go_thicong);
        }
        MainMenuManager.Instance.SortItemAll();

    }

    /// <summary>
    /// Marks a spot as occupied for the free-spot search. No duplicate check is made.
    /// </summary>
    private void DisableToadoBySize(ToaDo _toado, int _size)
    {
        ListDisableToaDo.Add(new InfoBasic()
        {
            toado = _toado,
            size = _size
        });
    }

    /// <summary>
    /// Gọi khi toàn bộ quá trình di chuyển đả kết thúc
    /// </summary>
    internal void ChangeDisabeToaDo(ToaDo oldToado, ToaDo newToado, int _size, bool isAdd = false)
    {
        if (!isAdd)
        {
            ListDisableToaDo.Remove(new InfoBasic()
            {
                toado = oldToado,
                size = _size
            });
        }
        ListDisableToaDo.Remove(new InfoBasic()
        {
            toado = newToado,
            size = _size
        });
    }

    /// <summary>
    /// Removes the entry only when isAdd is false. With isAdd true, the call does nothing.
    /// </summary>
    internal void RemoveToado(ToaDo toado, int _size, bool isAdd = false)
    {
        if (!isAdd)
        {
            ListDisableToaDo.Remove(new InfoBasic()
            {
                toado = toado,
                size = _size
            });
        }
    }

    /// <summary>
    /// Scans four quadrants in order: +x+y, -x+y, -x-y, then +x-y. Each runs from 0 to ±21 with x
    /// in the outer loop. A spot is free when the squared distance to every occupied entry is at
    /// least size² plus that entry's size². For example, with size 2 and one size-2 entry at (0,0),
    /// (0,2) has d² = 4, which is under 8, but (0,3) has 9, so (0,3) is returned.
    /// </summary>
    private ToaDo ToaDoEmpty(int size)
    {
        ToaDo toado = new ToaDo()
        {
            x = 0,
            y = 0
        };

        for (int i = 0; i < SizeGrid.x - 3; i++)
        {
            for (int j = 0; j < SizeGrid.y - 3; j++)
            {
                toado.x = i;
                toado.y = j;
                if (!ListDisableToaDo.Where(x => ((x.toado.x - toado.x) * (x.toado.x - toado.x) + (x.toado.y - toado.y) * (x.toado.y - toado.y) < size * size + x.size * x.size)).Any())
                {
                    return toado;
                }
            }
        }

        for (int i = 0; i > -SizeGrid.x + 3; i--)
        {
            for (int j = 0; j < SizeGrid.y - 3; j++)
            {
                toado.x = i;
                toado.y = j;
                if (!ListDisableToaDo.Where(x => ((x.toado.x - toado.x) * (x.toado.x - toado.x) + (x.toado.y - toado.y) * (x.toado.y - toado.y) < size * size + x.size * x.size)).Any())
                {
                    return toado;
                }
            }
        }

        for (int i = 0; i > -SizeGrid.x + 3; i--)
        {
            for (int j = 0; j > -SizeGrid.y + 3; j--)
            {
                toado.x = i;
                toado.y = j;
                if (!ListDisableToaDo.Where(x => ((x.toado.x - toado.x) * (x.toado.x - toado.x) + (x.toado.y - toado.y) * (x.toado.y - toado.y) < size * size + x.size * x.size)).Any())
                {
                    return toado;
                }
            }
        }

        for (int i = 0; i < SizeGrid.x - 3; i++)
        {
            for (int j = 0; j > -SizeGrid.y + 3; j--)
            {
                toado.x = i;
                toado.y = j;
                if (!ListDisableToaDo.Where(x => ((x.toado.x - toado.x) * (x.toado.x - toado.x) + (x.toado.y - toado.y) * (x.toado.y - toado.y) < size * size + x.size * x.size)).Any())
                {
                    return toado;
                }
            }
        }
        // If nothing is free, the last tested spot, (21,-21), is returned.
        return toado;
    }


    /// <summary>
    /// Places a newly bought item. It looks up the catalog node by id (Single), finds a free spot
    /// and writes a new user XML node through DataManager.InitItem. It then creates and selects the
    /// cell, marks it occupied and sets isMarket so that SetToado starts construction later.
    /// Finally it switches to MovingItem so the player can drag it.
    /// </summary>
    internal GameObject InstanceItemMarket(GameObject root, MarketItem info)
    {
        XElement node = DataManager.xDocMarket(info.type).Root.Elements().Where(x => x.Name == info.id).Single();

        int size = int.Parse(node.Attribute("size").Value);
        ToaDo _toado = ToaDoEmpty(size);
        int _time = 0;
        // Only Habitat and Building items get a build time. Every other type starts with 0.
        if (info.type == "Habitat" || info.type == "Building")
        {
            _time = (int)(float.Parse(node.Attribute("time").Value, CultureInfo.InvariantCulture) * 60f);
        }

        string _complete = node.Element("Collect") == null ? string.Empty : node.Element("Collect").Value;

        InfoItem prInfo = new InfoItem()
        {
            id = info.id,
            name = info.name,
            size = size,
            toado = _toado,
            isDone = false,
            complete = _complete,
            totalTime = _time,
            type = info.type
        };
        //Thêm data mới khởi tạo
        XElement element;
        DataManager.InitItem(prInfo, out element);
        //Tạo obj
        GameObject go_cell = ICTools.AddChild(root, this.go_cell);
        go_cell.transform.localPosition = ConvertToaDoToPos(prInfo.toado);
        Instance.ListDisableToaDo.Add(new InfoBasic() { toado = prInfo.toado, size = prInfo.size });
        MainMenuManager.go_selected = go_cell;
        CellCtrl cellCtrl = go_cell.GetComponent<CellCtrl>();
        MainMenuManager.ListItem.Add(cellCtrl);
        cellCtrl.infoItem = prInfo;
        cellCtrl.infoItem.size = size;
        cellCtrl.toado = _toado;
        cellCtrl.spritename = info.id;
        cellCtrl.SetSprite();
        cellCtrl.isMarket = true;
        cellCtrl.element = element;
        MainMenuManager.go_selected = go_cell;
        if (prInfo.type == "Decor")
        {
            // Decor gives its 5 exp as soon as it is bought, because it never goes through
            // construction or CompleteBuilding.
            MainMenuManager.Instance.CreateBonus(0, 5, 0);
        }

        PolygonCollider2D col = go_cell.GetComponent<PolygonCollider2D>();
        Vector2 v1 = new Vector2(0, 0.25f * cellCtrl.infoItem.size);
        Vector2 v2 = new Vector2(-0.5f * cellCtrl.infoItem.size, 0);
        Vector2 v3 = new Vector2(0, -0.25f * cellCtrl.infoItem.size);
        Vector2 v4 = new Vector2(0.5f * cellCtrl.infoItem.size, 0);
        Vector2[] list = new Vector2[] { v1, v2, v3, v4 };
        col.points = list;

        MainMenuManager.Instance.SetStateGame(StateGame.MovingItem);
        // Made the last sibling so the item being moved draws above the rest of the map.
        go_cell.GetComponent<RectTransform>().SetAsLastSibling();
        return go_cell;
    }

    internal void SetClearOther(InfoItem info)
    {
        // Single throws unless exactly one node matches. XElement.Add throws if the node already
        // has a timestart attribute, so call this once per node.
        XElement _node = DataManager.docUserData.Root.Element(info.type).Elements(info.id).Where(x => x.Attribute("x").Value == info.toado.x.ToString() && x.Attribute("y").Value == info.toado.y.ToString()).Single();
        _node.Add(new XAttribute("timestart", info.timeStart));
    }

    /// <summary>
    /// Finishes a job at the given coordinates. An Other node is removed from the XML; any other
    /// type is marked done and activated. Both cases grant 5 exp through CreateBonus.
    /// </summary>
    internal void CompleteBuilding(string type, int dx, int dy)
    {
        XElement xInfo = DataManager.docUserData.Root.Element(type).Elements().Where(x => x.Attribute("x").Value == dx.ToString() && x.Attribute("y").Value == dy.ToString()).Single();
        if (type == "Other")
        {
            xInfo.Remove();
        }
        else
        {
            xInfo.SetAttributeValue("done", "true");
            xInfo.SetAttributeValue("activate", "true");
        }
        MainMenuManager.Instance.CreateBonus(0, 5, 0);
    }
}
