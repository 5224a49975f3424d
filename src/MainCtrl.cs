using UnityEngine;
using UnityEngine.UI;

public class MainCtrl : MonoBehaviour {
	/// <summary>
	/// Storage shows or hides the storage view; Market opens the market view.
	/// </summary>
	public Button btnStorage, btnMarket;
	public GameObject go_Storage;
	void Awake()
	{
		btnStorage.onClick.AddListener (() => {
			go_Storage.SetActive(!go_Storage.activeSelf);
		});
		btnMarket.onClick.AddListener (() => {
			MainMenuManager.Instance.ShowMarket();
		});
	}
}
