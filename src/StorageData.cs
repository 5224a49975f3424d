/*
 * Rebuilds the storage grid each time the object is enabled. It reads the XML at
 * Global.pathStorage, groups the children of the root's Decor element by tag name to count
 * duplicates, and lays the entries out four per row from the itemStorage prefab with Decor
 * sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

public class StorageData : MonoBehaviour
{
	public RectTransform trsContent;
    List<InfoStorage> ListInfo = new List<InfoStorage>();

    void OnEnable()
    {
        LoadGridStorage();

    }

	internal void LoadGridStorage()
    {
		// Cleared so each enable rebuilds the list from the storage file; the rows of an earlier
		// showing are removed with it.
		ListInfo.Clear();
		for (int i = 0; i < trsContent.childCount; i++)
			Destroy(trsContent.GetChild(i).gameObject);

        XDocument xDoc = XDocument.Parse(
           File.ReadAllText(Global.pathStorage)
           );

        var groups = xDoc.Root.Element("Decor").Elements().GroupBy(x => x.Name);

        foreach (var item in groups)
        {
            InfoStorage info = new InfoStorage();
            info.count = item.Count();
            info.id = item.Key.ToString();

            // The name comes from the first Decor child with this tag, so duplicates share one
            // name.
            info.name = xDoc.Root.Element("Decor").Element(info.id).Attribute("name").Value;
            ListInfo.Add(info);
        }

		int count = ListInfo.Count;
		// Rows round up, so 9 entries give 9/4 + 1 = 3 rows.
		int total = count/4+(count%4==0?0:1);

		for (int j = 0; j < total; j++) {
			
			GameObject go = ICTools.AddChild (trsContent.gameObject);

			HorizontalLayoutGroup layout = go.AddComponent<HorizontalLayoutGroup> ();
			layout.padding = new RectOffset (15, 15, 15, 15);
			layout.childForceExpandHeight = false;
			layout.childForceExpandWidth = false;


			// The last row takes only the remainder: with 9 entries, row 2 gets Min(4, 9 - 8) = 1
			// item.
			for (int i = 0; i < Mathf.Min (4, count - j*4) ; i++) {
				
				InfoStorage info = ListInfo [j*4+i];
				GameObject go_temp = ICTools.AddChild (go,Resources.Load<GameObject>("Prefabs/itemStorage"));

				Sprite sr = Resources.Load<Sprite>("Images/Decor/"+info.id);

				go_temp.transform.FindChild ("img").GetComponent<Image> ().sprite = sr;
			
				go_temp.transform.FindChild ("name").GetComponent<Text> ().text = info.name;
				go_temp.transform.FindChild ("txtCount").GetComponent<Text> ().text = info.count.ToString();


			}
		}
			// Height is 200 per row plus 100, so 3 rows give 700, and the content is moved back to
			// the origin.
			trsContent.sizeDelta = new Vector2 (550, total*200 +100);
			trsContent.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 0, 0);

		

    }
    
}
