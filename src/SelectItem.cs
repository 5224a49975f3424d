/*
 * Runs the action bar for the cell in MainMenuManager.go_selected. SelectItembyType chooses which
 * buttons to show from the item type and its XML element. SetButtons lays them out in a row. Most
 * button listeners switch MainMenuManager to SelectGUI before acting, so the release of the same
 * click is not treated as a map selection. A once-a-second ExeFinish invoke counts down the
 * remaining time and turns it into the vang cost that the Finish button charges.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Linq;
using System.Collections.Generic;
using System;
using System.Globalization;

public class SelectItem : MonoBehaviour {
	public static SelectItem Instance;
	public Button btnMove, btnInfo, btnFinish, btnAddEgg, btnPlant, btnSell, btnUpgrade, btnDone, btnClear, btnCollect;
	public Text txtName;
	/// <summary>
	/// Dragon buttons created for habitats are kept here and reused on later selections instead of
	/// being created again.
	/// </summary>
	private List<Button> listBtnDragon=new List<Button>();
	/// <summary>
	/// Set when an Other item is selected, then read by ClearOther; it is not reset if the price
	/// text fails to parse.
	/// </summary>
	private int price;
	private float time;
	private int vang;
	public Transform trsButtons;
	void Awake()
	{
		Instance = this;
		btnDone.gameObject.SetActive (false);
		btnClear.gameObject.SetActive (false);

	}
	void Start()
	{
		btnMove.onClick.AddListener (() => {
			EventClickBtnMove();
		});
		btnInfo.onClick.AddListener (()=>{
			MainMenuManager.Instance.SetStateGame(StateGame.SelectGUI);
			MainMenuManager.Instance.ShowPanel(Panel.InfoItem);
		});
		btnFinish.onClick.AddListener (()=>{
			MainMenuManager.Instance.SetStateGame(StateGame.SelectGUI);
			// Charges the vang value that ExeFinish last computed, then lets the progress object
			// finish its countdown.
			HeaderManager.Instance.ChangeVang(-vang);
			MainMenuManager.go_selected.GetComponentInChildren<ProgressItem>().setCountDown();
			MainMenuManager.Instance.SetStateGame(StateGame.SelectItem);
		});
		btnAddEgg.onClick.AddListener (()=>{
			MainMenuManager.Instance.SetStateGame(StateGame.SelectGUI);
			MainMenuManager.Instance.ShowMarket();
		});
		btnPlant.onClick.AddListener (()=>{
			MainMenuManager.Instance.SetStateGame(StateGame.SelectGUI);
			MainMenuManager.Instance.ShowPanel(Panel.Plant);
		});
		btnSell.onClick.AddListener (()=>{
			MainMenuManager.Instance.SetStateGame(StateGame.SelectGUI);
			MainMenuManager.Instance.SellItem();
		});
		btnUpgrade.onClick.AddListener (()=>{
			MainMenuManager.Instance.SetStateGame(StateGame.SelectGUI);
			MainMenuManager.Instance.ShowPanel(Panel.Upgrade);


		});
		btnCollect.onClick.AddListener (()=>{
			MainMenuManager.Instance.SetStateGame(StateGame.SelectGUI);
			MainMenuManager.go_selected.GetComponent<CellCtrl>().CollectBac();
			MainMenuManager.Instance.SetStateGame(StateGame.SelectItem);

		});
		btnDone.onClick.AddListener (()=>{
			MainMenuManager.Instance.SetStateGame(StateGame.SelectGUI);
			for (int i = 0; i < trsButtons.childCount; i++) {
				trsButtons.GetChild(i).gameObject.SetActive(true);
			}
			txtName.enabled = true;
			btnDone.gameObject.SetActive(false);	
			// Restores the action bar hidden by EventClickBtnMove and hands the moved cell to
			// InitMap.SetToado.
			InitMap.Instance.SetToado(MainMenuManager.go_selected.GetComponent<CellCtrl>());
		});
		btnClear.onClick.AddListener (()=>{
			MainMenuManager.Instance.SetStateGame(StateGame.SelectGUI);
			ClearOther();
		});
	}
	internal void EventClickBtnMove()
	{
		// Setting SelectGUI first stops LateUpdate from selecting on this click; Moving then
		// switches the state to MovingItem.
		MainMenuManager.Instance.SetStateGame(StateGame.SelectGUI);
		for (int i = 0; i < trsButtons.childCount; i++) {
			trsButtons.GetChild(i).gameObject.SetActive(false);
		}
		txtName.enabled = false;
		btnDone.gameObject.SetActive(true);	
		MainMenuManager.Instance.Moving();
	}
	internal void SelectItembyType(string type)
	{
		// Any countdown still running from the last selection is stopped, so only one ExeFinish
		// repeats at a time.
		if (IsInvoking ("ExeFinish")) {
			CancelInvoke("ExeFinish");
		}
		CellCtrl cell = MainMenuManager.go_selected.GetComponent<CellCtrl>();
		switch (type) {
			case "Building":
				// An activate value of "false" sends the item into the countdown branch with Move
				// and Finish instead of its normal actions.
				if(cell.element.Attribute("activate").Value != "false"){
				switch(cell.infoItem.id){
				case "building7":
				case "building8":
					if(DataManager.Action(cell.element)){
						SetButtons(btnMove, btnInfo,btnUpgrade);
					}else{
						SetButtons(btnMove, btnInfo,btnPlant,btnUpgrade);
					}
					break;
				case "building6":
					if(DataManager.Action(cell.element)){
						TimeSpan t = DateTime.UtcNow - DateTime.Parse(cell.element.Element("Action").Attribute("start").Value);
						// The time attribute is multiplied by 60. With time "30" the total is 1800
						// s, and a start 1900 s ago leaves -100, which opens the Ready panel.
						float totaltime = float.Parse(cell.element.Element("Action").Attribute("time").Value, CultureInfo.InvariantCulture) * 60;
						if((totaltime - (int)t.TotalSeconds)<=0){
							MainMenuManager.Instance.ShowPanel(Panel.Ready);
						}else{
							SetButtons(btnMove, btnInfo);
						}
					}else{
						SetButtons(btnMove, btnInfo,btnAddEgg);
					}
					break;
				default:				
					SetButtons(btnMove, btnInfo);
					break;
				}
				}else{
					// A bought item still being placed has no countdown yet.
					time = cell.GetComponentInChildren<ProgressItem>() ? cell.GetComponentInChildren<ProgressItem>().getCountDown() : 0;
					InvokeRepeating("ExeFinish",0,1f);
					SetButtons(btnMove, btnFinish);
				}
				break;
			case "Decor":
				SetButtons(btnMove, btnInfo);
				break;
			case "Other":
				string textData = Resources.Load<TextAsset>("Data/Other").text;
				XDocument xDoc = XDocument.Parse(textData);
				string price = xDoc.Root.Element(cell.infoItem.id).Attribute("price").Value;
				// With no child, there is no progress object yet, so Clear is offered. Once
				// ClearOther adds the progress child, the same cell shows Finish instead.
				if(MainMenuManager.go_selected.transform.childCount == 0){
				SetButtons(btnClear);
				btnClear.transform.FindChild("txtCoin").GetComponent<Text>().text = price;
				if(int.TryParse(price , out this.price)){
					// A price of "-50" makes Clear clickable only when bac is above 50.
					btnClear.interactable = HeaderManager.bac > - this.price ?true:false;
				}
				}else{
					time = MainMenuManager.go_selected.GetComponentInChildren<ProgressItem>().getCountDown();
					InvokeRepeating("ExeFinish",0,1f);
					SetButtons(btnFinish);
				}
				break;
			case "Habitat":
			if(cell.element.Attribute("activate").Value != "false"){
				int max = 2;
				List<InfoDragon> listdragon = new List<InfoDragon>();
				int count =0;
				// max starts at 2 and is passed by ref along with the list, so CountButtonDragon
				// can change both.
				DataManager.CountButtonDragon(MainMenuManager.go_selected.GetComponent<CellCtrl>().element,ref max,ref listdragon);
				count = listdragon.Count;

				GameObject _go = Resources.Load<GameObject>("Prefabs/btnDragon");
				bool canAddEgg = count<max && !DataManager.Action(cell.element);
				bool hasDragon = count>0;
				// bool.GetHashCode gives 1 for true and 0 for false. With two dragons and max 2,
				// the array holds Move, Info, Upgrade, Collect and two dragon buttons; with no
				// dragons and a free slot, it holds Move, Info, Upgrade and AddEgg.
				Button[] _btn = new Button[count+3+canAddEgg.GetHashCode()+hasDragon.GetHashCode()];
				_btn[0] = btnMove;
				_btn[1] = btnInfo;
				_btn[2] = btnUpgrade;
				if(hasDragon){
					_btn[3] = btnCollect;
				}
				if(canAddEgg)
				{
					_btn[3+hasDragon.GetHashCode()] = btnAddEgg;
				}
				int index = 0;
				// Dragon buttons fill the last count slots. The pooled buttons are used first, and
				// new ones are created and pooled only when the pool runs short.
				for (int i = _btn.Length-count; i < _btn.Length; i++) {
					if(listBtnDragon.Count > index){
						_btn[i] = listBtnDragon[index];
					}else{
						_btn[i] = ICTools.AddChild(trsButtons.gameObject,_go).GetComponent<Button>();
						listBtnDragon.Add(_btn[i]);
					}
					PanelFeedDragon.element = MainMenuManager.go_selected.GetComponent<CellCtrl>().element;
					Sprite sprDragon = Resources.Load<Sprite>("Images/IconDragon/"+listdragon[index].idDragon);
					ButtonDragon _btndragon = _btn[i].GetComponent<ButtonDragon>();
					_btndragon.infoDragon = listdragon[index];
					_btndragon.imgDragon.sprite = sprDragon;
					_btndragon.level.text = listdragon[index].level.ToString();
					index++;
				}
				SetButtons(_btn);
			}else{
				time = cell.GetComponentInChildren<ProgressItem>() ? cell.GetComponentInChildren<ProgressItem>().getCountDown() : 0;
				InvokeRepeating("ExeFinish",0,1f);
				SetButtons(btnMove, btnFinish);
			}
				break;
			default:
				break;
		}
	}
	private void SetButtons(params Button[] btn)
	{
		// Every child of trsButtons is hidden first, so only the passed buttons stay visible. The
		// first button sits at local x 0 and each later one 100 units further left.
		for (int i = 0; i < trsButtons.childCount; i++) {
			trsButtons.GetChild(i).gameObject.SetActive(false);
		}
		for (int i = 0; i < btn.Length; i++) {
			btn[i].gameObject.SetActive(true);

			btn[i].transform.localPosition = new Vector3(-i *100,0,0);
		}
	}
	void ExeFinish()
	{
		// The loop stops itself once the Finish button component is disabled.
		if (!this.btnFinish.enabled) {
			CancelInvoke("ExeFinish");
			return;
		}
		time--;
		// One vang per started 240 s: after the decrement, 499 s gives 2+1=3, and 0 s or less
		// gives 1.
		this.vang = (int)(time/240)+1;
		btnFinish.transform.GetChild(0).GetComponent<Text>().text = vang.ToString();
	}
	void ClearOther()
	{
		InfoItem info = MainMenuManager.go_selected.GetComponent<CellCtrl>().infoItem;
		// With price -50 and bac 40, nothing happens; otherwise ChangeBac receives the signed
		// price.
		if(HeaderManager.bac < -price) 
			return ;
		HeaderManager.Instance.ChangeBac(price);
		GameObject go = ICTools.AddChild(MainMenuManager.go_selected,Resources.Load<GameObject>("Prefabs/progress"));
		
		ProgressItem progress = go.GetComponent<ProgressItem>();
		progress.urlComplete = info.complete;
		// totalTime is multiplied by 60, and both the progress object and the item record start
		// from the same UTC time string.
		progress.TotalTime = (info.totalTime*60);
		progress.startTime = DateTime.UtcNow.ToString();
		info.timeStart = DateTime.UtcNow.ToString();
		InitMap.Instance.SetClearOther(info);
		go.SendMessage("Init",SendMessageOptions.DontRequireReceiver);
		MainMenuManager.Instance.SetStateGame(StateGame.View);
	}
}
