/*
 * Grid placement marker, kept as a singleton. InitPos lays out size-by-size background tiles
 * around the chosen cell and starts SetPosBg every 0.1 s. Each tick snaps to the grid coordinate
 * under the pointer, and CheckPos tints the tiles by whether the spot is free. Setting done stops
 * the polling on the next tick, and CellCtrl reads toado when the drag is released.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class ItemMove : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it points at the last ItemMove to wake.
    /// </summary>
    internal static ItemMove Instance;
    public List<GameObject> listBg;
    public int size = 1;
    public List<GameObject> listBgEnable;
    List<ToaDo> ListToaDoBg = new List<ToaDo>();
    List<ToaDo> ListCurrentToado = new List<ToaDo>();

    /// <summary>
    /// True when the current toado passed both the bounds check and the overlap check.
    /// </summary>
    public bool changePos;

    internal ToaDo toado;

    List<InfoBasic> DictGrid;

    int count;
    /// <summary>
    /// Set from outside to end polling; SetPosBg clears it again when it stops.
    /// </summary>
    internal bool done;

    Color colorFree;
    Color colorBlocked;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Light gray marks a free spot, red a blocked one.
        colorFree = new Color(0.88235294f, 0.88235294f, 0.88235294f);
        colorBlocked = new Color(0.88235294f, 0.03921569f, 0.03921569f);
    }

    void SetPosBg()
    {
        if (done)
        {
            done = false;
            CancelInvoke("SetPosBg");
            return;
        }

        toado = InitMap.Instance.ConvertPosToToaDo();
        // The marker snaps to the coordinate rather than tracking the pointer smoothly.
        transform.localPosition = InitMap.Instance.ConvertToaDoToPos(toado);
        CheckPos(toado);
    }

    void CheckPos(ToaDo toado)
    {
        changePos = InitMap.CheckMove(toado, (int)InitMap.Instance.SizeGrid.x - 1);
        // If the bounds check fails, the tiles keep their previous color.
        if (!changePos)
            return;
        // Squared distance is compared to the sum of squared sizes. For size 2 at (5,5) against
        // size 1 at (6,6): 2 < 4+1, so blocked; at (7,6): 5 is not < 5, so free.
        changePos = !(from x in InitMap.Instance.ListDisableToaDo
                         where (x.toado.x - toado.x) * (x.toado.x - toado.x) + (x.toado.y - toado.y) * (x.toado.y - toado.y) < (size * size + x.size * x.size)
                         select x).Any();
        for(int i=0;i<listBg.Count;i++)
            listBg[i].GetComponent<Image>().color = changePos ? colorFree : colorBlocked;

    }

    ToaDo[] ArrayDisable(ToaDo toado, Vector2 _size)
    {
        int xmax = (int)_size.x;
        int ymax = (int)_size.y;

        // Covers every coordinate within size-1 of toado on each axis: a 2x2 size gives 3x3, so 9
        // entries.
        ToaDo[] arr = new ToaDo[(2 * xmax - 1) * (2 * ymax - 1)];
        int count = 0;
        for (int i = -xmax + 1; i < xmax; i++)
        {
            for (int j = -ymax + 1; j < ymax; j++)
            {
                arr[count] = new ToaDo() { x = i + toado.x, y = j + toado.y };
                count++;
            }
        }
        return arr;
    }

    internal void InitPos(CellCtrl value)
    {
        listBgEnable.Clear();
        ListToaDoBg.Clear();
        ListCurrentToado.Clear();
        toado = value.toado;
        transform.localPosition = InitMap.Instance.gameObject.transform.localPosition;
        transform.SetAsLastSibling();
        // Needs MainMenuManager.go_selected to be set, and draws the selected item above the
        // marker.
        MainMenuManager.go_selected.transform.SetAsLastSibling();
        size = value.infoItem.size;
        // A footprint of size n uses n*n tiles (1, 4 or 9), and the rest of listBg is hidden.
        int count = size * size;
        for (int i = 0; i < listBg.Count; i++)
        {
            if (i < count)
            {
                listBg[i].transform.localPosition = Vector3.zero;
                listBg[i].SetActive(true);
                listBgEnable.Add(listBg[i]);
            }
            else
                listBg[i].SetActive(false);
        }
        // Offsets exist only for 1, 4 or 9 tiles; any other count leaves ListCurrentToado empty.
        switch (listBgEnable.Count)
        {
            case 1:
                ListToaDoBg.Add(new ToaDo() { x = 0, y = 0 });
                break;
            case 4:
                ListToaDoBg.Add(new ToaDo() { x = 1, y = 0 });
                ListToaDoBg.Add(new ToaDo() { x = 0, y = 1 });
                ListToaDoBg.Add(new ToaDo() { x = -1, y = 0 });
                ListToaDoBg.Add(new ToaDo() { x = 0, y = -1 });
                for (int i = 0; i < listBgEnable.Count; i++)
                {
                    listBgEnable[i].transform.localPosition = InitMap.Instance.ConvertToaDoToPos(ListToaDoBg[i]);

                }

                break;
            case 9:
                ListToaDoBg.Add(new ToaDo() { x = 0, y = 0 });
                ListToaDoBg.Add(new ToaDo() { x = 0, y = -2 });
                ListToaDoBg.Add(new ToaDo() { x = 1, y = 1 });
                ListToaDoBg.Add(new ToaDo() { x = 2, y = 0 });
                ListToaDoBg.Add(new ToaDo() { x = 1, y = -1 });
                ListToaDoBg.Add(new ToaDo() { x = -1, y = 1 });
                ListToaDoBg.Add(new ToaDo() { x = -2, y = 0 });
                ListToaDoBg.Add(new ToaDo() { x = -1, y = -1 });
                ListToaDoBg.Add(new ToaDo() { x = 0, y = 2 });
                for (int i = 0; i < listBgEnable.Count; i++)
                {
                    listBgEnable[i].transform.localPosition = InitMap.Instance.ConvertToaDoToPos(ListToaDoBg[i]);

                }
                break;

        }
        for (int i = 0; i < ListToaDoBg.Count; i++)
        {
            // Tile offsets are turned into absolute grid coordinates around the item's cell.
            ListCurrentToado.Add(new ToaDo() { x = ListToaDoBg[i].x + value.toado.x, y = ListToaDoBg[i].y + value.toado.y });

        }

        InvokeRepeating("SetPosBg", 0, 0.1f);
    }
}
