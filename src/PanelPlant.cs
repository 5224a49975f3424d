/*
 * Offers three planting choices for the selected cell. Each one spends a fixed amount through
 * HeaderManager.ChangeBac and starts DataManager.ActionFarm on MainMenuManager.go_selected. Every
 * button, exit included, then collapses the panel to zero scale, hides it and returns the game to
 * the View state.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelPlant : MonoBehaviour
{
    public Button btnExit;

    public Button btnPlant1;
    public Button btnPlant2;
    public Button btnPlant3;

    public float time;
    public int coin;

    public Transform trs_panelPlant;

	// Use this for initialization
    void Awake()
    {
        btnExit.onClick.AddListener(() =>
        {
            trs_panelPlant.localScale = Vector2.zero;
            gameObject.SetActive(false);
            MainMenuManager.Instance.SetStateGame(StateGame.View);
        });
       
        // The three plant buttons differ only in their numbers: 30, 120 and 650 are spent, with
        // 0.5, 3 and 10 and then 6, 20 and 50 passed to ActionFarm.
        btnPlant1.onClick.AddListener(() =>
        {
            HeaderManager.Instance.ChangeBac(-30);
            // The selected cell is read when the button is clicked, not when the panel opens.
            DataManager.ActionFarm(0.5f, 6, MainMenuManager.go_selected);
            trs_panelPlant.localScale = Vector2.zero;
            gameObject.SetActive(false);
            MainMenuManager.Instance.SetStateGame(StateGame.View);
        });


        btnPlant2.onClick.AddListener(() =>
        {
            HeaderManager.Instance.ChangeBac(-120);
            DataManager.ActionFarm(3f, 20, MainMenuManager.go_selected);
            trs_panelPlant.localScale = Vector2.zero;
            gameObject.SetActive(false);
            MainMenuManager.Instance.SetStateGame(StateGame.View);
        });


        btnPlant3.onClick.AddListener(() =>
        {
            HeaderManager.Instance.ChangeBac(-650);
            DataManager.ActionFarm(10f, 50, MainMenuManager.go_selected);
            trs_panelPlant.localScale = Vector2.zero;
            gameObject.SetActive(false);
            MainMenuManager.Instance.SetStateGame(StateGame.View);
        });
    }
}
