using UnityEngine;
using UnityEngine.UI;

public class PanelManager : MonoBehaviour
{
    public GameObject PanelPlant;
    public GameObject PanelInfo;
    public GameObject PanelUpgrade;
    public GameObject PanelReady;
    public GameObject PanelInfoItem;


    public Button panel;
    public Panel statePanel;

    void Awake()
    {
        // Clicking the backdrop button closes the open panel.
        panel.onClick.AddListener(() =>
        {
            Exit();
        });
    }



    /// <summary>
    /// Collapses the five panels to zero scale, returns to the View state and shows the game controls
    /// before this object hides itself.
    /// </summary>
    void Exit()
    {
        PanelPlant.transform.localScale = Vector2.zero;
        PanelInfo.transform.localScale = Vector2.zero;
        PanelUpgrade.transform.localScale = Vector2.zero;
        PanelReady.transform.localScale = Vector2.zero;
        PanelInfoItem.transform.localScale = Vector2.zero;
        MainMenuManager.Instance.SetStateGame(StateGame.View);
        MainMenuManager.Instance.go_GameControl.SetActive(true);
        gameObject.SetActive(false);
    }
}
