/*
 * Builds in code the objects and prefabs that the scripts' fields point at, before Game calls
 * Engine.Load. Build registers the prefabs first, then makes the camera, the map grid and the
 * canvas children. Each canvas builder gets the canvas to parent under and the MainMenuManager
 * whose fields it fills. Objects are named as the fields that hold them, since Game finds and
 * clicks by object name or by the text under a button. The panels, dialogs, selection strip and
 * storage start inactive, and panel bodies start scaled to zero, so Game treats them as hidden
 * until a script opens them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the scene and the prefabs hold: the objects the scripts' public fields
/// point at, named as those fields, and the prefabs the scripts load by path.
/// </summary>
public static class Scene
{
	/// <summary>
	/// The object is parented before its active flag is set, and SetParent with false keeps its
	/// local position, rotation and scale rather than its world ones. Game searches from active
	/// roots and only visible objects, so an object made inactive hides everything under it.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

	/// <summary>
	/// The text defaults to empty, and Game prints and matches only enabled, non-empty texts, so
	/// such a field shows nothing until a script fills it.
	/// </summary>
	static Text Txt(GameObject parent, string name, string text = "")
	{
		Text t = Add<Text>(Obj(name, parent));
		t.text = text;
		return t;
	}

	static Image Img(GameObject parent, string name) { return Add<Image>(Obj(name, parent)); }

	/// <summary>
	/// The label is a child Text named label. Game.Click matches a button by its object name, by
	/// all its visible non-empty texts joined with spaces, or by any one of those texts.
	/// Game.ShowUi prints a Text whose parent is a Button inside that button's line. A button made
	/// without a label can be clicked only by its name.
	/// </summary>
	static Button Btn(GameObject parent, string name, string label = null)
	{
		GameObject go = Obj(name, parent);
		Add<Image>(go);
		if (label != null) Txt(go, "label", label);
		return Add<Button>(go);
	}

	/// <summary>A panel body: a child scaled to zero, as the panels start.</summary>
	static GameObject Body(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		// Game.Visible rejects any object with a zero x or y scale on itself or on an ancestor, so
		// nothing in the body is found, clicked or shown until it is scaled up.
		go.transform.localScale = Vector3.zero;
		return go;
	}

	/// <summary>
	/// Children are numbered from one: a count of 4 gives gem1 to gem4. The holder's Transform is
	/// returned.
	/// </summary>
	static Transform Gems(GameObject parent, string name, int count)
	{
		GameObject go = Obj(name, parent);
		for (int i = 0; i < count; i++) Img(go, "gem" + (i + 1));
		return go.transform;
	}

	public static void Build()
	{
		// These register the paths read through Resources.Load, such as Prefabs/dragon in
		// ICTools.AddChild.
		Prefabs();
		GameObject cam = Obj("Main Camera");
		Add<Camera>(cam);
		Add<Public>(cam);

		// The map: a scroll view whose content holds the grid of items.
		GameObject scrollView = Obj("Map");
		Add<ScrollRect>(scrollView);
		GameObject content = Obj("Content", scrollView);
		GameObject grid = Obj("Grid", content);
		Add<AudioSource>(grid);
		Add<InitMap>(grid);
		GameObject itemMove = Obj("ItemMove", grid);
		ItemMove move = Add<ItemMove>(itemMove);
		// The nine images bg0 to bg8 go into listBg. listBgEnable starts empty, and Game.ShowMove
		// calls a move blocked only when an image in it has green under 0.5, so while it is empty
		// a move reads free.
		move.listBg = new List<GameObject>();
		move.listBgEnable = new List<GameObject>();
		for (int i = 0; i < 9; i++) move.listBg.Add(Img(itemMove, "bg" + i).gameObject);

		GameObject canvas = Obj("Canvas");
		GameObject menu = Obj("MainMenu", canvas);
		MainMenuManager mm = Add<MainMenuManager>(menu);
		// These casts, like the later ones to RectTransform, throw InvalidCastException unless the
		// transform is a RectTransform.
		mm.trfContent = (RectTransform)content.transform;
		mm.trfGrid = (RectTransform)grid.transform;
		mm.go_itemMove = itemMove;

		// Header.
		GameObject header = mm.go_Header = Obj("Header", canvas);
		HeaderManager hm = Add<HeaderManager>(header);
		hm.txtLevel = Txt(header, "txtLevel");
		hm.txtBac = Txt(header, "txtBac");
		hm.txtVang = Txt(header, "txtVang");
		hm.txtTao = Txt(header, "txtTao");
		hm.btnExp = Btn(header, "btnExp");
		// imgExp is an Image, not a Text, so it adds nothing to btnExp's label in Game.
		hm.imgExp = Img(hm.btnExp.gameObject, "imgExp");

		// Main menu buttons and the storage view.
		GameObject main = mm.go_Main = Obj("Main", canvas);
		MainCtrl mc = Add<MainCtrl>(main);
		mc.btnMarket = Btn(main, "btnMarket", "Market");
		mc.btnStorage = Btn(main, "btnStorage", "Storage");
		// Storage starts inactive, so Game finds nothing in it, content included, until a script
		// activates it.
		GameObject storage = mc.go_Storage = Obj("Storage", main, false);
		Add<StorageData>(storage).trsContent = (RectTransform)Obj("content", storage).transform;
		mm.go_GameControl = Obj("GameControl", canvas);

		SelectItemStrip(canvas, mm);
		Panels(canvas, mm);
		FeedPanel(canvas, mm);
		Market(canvas, mm);

		GameObject next = Obj("NextLevel", canvas);
		NextLevel nl = Add<NextLevel>(next);
		nl.txtLevel = Txt(next, "txtLevelUp", "Level up!");
		nl.particle = Add<ParticleSystem>(Obj("particle", next));

		GameObject effect = mm.effectTao = Obj("EffectTao", canvas, false);
		Txt(effect, "txtTao");
		Add<ParticleSystem>(Obj("particle", effect));
	}

	static void SelectItemStrip(GameObject canvas, MainMenuManager mm)
	{
		GameObject strip = mm.go_SelectItem = Obj("SelectItem", canvas, false);
		SelectItem si = Add<SelectItem>(strip);
		si.txtName = Txt(strip, "txtName");
		GameObject buttons = Obj("Buttons", strip);
		si.trsButtons = buttons.transform;
		si.btnMove = Btn(buttons, "btnMove", "Move");
		si.btnInfo = Btn(buttons, "btnInfo", "Info");
		// txtPrice comes before the Finish label. Once a price is set, the joined label becomes
		// the price, then Finish. Click still finds the button by Finish through the match on a
		// single text.
		si.btnFinish = Btn(buttons, "btnFinish");
		Txt(si.btnFinish.gameObject, "txtPrice");
		Txt(si.btnFinish.gameObject, "label", "Finish");
		si.btnAddEgg = Btn(buttons, "btnAddEgg", "Add Egg");
		si.btnPlant = Btn(buttons, "btnPlant", "Plant");
		si.btnSell = Btn(buttons, "btnSell", "Sell");
		si.btnUpgrade = Btn(buttons, "btnUpgrade", "Upgrade");
		si.btnDone = Btn(buttons, "btnDone", "Done");
		si.btnClear = Btn(buttons, "btnClear", "Clear");
		Txt(si.btnClear.gameObject, "txtCoin");
		si.btnCollect = Btn(buttons, "btnCollect", "Collect");
		// Collect sits on btnCollect itself, and its txtCoin is wired through mm.collect.
		// btnClear's txtCoin is held by no field.
		mm.collect = Add<Collect>(si.btnCollect.gameObject);
		mm.collect.txtCoin = Txt(si.btnCollect.gameObject, "txtCoin");
	}

	static void Panels(GameObject canvas, MainMenuManager mm)
	{
		// While this layer is active, Game.Layer returns it and Click picks only buttons under it.
		// Any other matching button is reported as covered.
		GameObject panel = mm.go_Panel = Obj("Panel", canvas, false);
		PanelManager pm = Add<PanelManager>(panel);
		// backdrop has no label, so Click reaches it only by its name.
		pm.panel = Btn(panel, "backdrop");

		GameObject plant = pm.PanelPlant = Body("PanelPlant", panel);
		// Each panel script sits on the Panel object, not on its body. Its fields point into the
		// body, which PanelManager also holds.
		PanelPlant pp = Add<PanelPlant>(panel);
		pp.trs_panelPlant = plant.transform;
		pp.btnExit = Btn(plant, "btnExit", "X");
		// Click compares the whole rest of the command line with a label, so click Wheat: 30 bac,
		// 30 s, +6 tao presses btnPlant1.
		pp.btnPlant1 = Btn(plant, "btnPlant1", "Wheat: 30 bac, 30 s, +6 tao");
		pp.btnPlant2 = Btn(plant, "btnPlant2", "Corn: 120 bac, 3 min, +20 tao");
		pp.btnPlant3 = Btn(plant, "btnPlant3", "Pumpkin: 650 bac, 10 min, +50 tao");

		GameObject info = pm.PanelInfo = Body("PanelInfo", panel);
		PanelInfo pi = Add<PanelInfo>(panel);
		pi.trs_panelInfo = info.transform;
		pi.txtName = Txt(Obj("NameBox", info), "txtName");
		// btnChange goes under NameBox, the parent of txtName.
		pi.btnChange = Btn(pi.txtName.transform.parent.gameObject, "btnChange", "Change");
		// RenameBox starts inactive. Game.Type finds inputName only while it is visible, so until
		// then type inputName prints nothing named inputName.
		GameObject rename = Obj("RenameBox", info, false);
		pi.inputName = Add<InputField>(Obj("inputName", rename));
		// Placeholder is an empty Text, and Game shows it only if a script gives it text.
		Txt(pi.inputName.gameObject, "Placeholder");
		pi.btnOk = Btn(rename, "btnOk", "OK");
		pi.txtLevel = Txt(info, "txtLevel");
		pi.txtExp = Txt(info, "txtExp");
		pi.txtDragons = Txt(info, "txtDragons");
		pi.txtFarms = Txt(info, "txtFarms");
		pi.txtHabitats = Txt(info, "txtHabitats");
		pi.txtEvolutionTemple = Txt(info, "txtEvolutionTemple");
		pi.txtBreedingDens = Txt(info, "txtBreedingDens");
		pi.btnExit = Btn(info, "btnExit", "X");

		GameObject upgrade = pm.PanelUpgrade = Body("PanelUpgrade", panel);
		PanelUpgrade pu = Add<PanelUpgrade>(panel);
		pu.trs_panelUpgrade = upgrade.transform;
		pu.img = Img(upgrade, "img");
		pu.txtNameItem = Txt(upgrade, "txtNameItem");
		pu.txtPrice = Txt(upgrade, "txtPrice");
		pu.btnUpgrade = Btn(upgrade, "btnUpgrade", "Upgrade");
		pu.btnCancel = Btn(upgrade, "btnCancel", "Cancel");

		GameObject ready = pm.PanelReady = Body("PanelReady", panel);
		PanelReady pr = Add<PanelReady>(panel);
		pr.txtMsg = Txt(ready, "txtMsg", "Your egg has hatched!");
		pr.img = Img(ready, "img");
		pr.trsGems = Gems(ready, "gems", 4);
		pr.btnSell = Btn(ready, "btnSell", "Sell");
		pr.btnHabitat = Btn(ready, "btnHabitat", "Habitat");

		GameObject infoItem = pm.PanelInfoItem = Body("PanelInfoItem", panel);
		PanelInfoItem pii = Add<PanelInfoItem>(panel);
		pii.trs_PanelInfoItem = infoItem.transform;
		pii.txtName = Txt(infoItem, "txtName");
		pii.img = Img(infoItem, "img");
		pii.txtInfo = Txt(infoItem, "txtInfo");
		pii.btnExit = Btn(infoItem, "btnExit", "X");
	}

	static void FeedPanel(GameObject canvas, MainMenuManager mm)
	{
		// Game.Layer never returns this panel, so while it is open Click can still press matching
		// buttons outside it.
		GameObject feed = mm.go_PanelFeed = Obj("PanelFeed", canvas, false);
		PanelFeedDragon pf = Add<PanelFeedDragon>(feed);
		pf.Habitat = Obj("Habitat", feed);
		GameObject dragon = Obj("dragon", feed);
		// Game.ShowUi prints this object as a dragon line with its skin and animation names.
		pf.skeletonAnimation = Add<SkeletonAnimation>(dragon);
		pf.txtNameDragon = Txt(feed, "txtNameDragon");
		pf.txtLevelDragon = Txt(feed, "txtLevelDragon");
		pf.trsGems = Gems(feed, "gems", 4);
		pf.txtCoin = Txt(feed, "txtCoin");
		pf.txtTotalTao = Txt(feed, "txtTotalTao");
		pf.txtFeedUnit = Txt(feed, "txtFeedUnit");
		// value is an Image, and Game prints a bar line for any Image whose fillAmount is under 1.
		pf.trsValue = Img(feed, "value").transform;
		pf.trsTao = Obj("trsTao", feed).transform;
		pf.tao = Img(feed, "tao").gameObject;
		pf.eff = Add<ParticleSystem>(Obj("eff", feed));
		pf.btnFeed = Btn(feed, "btnFeed", "Feed");
		pf.btnSell = Btn(feed, "btnSell", "Sell");
		pf.btnExit = Btn(feed, "btnExit", "X");
	}

	static void Market(GameObject canvas, MainMenuManager mm)
	{
		GameObject market = mm.go_Market = Obj("Market", canvas);
		MarketManager mk = Add<MarketManager>(market);
		// Both components sit on Market, and below they are given one shared content
		// RectTransform.
		LoadDataManager ld = Add<LoadDataManager>(market);
		ld.txtBac = Txt(market, "txtBac");
		ld.txtVang = Txt(market, "txtVang");
		mk.btnDragon = Btn(market, "btnDragon", "Dragon");
		mk.btnHabitats = Btn(market, "btnHabitats", "Habitats");
		mk.btnBuilding = Btn(market, "btnBuilding", "Building");
		mk.btnDecor = Btn(market, "btnDecor", "Decor");
		mk.btnExpand = Btn(market, "btnExpand", "Expand");
		mk.select1 = Img(market, "select1");
		GameObject tab2 = mk.go_Tab2 = Obj("Tab2", market);
		mk.select2 = Img(tab2, "select2");
		mk.btnAll = Btn(tab2, "btnAll", "All");
		// The six gem filter buttons have no label, so Click must name them btnGem1 to btnGem6.
		mk.btnGem1 = Btn(tab2, "btnGem1");
		mk.btnGem2 = Btn(tab2, "btnGem2");
		mk.btnGem3 = Btn(tab2, "btnGem3");
		mk.btnGem4 = Btn(tab2, "btnGem4");
		mk.btnGem5 = Btn(tab2, "btnGem5");
		mk.btnGem6 = Btn(tab2, "btnGem6");
		GameObject scroll = Obj("ScrollView", market);
		mk.transScrollView = (RectTransform)scroll.transform;
		mk.content = ld.content = (RectTransform)Obj("content", scroll).transform;
		mk.btnExit = Btn(market, "btnExit", "X");

		// BuyItem starts inactive. While it is active and the panel layer is not, Game.Layer
		// returns it, so the market buttons outside it report covered.
		GameObject buy = mk.go_BuyItem = Obj("BuyItem", market, false);
		BuyItemManager bi = Add<BuyItemManager>(buy);
		GameObject dialog = Obj("Dialog", buy);
		bi.img = Img(dialog, "img");
		bi.txtname = Txt(dialog, "txtname");
		bi.txtInfo = Txt(dialog, "txtInfo");
		bi.txtEarn = Txt(dialog, "txtEarn");
		bi.Gem = Gems(dialog, "Gem", 4).gameObject;
		bi.imgCoin = Img(dialog, "imgCoin");
		bi.txtCoin = Txt(dialog, "txtCoin");
		bi.btnBuy = Btn(dialog, "btnBuy", "Buy");
		bi.btnExit = Btn(dialog, "btnExit", "X");
	}

	static void Prefabs()
	{
		// Game.ShowItem reads the sprite and colour from the cell's Image, so the prefab must
		// carry one. CellCtrl's Dragons list starts empty rather than null.
		GameObject cell = Obj("cell");
		Add<Image>(cell);
		Add<PolygonCollider2D>(cell);
		Add<CellCtrl>(cell).Dragons = new List<GameObject>();
		Resources.Register("Prefabs/cell", cell);

		// The bar Image has the same name as the prefab root, progress. Game.ShowItem lists any
		// ProgressItem object in a map item as countdown.
		GameObject progress = Obj("progress");
		ProgressItem pi = Add<ProgressItem>(progress);
		pi.progress = Img(progress, "progress");
		pi.txtTime = Txt(progress, "txtTime");
		Resources.Register("Prefabs/progress", progress);

		GameObject complete = Obj("complete");
		Add<Image>(complete);
		// complete has no label. Inside a map item, Game.ShowItem lists it as a button under its
		// object name.
		Add<Button>(complete);
		Resources.Register("Prefabs/complete", complete);

		GameObject bonus = Obj("Bonus");
		Bonus b = Add<Bonus>(bonus);
		b.txtCoin = Txt(bonus, "txtCoin");
		b.txtExp = Txt(bonus, "txtExp");
		b.txtVang = Txt(bonus, "txtVang");
		b.effCoin = Add<ParticleSystem>(Obj("effCoin", bonus));
		b.effExp = Add<ParticleSystem>(Obj("effExp", bonus));
		b.effVang = Add<ParticleSystem>(Obj("effVang", bonus));
		// This curve is empty, and the LeanTween stub's setEase ignores any curve anyway.
		b.ease = new AnimationCurve();
		Resources.Register("Prefabs/Bonus", bonus);

		GameObject egg = Obj("egg");
		Add<Image>(egg);
		Resources.Register("Prefabs/egg", egg);

		GameObject thicong = Obj("thicong");
		Add<Image>(thicong);
		Resources.Register("Prefabs/thicong", thicong);

		GameObject itemMarket = Obj("itemMarket");
		Add<Button>(itemMarket);
		ButtonItemMarket bim = Add<ButtonItemMarket>(itemMarket);
		bim.img = Img(itemMarket, "img");
		bim.txtName = Txt(itemMarket, "txtName");
		bim.imgCoin = Img(itemMarket, "imgCoin");
		bim.txtCoin = Txt(itemMarket, "txtCoin");
		bim.gems = Gems(itemMarket, "gem", 3);
		Resources.Register("Prefabs/itemMarket", itemMarket);

		GameObject itemStorage = Obj("itemStorage");
		Add<Button>(itemStorage);
		ButtonItemStorage bis = Add<ButtonItemStorage>(itemStorage);
		bis.img = Img(itemStorage, "img");
		// The Text object is named name, though it fills txtName.
		bis.txtName = Txt(itemStorage, "name");
		bis.txtCount = Txt(itemStorage, "txtCount");
		Resources.Register("Prefabs/itemStorage", itemStorage);

		GameObject btnDragon = Obj("btnDragon");
		Add<Image>(btnDragon);
		Add<Button>(btnDragon);
		ButtonDragon bd = Add<ButtonDragon>(btnDragon);
		bd.imgDragon = Img(btnDragon, "imgDragon");
		bd.level = Txt(btnDragon, "level");
		Resources.Register("Prefabs/btnDragon", btnDragon);

		GameObject dragon = Obj("dragon");
		// ICTools.AddChild copies this prefab and sets the SkeletonAnimation skin to the dragon
		// id.
		Add<SkeletonAnimation>(dragon);
		Add<DragonCtrl>(dragon);
		Resources.Register("Prefabs/dragon", dragon);
	}
}
