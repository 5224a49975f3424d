/*
 * Drives the main map screen through one StateGame value and a shared static go_selected cell.
 * LateUpdate turns a mouse release over a 2D collider into a selection, unless a GUI state, an
 * open panel or isClickComplete blocks it. The Show methods swap which top-level UI groups are
 * active. SetStateGame stores the state and runs the side effects tied to it. Buying chains
 * CreateItem into BuyItem, then SelectItemInGrid, then SelectItem.EventClickBtnMove, and finally
 * Moving, so a new egg ends in MovingItem with scrolling turned off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Mouse-up handling in MainMenuManager ignores world clicks during SelectGUI, ShowFeedPanel and
/// MovingItem.
/// </summary>
public enum StateGame{None,SelectItem,View,SelectGUI,BuyItem,ShowFeedPanel,MovingItem};

public class MainMenuManager : MonoBehaviour {
	public static MainMenuManager Instance;
	public GameObject go_Market,go_Header,go_SelectItem,go_Main,go_GameControl,go_Panel,go_PanelFeed;
	public static GameObject go_selected;
	public static List<CellCtrl> ListItem = new List<CellCtrl>();
	public static List<GameObject> ListNest = new List<GameObject>();
	public StateGame state;
	public RectTransform trfContent,trfGrid;
	internal ScrollRect scroll;
	public GameObject go_itemMove;
	private GameObject go_bonus;
	public GameObject effectTao;
	public Collect collect;
	internal static bool buyDragon;
	/// <summary>
	/// Instance is set first because ShowDefault and other scripts use MainMenuManager.Instance;
	/// the parent of trfContent must carry the ScrollRect.
	/// </summary>
	void Awake()
	{
		Instance = this;
		ShowDefault();
		scroll = trfContent.parent.GetComponent<ScrollRect>();
		go_bonus = Resources.Load<GameObject>("Prefabs/Bonus");
		go_itemMove.SetActive (false);
	}
	void Start()
	{
		// Slides the map content to (0,-3) over 0.5 s when the scene opens.
		LeanTween.move(trfContent.gameObject, new Vector3(0,-3f), 0.5f);
		cls_public.ShowAdmodFull();
	}
	internal static bool isClickComplete;
	Vector2 posClick;
	void LateUpdate()
	{
		if(Input.GetKeyDown(KeyCode.S))
		{
			OnApplicationPause();
		}
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			DataManager.SaveData();
			cls_public.ExitGame();
		}
		// Records where the press started in world space, so the release can tell a tap from a
		// drag.
		if(Input.GetMouseButtonDown(0)){
			posClick = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}
		if (Input.GetMouseButtonUp(0))
		{		
			// While an item is being moved, releases are left to the moving logic and do not
			// select anything.
			if(state == StateGame.MovingItem)
				return;
			Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Collider2D col = Physics2D.OverlapPoint(pos);
			if(state == StateGame.SelectGUI || state == StateGame.ShowFeedPanel || go_Panel.activeSelf || isClickComplete)
				return;
			if (col)
			{
				Transform trans = col.transform;
				// The previous cell gets its normal sprite back before go_selected is replaced.
				if(go_selected)
					go_selected.GetComponent<CellCtrl>().SetSprite();
				go_selected = trans.gameObject;
				InitMap.audioGameSelected.Play();
				// Only a tap that moved at most 0.2 world units recenters the map on the cell; a
				// longer drag still selects it but leaves the view in place.
				if(Vector2.Distance(posClick,pos) <= 0.2f)
					MoveToTrungTam();
				SetStateGame(StateGame.SelectItem);
				CellCtrl cellctrl = trans.GetComponent<CellCtrl>();
				// A completed cell is consumed on click: its flag is cleared, ClickComplete runs,
				// and the default view returns instead of the action bar.
				if(!cellctrl.complete){
												
					cellctrl.SetSpriteSelect();
					trans.GetComponent<CellCtrl>().SetSpriteSelect();
					ShowSelectItem(trans.GetComponent<CellCtrl>().infoItem);
				}else{
					cellctrl.complete = false;
					cellctrl.ClickComplete();
					ShowDefault();
				}
			}
			else
			{
				ShowDefault();
			}
		}
	}
	void OnApplicationPause()
	{
		DataManager.SaveData();
	}
	/// <summary>
	/// isMarket true stores the BuyItem state without running its case, which calls here before
	/// selecting in the grid.
	/// </summary>
	internal void ShowDefault(bool isMarket = false)
	{
		state = isMarket == false?StateGame.View:StateGame.BuyItem;
		go_Header.SetActive(true);
		go_SelectItem.SetActive(false);
		go_Main.SetActive(true);
		go_GameControl.SetActive(true);
		go_Market.SetActive(false);
		go_PanelFeed.SetActive(false);
		// Checks for CellCtrl because go_selected can be a nest set by CreateItem.
		if(go_selected && go_selected.GetComponent<CellCtrl>())
			go_selected.GetComponent<CellCtrl>().SetSprite();
	}
	internal void MoveToTrungTam()
	{
		// Offsets the content by the cell's position so the selected cell ends near the world
		// origin.
		LeanTween.move(trfContent.gameObject, trfContent.transform.position - go_selected.transform.position , 0.5f);
	}
	internal void ShowPanelFeed()
	{
		go_Header.SetActive(false);
		go_SelectItem.SetActive(false);
		go_Main.SetActive(false);
		go_GameControl.SetActive(false);
		go_Market.SetActive(false);
		go_Panel.SetActive(false);
		go_PanelFeed.SetActive(true);
	}
	internal void ShowMarket()
	{
		go_GameControl.SetActive(false);
		SetStateGame(StateGame.SelectGUI);
		go_Header.SetActive(false);
		go_SelectItem.SetActive(false);
		go_Main.SetActive(false);
		go_GameControl.SetActive(false);
		go_PanelFeed.SetActive(false);
		go_Market.SetActive(true);
	}
	internal void ShowSelectItem(InfoItem info)
	{
		SetStateGame(StateGame.SelectItem);
		go_Header.SetActive(true);
		go_SelectItem.SetActive(true);
		go_Main.SetActive(false);
		go_GameControl.SetActive(true);
		go_PanelFeed.SetActive(false);
		go_Market.SetActive(false);
		SelectItem.Instance.SelectItembyType(info.type);
		SelectItem.Instance.txtName.text = info.name;
	}
	internal void CreateItem(MarketItem info)
	{
		// Only the first nest with no children receives the egg; if every nest is occupied,
		// nothing is bought and the state stays the same.
		for (int i = 0; i < ListNest.Count; i++) {
			if(ListNest[i].transform.childCount == 0){	
				go_selected = ListNest[i];
				DataManager.InitEgg(info,ListNest[i]);
				SetStateGame(StateGame.BuyItem);	
				break;
			}
		}
	}
	/// <summary>
	/// The state is stored before the switch, so the chained calls read it. BuyItem and MovingItem
	/// both dereference go_selected, so it must be set first.
	/// </summary>
	public void SetStateGame(StateGame _state)
	{
		state = _state;
		switch (_state) {
		case StateGame.None:
			if(go_selected)
				go_selected.GetComponent<CellCtrl>().SetSprite();
			break;
		case StateGame.SelectItem:

			break;
		case StateGame.View:

			break;
		case StateGame.SelectGUI:

			break;
		case StateGame.BuyItem:
			// ShowDefault(true) writes BuyItem directly instead of calling back here, which avoids
			// recursion.
			ShowDefault(true);
			SelectItemInGrid();
			break;
		case StateGame.ShowFeedPanel:
			ShowPanelFeed();
			break;
		case StateGame.MovingItem:
			go_selected.GetComponent<CellCtrl>().SetSpriteSelect();
			ShowSelectItem(go_selected.GetComponent<CellCtrl>().infoItem);
			LeanTween.move(trfContent.gameObject, trfContent.transform.position - go_selected.transform.position , 0.5f);
			SelectItem.Instance.EventClickBtnMove();
			break;
		}
	}
	internal void SellItem()
	{
		InfoItem info = go_selected.GetComponent<CellCtrl>().infoItem;
		string prPrice =  XDocument.Parse(Resources.Load<TextAsset>("Data/Market/" + info.type).text).Root.Elements(info.id).Single().Attribute("price").Value;
	}
	/// <summary>
	/// Moves the cell to the last sibling so it draws on top, locks the ScrollRect, fades the cell
	/// to 40% alpha and attaches the ItemMove helper to it.
	/// </summary>
	internal void Moving()
	{
		go_selected.transform.SetAsLastSibling();
		scroll.horizontal = false;
		scroll.vertical = false;
		state = StateGame.MovingItem;
		go_selected.GetComponent<Image>().color = new Color(1f,1f,1f,0.4f);
		CellCtrl cell = go_selected.GetComponent<CellCtrl>();
		cell.move = true;
		go_itemMove.SetActive (true);
		go_itemMove.GetComponent<ItemMove>().InitPos(cell);
	}
	internal void SortItemAll()
	{
		go_itemMove.SetActive(false);
		go_itemMove.GetComponent<ItemMove>().done = false;
		// The key y*100+x orders by row, then column, while x stays below 100. Because each cell
		// is moved to first in ascending order, (1,2)=201 ends up after (3,5)=503 and draws over
		// it.
		List<CellCtrl> list = ListItem.OrderBy(x => x.toado.y*100 + x.toado.x).ToList();
		for (int i = 0; i < list.Count; i++) {
			list[i].transform.SetAsFirstSibling();
		}

	}
	internal void SetOder(Transform trans , ToaDo _toado)
	{
		// For toado (2,3) this gives sibling index 203.
		int _index = _toado.x*100 + _toado.y;
		trans.SetSiblingIndex(_index);

	}
	void SelectItemInGrid()
	{
		go_selected.GetComponent<CellCtrl>().SetSprite();
		LeanTween.move(trfContent.gameObject, trfContent.transform.position - go_selected.transform.position , 0.5f);
		SetStateGame(StateGame.SelectItem);
		go_selected.GetComponent<CellCtrl>().SetSpriteSelect();
		ShowSelectItem(go_selected.GetComponent<CellCtrl>().infoItem);
		SelectItem.Instance.EventClickBtnMove();
		
	}
	internal void ShowPanel(Panel prPanel)
	{
		// The SelectGUI state, and go_Panel becoming active at the end, both make LateUpdate
		// ignore world clicks while the panel is shown.
		SetStateGame(StateGame.SelectGUI);
		PanelManager panel = go_Panel.GetComponent<PanelManager>();
		panel.statePanel = prPanel;
		switch (prPanel) {
		case Panel.Plant:
			panel.PanelPlant.transform.localScale = Vector3.zero;
			LeanTween.scale(panel.PanelPlant, Vector3.one,0.7f);
			break;
		case Panel.Info:
			panel.PanelInfo.transform.localScale = Vector3.zero;
			LeanTween.scale(panel.PanelInfo, Vector3.one,0.7f);
			break;
		case Panel.Upgrade:
			panel.PanelUpgrade.transform.localScale = Vector3.zero;
			PanelUpgrade pu = panel.GetComponent<PanelUpgrade>();
			InfoItem _info = MainMenuManager.go_selected.GetComponent<CellCtrl>().infoItem;
			string url = string.Empty;
			// UpgradeItem fills the name, the image file name and the price through ref
			// parameters, and the sprite is then loaded from Images/<type>/<that name>.
			DataManager.UpgradeItem(_info,ref pu.prNameItem,ref url,ref pu.prPrice);
			string _url = "Images/"+_info.type+"/"+url;
			pu.prSprite = Resources.Load<Sprite>(_url);
			pu.img.sprite = pu.prSprite;
			pu.txtPrice.text = pu.prPrice.ToString();
			pu.txtNameItem.text = pu.prNameItem;
			LeanTween.scale(panel.PanelUpgrade, Vector3.one,0.7f);
			break;
		case Panel.Ready:
			panel.PanelReady.transform.localScale = Vector3.zero;
			LeanTween.scale(panel.PanelReady, Vector3.one,0.7f);
			break;
		case Panel.InfoItem:
			panel.PanelInfoItem.transform.localScale = Vector3.zero;
			LeanTween.scale(panel.PanelInfoItem, Vector3.one,0.7f);
			break;
		}
		go_Panel.SetActive(true);
	}
	internal void CreateBonus(int coin , int exp ,int vang = 0)
	{
		GameObject go = ICTools.AddChild(this.gameObject,go_bonus);
		go.GetComponent<Bonus>().Init(coin,exp,vang);
	}
	internal void CreateTao(int tao)
	{
		effectTao.SetActive(true);
		Text txtTao = effectTao.GetComponentInChildren<Text>();
		ParticleSystem par = effectTao.GetComponentInChildren<ParticleSystem>();
		par.Play();
		txtTao.text = "+" + tao;
		effectTao.transform.position = go_selected.transform.position;
		txtTao.transform.position = Vector3.zero;
		// The text starts at world zero and waits 1 s, then flies to (1.25, 2.15) over 1 s; only
		// after that does the header counter change by tao.
		LeanTween.move(txtTao.gameObject,new Vector3(1.25f,2.15f,0),1f).setDelay(1f).setOnComplete(()=>{
			effectTao.SetActive(false);
			HeaderManager.Instance.ChangeTao(tao);
		});
	}
}
