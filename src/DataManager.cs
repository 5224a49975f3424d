/*
 * Loads the game's XML data into static documents and reads and edits those documents for the rest
 * of the game. InitData must run before anything else. For the four per-player documents (user
 * data, user, default, storage) it copies a bundled resource to the save path when no file exists
 * there, then parses the file from disk. Catalogue documents are parsed straight from resources,
 * and four of them are parsed a second time as separate market copies. The other methods find
 * elements in docUserData or docUser, change attributes or add and remove child elements in
 * memory, and only SaveData writes the per-player documents back; several methods also add egg and
 * progress-bar prefabs to scene objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Linq;
using System;
using System.Globalization;


public class DataManager : MonoBehaviour
{
    private TextAsset textData;
    /// <summary>
    /// Per-player documents: docDefault, docStorage, docUser and docUserData are read from their
    /// save paths by InitData and are the only documents SaveData writes.
    /// </summary>
    internal static XDocument docDefault;
    internal static XDocument docStorage;
    internal static XDocument docUser;
    internal static XDocument docUserData;
    /// <summary>
    /// Catalogue documents parsed from resources on every start; changes made to them are never
    /// saved.
    /// </summary>
    internal static XDocument docBuilding;
    internal static XDocument docDecor;
    internal static XDocument docDragon;
    internal static XDocument docHabitat;
    internal static XDocument docOther;
    // Data for market;
    internal static XDocument docMarketBuilding;
    /// <summary>
    /// Market copies hold their own parsed trees, so an edit to docBuilding, for instance, does not
    /// show up in docMarketBuilding.
    /// </summary>
    internal static XDocument docMarketDecor;
    internal static XDocument docMarketDragon;
    internal static XDocument docMarketHabitat;
    #region InitData
    /// <summary>
    /// Initialize data of game
    /// </summary>
    static internal void InitData()
    {
        // A missing save file is first created from the bundled resource, so the read below always
        // finds a file; an existing file is left as it is, so bundled changes do not replace a
        // player's saved data.
        if (!File.Exists(Global.pathUserData))
        {
            XDocument tempDoc = XDocument.Parse(Resources.Load<TextAsset>("Data/Local/UserData").text);
            tempDoc.Save(Global.pathUserData);
        }
        docUserData = XDocument.Parse(File.ReadAllText(Global.pathUserData));

        if (!File.Exists(Global.pathUser))
        {
            XDocument tempDoc = XDocument.Parse(Resources.Load<TextAsset>("Data/Local/User").text);
            tempDoc.Save(Global.pathUser);
        }
        docUser = XDocument.Parse(File.ReadAllText(Global.pathUser));

        if (!File.Exists(Global.pathDefault))
        {
            XDocument tempDoc = XDocument.Parse(Resources.Load<TextAsset>("Data/Local/Default").text);
            tempDoc.Save(Global.pathDefault);
        }
        docDefault = XDocument.Parse(File.ReadAllText(Global.pathDefault));

        if (!File.Exists(Global.pathStorage))
        {
            XDocument tempDoc = XDocument.Parse(Resources.Load<TextAsset>("Data/Local/Storage").text);
            tempDoc.Save(Global.pathStorage);
        }
        docStorage = XDocument.Parse(File.ReadAllText(Global.pathStorage));

        // The same resources are parsed again below; parsing twice gives two independent trees per
        // catalogue. There is no market copy of Other.
        docBuilding = XDocument.Parse(Resources.Load<TextAsset>("Data/Building").text);
        docDecor = XDocument.Parse(Resources.Load<TextAsset>("Data/Decor").text);
        docDragon = XDocument.Parse(Resources.Load<TextAsset>("Data/Dragon").text);
        docHabitat = XDocument.Parse(Resources.Load<TextAsset>("Data/Habitat").text);
        docOther = XDocument.Parse(Resources.Load<TextAsset>("Data/Other").text);

        docMarketBuilding = XDocument.Parse(Resources.Load<TextAsset>("Data/Building").text);
        docMarketDecor = XDocument.Parse(Resources.Load<TextAsset>("Data/Decor").text);
        docMarketDragon = XDocument.Parse(Resources.Load<TextAsset>("Data/Dragon").text);
        docMarketHabitat = XDocument.Parse(Resources.Load<TextAsset>("Data/Habitat").text);

    }

    #endregion

    #region Save Data
    /// <summary>
    /// Writes only the four per-player documents, so edits to catalogue or market documents last
    /// only for the session.
    /// </summary>
    static internal void SaveData()
    {
        docDefault.Save(Global.pathDefault);
        docStorage.Save(Global.pathStorage);
        docUser.Save(Global.pathUser);
        docUserData.Save(Global.pathUserData);
    }

    #endregion

    //Return XDocument when card are slected
    static internal XDocument xDoc(InfoItem info)
    {
        // Exact, case-sensitive match on the item type; any other value returns null.
        if (info.type == "Building")
        {
            return docBuilding;
        }
        else if (info.type == "Decor")
        {
            return docDecor;
        }
        else if (info.type == "Dragon")
        {
            return docDragon;
        }
        else if (info.type == "Habitat")
        {
            return docHabitat;
        }
        else if (info.type == "Other")
        {
            return docOther;
        }
        return null;
    }

    //Return XDocument when card are slected (for Market);
    static internal XDocument xDocMarket(string type)
    {
        // Same mapping over the market copies, but with no "Other" case, so "Other" returns null
        // here.
        if (type == "Building")
        {
            return docMarketBuilding;
        }
        else if (type == "Decor")
        {
            return docMarketDecor;
        }
        else if (type == "Dragon")
        {
            return docMarketDragon;
        }
        else if (type == "Habitat")
        {
            return docMarketHabitat;
        }
        return null;
    }

    //Load data of player
    static internal void LoadDataHeader(ref int level, ref int exp, ref int bac, ref int vang, ref int tao, ref int totalExp, ref int dragons, ref int farms, ref int habitats,ref int evolutionTemple,ref int breedingDens, ref string userName)
    {
        // Every value comes from the single User element; a missing attribute or text that is not
        // an integer throws.
        XElement root = docUser.Root;
        userName = root.Element("User").Attribute("name").Value;
        level = int.Parse(root.Element("User").Attribute("level").Value);
        exp = int.Parse(root.Element("User").Attribute("exp").Value);
        bac = int.Parse(root.Element("User").Attribute("bac").Value);
        tao = int.Parse(root.Element("User").Attribute("tao").Value);
        vang = int.Parse(root.Element("User").Attribute("vang").Value);
        // All the level-derived ref values are assigned before the header is reloaded.
        LoadLevel(level, ref totalExp, ref dragons, ref farms, ref habitats, ref evolutionTemple, ref breedingDens);
        HeaderManager.Instance.LoadHeader();
    }

    /// <summary>
    /// The level's exp total and the count of each kind of item it needs.
    /// </summary>
    static internal void LoadLevel(int level, ref int totalExp, ref int dragons, ref int farms, ref int habitats, ref int evolutionTemple, ref int breedingDens)
    {
        // Matching is done on text, so level 3 matches id="3" but not id="03"; Single throws when
        // no Level has that id or when more than one does.
        XElement levelElement = docUser.Root.Element("Levels").Descendants("Level").Where(x => x.Attribute("id").Value == level.ToString()).Single();
        totalExp = int.Parse(levelElement.Element("TotalExp").Value);
        dragons = int.Parse(levelElement.Element("Other").Attribute("dragons").Value);
        farms = int.Parse(levelElement.Element("Other").Attribute("farms").Value);
        habitats = int.Parse(levelElement.Element("Other").Attribute("habitats").Value);
        // evolution_temple and breeding_dens are optional and default to 0, while dragons, farms
        // and habitats must be present.
        evolutionTemple = levelElement.Element("Other").Attribute("evolution_temple") != null ? int.Parse(levelElement.Element("Other").Attribute("evolution_temple").Value) : 0;
        breedingDens = levelElement.Element("Other").Attribute("breeding_dens") != null ? int.Parse(levelElement.Element("Other").Attribute("breeding_dens").Value) : 0;
    }

    /// <summary>
    /// Same lookup as LoadLevel, but it returns only TotalExp, with the same Single rule.
    /// </summary>
    static internal int GetTotalExp(int level)
    {
        var levelElement = docUser.Root.Element("Levels").Descendants("Level").Where(x => x.Attribute("id").Value == level.ToString()).Single();
        return int.Parse(levelElement.Element("TotalExp").Value);
    }
    //Load name when player rename (out of game then get back to game)
    static internal void ChangeName(string name)
    {
        XElement root = docUser.Root;
        // Changes only the in-memory document; the new name reaches disk on the next SaveData.
        root.Element("User").Attribute("name").SetValue(name);
    }

    static internal int CountDragon()
    {
        // Descendants reaches dragons nested inside each habitat, so this is the total across all
        // habitats.
        return docUserData.Root.Element("Habitat").Descendants("Dragon").Count();

    }

    /// <summary>
    /// Save level and earns value for dragon;
    /// </summary>
    static internal void SaveInfoFeedDragon(XElement element, InfoDragon info)
    {
        // The dragon is found by its id2 text among the element's direct Dragon children; exactly
        // one must match.
        XElement temp = element.Elements("Dragon").Where(x => x.Attribute("id2").Value == info.id2).Single();
        temp.Attribute("level").SetValue(info.level);
        temp.Attribute("percent").SetValue(info.percent);
        temp.Attribute("earns").SetValue(info.earns);
        // Points docUserData at the document that holds the element; when the element came from
        // docUserData this leaves it unchanged.
        docUserData = temp.Document;
    }

    static internal List<CellCtrl> GetHabitat(XElement element, ref string idRong)
    {
        // The Action's type string acts as a set of one-character types: with types "13", habitats
        // of type "1" or "3" pass the Contains test below.
        string types = element.Element("Action").Attribute("type").Value;
        idRong = element.Element("Action").Attribute("id").Value;
        // A habitat also needs room: with limit 2 and one Dragon child it qualifies, and with two
        // it does not.
        var habit = docUserData.Root.Element("Habitat").Elements().Where(x => types.Contains(x.Attribute("type").Value) && x.Elements("Dragon").Count() < int.Parse(x.Attribute("limit").Value)).ToList();
        // Scene cells are matched to habitat elements by x and y; a habitat without a matching
        // cell adds nothing, and every cell at the same coordinates is added.
        var listItem = MainMenuManager.ListItem.Where(x => x.infoItem.type == "Habitat").ToList();
        List<CellCtrl> result = new List<CellCtrl>();
        foreach (XElement xelement in habit)
        {
            ToaDo toado = new ToaDo();
            toado.x = int.Parse(xelement.Attribute("x").Value);
            toado.y = int.Parse(xelement.Attribute("y").Value);
            for (int i = 0; i < listItem.Count; i++)
            {
                if (listItem[i].infoItem.toado.x == toado.x && listItem[i].infoItem.toado.y == toado.y)
                {
                    result.Add(listItem[i]);
                }
            }
        }
        return result;
    }

    // add dragon, Instantiate them when select a habitat (show dragons)
    static internal void SetDragon(CellCtrl cls, string idRong)
    {
        // The new Dragon takes every attribute of its catalogue entry, plus id, percent 0 and id2
        // set to the current count plus one, so a habitat holding 2 dragons gives the new one id2
        // "3".
        XElement element = new XElement("Dragon", docDragon.Root.Element(idRong).Attributes());
        int count = cls.element.Elements("Dragon").Count();
        element.Add(new XAttribute("id", idRong), new XAttribute("percent", 0), new XAttribute("id2", count + 1));
        cls.element.Add(element);
        docUserData = cls.element.Document;
        // The scene child is added after the XML change, then InitLoadCoin is sent without
        // requiring any receiver.
        ICTools.AddChild(cls.gameObject, idRong);
        cls.gameObject.SendMessage("InitLoadCoin", SendMessageOptions.DontRequireReceiver);

    }

    static internal bool Action(XElement element)
    {
        // True when the element has at least one Action child.
        return element.Element("Action") != null;
    }

    static internal int CountEvolutiontemple()
    {
        // Any activate value other than "false" counts as built; each building4 element must have
        // an activate attribute.
        return docUserData.Root.Element("Building").Descendants("building4").Where(x => x.Attribute("activate").Value != "false").Count();
    }

    static internal int CountFarm()
    {
        // Farms are the building7 and building8 elements, counted under the same activate rule.
        return docUserData.Root.Element("Building").Descendants().Where(x => (x.Name == "building7" || x.Name == "building8") && x.Attribute("activate").Value != "false").Count();
    }

    static internal int CountHabitat()
    {
        // Elements() takes only the direct children of Habitat, so Dragon elements inside habitats
        // are not counted.
        return docUserData.Root.Element("Habitat").Elements().Where(x=>x.Attribute("activate").Value != "false").Count();
    }

    static internal int CountBreedingdens()
    {
        // Breeding dens are the building5 elements, counted under the same activate rule.
        return docUserData.Root.Element("Building").Descendants("building5").Where(x=>x.Attribute("activate").Value != "false").Count();
    }


    static internal void UpgradeItem(InfoItem info, ref string nameUpgrade, ref string idUpgrade, ref int price)
    {
        // The ref values are filled only when the catalogue entry has an Upgrade child; otherwise
        // they keep the caller's values. The upgrade's name comes from the sibling catalogue
        // element whose name is the upgrade id.
        XElement element = xDoc(info).Root.Element(info.id);
        if (element.Element("Upgrade") != null)
        {
            string id = element.Element("Upgrade").Attribute("id").Value;
            idUpgrade = id;
            price = int.Parse(element.Element("Upgrade").Attribute("price").Value);
            nameUpgrade = element.Parent.Element(id).Attribute("name").Value;
        }
    }


    static internal void InitDragon(XElement element, MarketItem infoMarket, int exp, float totalTime, string timeStart)
    {
        XElement dragon = docMarketDragon.Root.Element(infoMarket.id);
        string strGems = string.Empty;
        // Gems are joined with no separator, so {1, 3} becomes "13". CompleteInitDragon splits
        // this string one character at a time, so each gem must be a single digit.
        for (int i = 0; i < infoMarket.gems.Length; i++)
        {
            strGems += infoMarket.gems[i];
        }
        // The start time is the current UTC time formatted by Global.DateTimeToString. The time
        // value is stored as given, and CheckAction multiplies it by 60 when it rebuilds the egg.
        XElement actionDragon = new XElement("Action", new XAttribute("id", infoMarket.id), new XAttribute("start", Global.DateTimeToString(DateTime.UtcNow)), new XAttribute("exp", exp), new XAttribute("time", totalTime), new XAttribute("name", infoMarket.name), new XAttribute("price", infoMarket.price), new XAttribute("type", strGems));
        element.Add(actionDragon);
        docUserData = element.Document;
    }

    static internal int getTao(InfoItem info)
    {
        // Exactly one item of this type must sit at the given coordinates, and it must have an
        // Action with a tao attribute.
        XElement action = docUserData.Root.Element(info.type).Elements().Where(x => x.Attribute("x").Value == info.toado.x.ToString() && x.Attribute("y").Value == info.toado.y.ToString()).Single();
        return int.Parse(action.Element("Action").Attribute("tao").Value);
    }

    static internal void RemoveElement(XElement element, string xName)
    {
        // An item that is not yet activated gets a fixed bonus of 10 and is marked activated and
        // done. An activated item instead has its xName child removed, after paying out that
        // child's tao and exp if they are present.
        if (element.Attribute("activate").Value != "true")
        {
            MainMenuManager.Instance.CreateBonus(0, 10, 0);
            element.Attribute("activate").SetValue("true");
            element.Attribute("done").SetValue("true");
        }
        else if (element.Element(xName) != null)
        {
            if (element.Element(xName).Attribute("tao") != null)
            {
                int tao = int.Parse(element.Element(xName).Attribute("tao").Value);
                MainMenuManager.Instance.CreateTao(tao);
            }
            if (element.Element(xName).Attribute("exp") != null)
            {
                int exp = int.Parse(element.Element(xName).Attribute("exp").Value);
                MainMenuManager.Instance.CreateBonus(0, exp, 0);
            }
            // The child is removed only after its rewards have been read.
            element.Element(xName).Remove();
        }
        docUserData = element.Document;
    }

    static internal MarketItem CompleteInitDragon(InfoItem info)
    {

        MarketItem result = new MarketItem();
        // The item is found by element name and coordinates; Single requires exactly one match,
        // and its Action is then read.
        XElement element = docUserData.Root.Element(info.type).Elements(info.id).Where(x => x.Attribute("x").Value == info.toado.x.ToString() && x.Attribute("y").Value == info.toado.y.ToString()).Single().Element("Action");
        result.price = int.Parse(element.Attribute("price").Value);
        result.id = element.Attribute("id").Value;
        string temp = element.Attribute("type").Value.Trim();
        // Each character becomes one gem, so "13" gives {1, 3}. The one-character branch gives the
        // same result as the loop, and any non-digit character throws.
        if (temp.Length == 1)
        {
            result.gems = new int[] { int.Parse(temp) };
        }
        else
        {
            result.gems = new int[temp.Length];
            for (int i = 0; i < temp.Length; i++)
            {
                result.gems[i] = int.Parse(temp.Substring(i, 1));
            }
        }

        result.name = element.Attribute("name").Value;
        return result;
    }

    static internal bool ActivateHabitat(XElement element)
    {
        // The dragon's type is read from the catalogue. The check runs opposite to GetHabitat:
        // here the habitat's type must contain the dragon's type, so habitat type "13" accepts
        // dragon type "3".
        string id = element.Element("Action").Attribute("id").Value;
        string type = docDragon.Root.Element(id).Attribute("type").Value;
        var result = docUserData.Root.Element("Habitat").Elements().Where(x => x.Attribute("type").Value.Contains(type)
            && x.Elements("Dragon").Count() < int.Parse(x.Attribute("limit").Value));
        return result.Count() > 0;
    }



    /// <summary>
    /// The new element is named after the item id and holds x and y. Habitats and buildings also
    /// start with activate and done set to "false" plus a timestamp, habitats get coin 0, and then
    /// every catalogue attribute is copied in.
    /// </summary>
    static internal void InitItem(InfoItem info, out XElement prElement)
    {
        XElement root = docUserData.Root.Element(info.type);
        XElement element = new XElement(info.id, new XAttribute("x", info.toado.x), new XAttribute("y", info.toado.y));
        if (info.type == "Habitat" || info.type == "Building")
            element.Add(new XAttribute("activate", "false"), new XAttribute("done", "false"), new XAttribute("timestart", Global.DateTimeToString(DateTime.UtcNow)));
        if (info.type == "Habitat")
            element.Add(new XAttribute("coin", 0));
        IEnumerable<XAttribute> attr = xDoc(info).Root.Element(info.id).Attributes();
        element.Add(attr);
        prElement = element;
        root.Add(element);
        docUserData = element.Document;
    }

    static internal void ShowProgress(GameObject go, string urlComplate, float totalTime, string timeStart, int piot_y)
    {
        // The pivot is (0.5, -0.5) while Init runs and is then set to the caller's vertical value
        // (-2, -3 or minus the item size in the callers shown).
        GameObject temp = ICTools.AddChild(go, Resources.Load<GameObject>("Prefabs/progress"));
        temp.GetComponent<RectTransform>().pivot = new Vector2(0.5f, -0.5f);
        ProgressItem progress = temp.GetComponent<ProgressItem>();
        progress.urlComplete = urlComplate;
        progress.TotalTime = totalTime;
        progress.startTime = timeStart;
        progress.Init();
        temp.GetComponent<RectTransform>().pivot = new Vector2(0.5f, piot_y);

    }

    static internal string GetInfoItem(InfoItem info)
    {
        // XElement.Value joins all text inside the market entry, including the text of nested
        // elements.
        XElement element = xDocMarket(info.type).Root.Element(info.id);
        return element.Value;
    }

    static internal string[] LoadInfoDragonButton(InfoItem info)
    {
        XElement root = docUserData.Root.Element(info.type).Elements(info.id).Where(x=>x.Attribute("x").Value == info.toado.x.ToString() && x.Attribute("y").Value == info.toado.y.ToString()).Single();
        int count = 0;
        // Returns null when the item holds no dragons; otherwise it returns the dragon ids in
        // document order.
        if (root.Element("Dragon") == null)
            return null;
        string[] result = new string[root.Elements("Dragon").Count()];
        foreach (XElement x in root.Elements("Dragon"))
        {
            result[count] = x.Attribute("id").Value;
            count++;
        }
        return result;
    }

    static internal void CheckAction(XElement element, GameObject go)
    {
        // Rebuilds one egg and progress bar for each Action. A stored time of "0.5" is parsed with
        // the invariant culture and becomes 30 after the multiply by 60 and the cast, and type
        // "13" picks egg sprite 1.
        if (!element.HasElements)
            return;
        foreach (XElement action in element.Elements("Action"))
        {
            int totalTime = (int)(float.Parse(action.Attribute("time").Value, CultureInfo.InvariantCulture) * 60);
            int idEgg = int.Parse(action.Attribute("type").Value.Substring(0, 1));
            string strTime = action.Attribute("start").Value;
            InitEgg(go, totalTime, strTime, idEgg);
        }
    }

    /// <summary>
    /// SetAttributeValue adds any attribute that is missing. The values stay in memory until
    /// SaveData.
    /// </summary>
    static internal void SaveValueUser(int exp, int bac, int tao, int vang, int level)
    {
        XElement user = docUser.Root.Element("User");
        user.SetAttributeValue("level", level);
        user.SetAttributeValue("exp", exp);
        user.SetAttributeValue("vang", vang);
        user.SetAttributeValue("tao", tao);
        user.SetAttributeValue("bac", bac);
    }

    static internal void InitEgg(MarketItem info, GameObject go_select)
    {
        // Starts an egg for a new purchase. The sprite comes from the first gem, the Action
        // records 10 exp and a time of 0.5, and the progress bar gets 0.5 * 60 = 30.
        GameObject egg = Resources.Load<GameObject>("Prefabs/egg");
        CellCtrl ctr = go_select.GetComponent<CellCtrl>();
        GameObject elem = ICTools.AddChild(go_select, egg);
        Sprite sp = Resources.Load<Sprite>("Images/Building/e" + info.gems[0]);
        elem.GetComponent<UnityEngine.UI.Image>().sprite = sp;
        float time = 0.5f;
        string timeStart = DateTime.UtcNow.ToString();
        InitDragon(ctr.element, info, 10, time, timeStart);
        ShowProgress(elem, ctr.infoItem.complete, time * 60, timeStart, -2);


    }

    /// <summary>
    /// Rebuilds an egg from saved values. The progress pivot is the negated size of the cell's
    /// item.
    /// </summary>
    static internal void InitEgg(GameObject go, int totalTime, string startTime, int idEgg)
    {
        GameObject egg = Resources.Load<GameObject>("Prefabs/egg");
        var info = go.GetComponent<CellCtrl>().infoItem;
        GameObject el = ICTools.AddChild(go, egg);
        Sprite sp = Resources.Load<Sprite>("Images/Building/e" + idEgg);
        el.GetComponent<UnityEngine.UI.Image>().sprite = sp;
        ShowProgress(el, info.complete, totalTime, startTime, -info.size);
    }
    static internal void ActionFarm(float time, int tao, GameObject select)
    {
        // The progress bar gets time * 60 truncated to an int, so 1.5 gives 90. The Action stores
        // the raw time together with a fixed 5 exp and the tao reward.
        string start = Global.DateTimeToString(DateTime.UtcNow);
        InfoItem info = select.GetComponent<CellCtrl>().infoItem;
        print(select);
        ShowProgress(select, info.complete, (int)(time * 60), start, -3);
        XElement action = docUserData.Root.Element(info.type).Elements(info.id).Where(x=>x.Attribute("x").Value == info.toado.x.ToString() && x.Attribute("y").Value == info.toado.y.ToString()).Single();
        XElement temp = new XElement("Action", new XAttribute("start", start), new XAttribute("exp", 5), new XAttribute("time", time), new XAttribute("tao", tao));
        print(temp);
        action.Add(temp);
    }

    static internal void CountButtonDragon(XElement element, ref int limit,ref List<InfoDragon> listInfo)
    {
        // Dragons are appended to the caller's list, which is not cleared first. Each dragon's
        // type string becomes a char array with one character per type.
        limit = int.Parse(element.Attribute("limit").Value);
        foreach (XElement x in element.Elements("Dragon"))
        {
            InfoDragon info = new InfoDragon();
            info.id2 = x.Attribute("id2").Value;
            info.idDragon = x.Attribute("id").Value;
            info.name = x.Attribute("name").Value;
            info.level = int.Parse(x.Attribute("level").Value);
            info.earns = int.Parse(x.Attribute("earns").Value);
            info.percent = float.Parse(x.Attribute("percent").Value, CultureInfo.InvariantCulture);
            info.type = x.Attribute("type").Value.ToCharArray();
            
            listInfo.Add(info);
        }
    }
}
