/*
 * Clicking the attached Button stores this entry's dragon info in PanelFeedDragon's static field,
 * then switches the game state to ShowFeedPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonDragon : MonoBehaviour
{

    public Image imgDragon;
    public InfoDragon infoDragon;
    public Text level;
    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            PanelFeedDragon.infoDragon = infoDragon;
            MainMenuManager.Instance.SetStateGame(StateGame.ShowFeedPanel);
        });
    }
}
