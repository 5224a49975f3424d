using UnityEngine;
using UnityEngine.UI;

public class MainCtrl : MonoBehaviour {
	/// <summary>
	/// Storage has no action bound yet; Market opens the market view.
	/// </summary>
	public Button btnStorage, btnMarket;
	void Awake()
	{
		btnStorage.onClick.AddListener (() => {
		});
		btnMarket.onClick.AddListener (() => {
			MainMenuManager.Instance.ShowMarket();
		});
	}
}
