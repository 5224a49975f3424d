/*
 * Level-up banner that hides itself in Awake. Each time it is enabled, it grows txtLevel from zero
 * to 1/50 scale over two seconds, then hides itself and opens the Info panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextLevel : MonoBehaviour
{
    public Text txtLevel;
    public ParticleSystem particle;
    public static NextLevel Instance;
    // Use this for initialization
    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }
    private void OnEnable()
    {
        txtLevel.transform.localScale = Vector3.zero;
        LeanTween.scale(txtLevel.gameObject, Vector3.one/50, 2).setOnComplete(() =>
        {
            gameObject.SetActive(false);
            MainMenuManager.Instance.ShowPanel(Panel.Info);
        });
    }
}
