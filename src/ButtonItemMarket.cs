/*
 * Shows one market entry on a button. SetValue loads the item, coin and gem sprites from Resources
 * and stores the item. A click hands that item to MarketManager and then sends it
 * SelectButtonMarket.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonItemMarket : MonoBehaviour {
	internal MarketItem itemselect;
	public Image img;
	public Image imgCoin;
	public Text txtName;
	public Text txtCoin;
	public Transform gems;
	void Start()
	{
		this.GetComponent<Button>().onClick.AddListener(()=>{
			MarketManager.Instance.ItemSelect = itemselect;
			// ItemSelect is assigned before the message, so the SelectButtonMarket handler reads
			// the clicked item.
			MarketManager.Instance.SendMessage("SelectButtonMarket",SendMessageOptions.DontRequireReceiver);
		});
	}
	internal void SetValue(MarketItem value)
	{
		img.enabled = true;
		Sprite sprItem;
		if(value.type != "Dragon")
			sprItem = Resources.Load<Sprite>("Images/" + value.type + "/"+ value.id);
		else
			sprItem = Resources.Load<Sprite>("Images/IconDragon/"+ value.id);
		img.sprite = sprItem;
		itemselect = value;
		txtName.text = value.name;
		// The sign of price picks the coin icon and Abs shows only its size: -120 shows "bac" with
		// 120, and 120 shows "vang" with 120.
		string _url = value.price < 0?"bac":"vang";
		Sprite sprCoin = Resources.Load<Sprite>("Images/MainMenu/"+_url);
		imgCoin.sprite = sprCoin;
		txtCoin.text = Mathf.Abs(value.price).ToString();
		gems.gameObject.SetActive(true);
		if(value.gems != null)
		{
			// Slots below gems.Length show gem<n> for their entry and later slots are hidden; a
			// null gems array hides the whole row instead.
			for (int i = 0; i < gems.childCount; i++) {
				if(i<value.gems.Length){
					gems.GetChild(i).gameObject.SetActive(true);
					Sprite gemspr = Resources.Load<Sprite>("Images/Market/gem"+value.gems[i]);
					gems.GetChild(i).GetComponent<Image>().sprite = gemspr;
				}
				else{
					gems.GetChild(i).gameObject.SetActive(false);
				}
			}
			
		}else{
			gems.gameObject.SetActive(false);
		}
	}
}
