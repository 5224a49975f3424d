/*
 * Player profile panel. OnEnable fills it only when this object's PanelManager is in the Info
 * state. GetData then counts dragons, farms, habitats, evolution temples and breeding dens through
 * DataManager and shows each as count/limit from HeaderManager. Each count turns blue once it
 * reaches its limit. Change swaps the name label for an input field that shows the current name as
 * its placeholder. Ok saves non-empty input to HeaderManager and DataManager, then swaps the label
 * back. Exit collapses the panel, sets the game state to View and hides the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelInfo : MonoBehaviour
{
    public Text txtName, txtLevel, txtDragons, txtFarms, txtHabitats, txtEvolutionTemple, txtBreedingDens;
    public Text txtExp;
    public Button btnExit, btnChange, btnOk;
    private string userName;
    public InputField inputName;
    internal int dragons, farms, habitats, evolutiontemple, breedingdens;
    public Transform trs_panelInfo;
    private void Awake()
    {
        btnExit.onClick.AddListener(() =>
        {
            // Collapses the inner panel to zero scale before the object is hidden.
            trs_panelInfo.localScale = Vector2.zero;
            MainMenuManager.Instance.SetStateGame(StateGame.View);
            gameObject.SetActive(false);
        });
        btnChange.onClick.AddListener(() =>
        {
            inputName.transform.parent.gameObject.SetActive(true);
            // The current name is shown as the placeholder; the input text itself is not filled
            // in.
            inputName.transform.FindChild("Placeholder").GetComponent<Text>().text = userName;
            txtName.transform.parent.gameObject.SetActive(false);
        });
        btnOk.onClick.AddListener(() =>
        {
            // Empty input keeps the previous name, but the label is rewritten and swapped back
            // either way.
            if (!string.IsNullOrEmpty(inputName.text))
            {
                userName = inputName.text;
                HeaderManager.userName = userName;
                DataManager.ChangeName(userName);
            }
            txtName.text = string.Format("Name: {0}", userName);
            btnOk.transform.parent.gameObject.SetActive(false);
            txtName.transform.parent.gameObject.SetActive(true);
        });
    }
    private void OnEnable()
    {
        // Requires a PanelManager on the same object; in any other panel state the texts keep
        // their previous values.
        if (GetComponent<PanelManager>().statePanel != Panel.Info) return;
        GetData();
    }

    private void GetData()
    {
        dragons = DataManager.CountDragon();
        farms = DataManager.CountFarm();
        habitats = DataManager.CountHabitat();
        evolutiontemple = DataManager.CountEvolutiontemple();
        breedingdens = DataManager.CountBreedingdens();
        userName = HeaderManager.userName;

        txtName.text = string.Format("Name: {0}", userName);
        // The label turns blue once exp reaches totalExp, for example 120/100 or 100/100.
        txtExp.color = HeaderManager.exp >= HeaderManager.totalExp ? Color.blue : Color.black;
        txtExp.text = HeaderManager.exp + "/" + HeaderManager.totalExp;
        txtLevel.text = string.Format("Level: {0}", HeaderManager.level.ToString());

        // Five dragons with a limit of 5 show "5/5" in blue, while four show "4/5" in black. The
        // other counts follow the same rule.
        txtDragons.color = dragons >= HeaderManager.dragons ? Color.blue : Color.black;
        txtDragons.text = string.Format("Dragons \n \n{0}/{1}", dragons, HeaderManager.dragons.ToString());
        txtFarms.color = farms >= HeaderManager.farms ? Color.blue : Color.black;
        txtFarms.text = string.Format("Farms \n\n{0}/{1}", farms, HeaderManager.farms.ToString());
        txtHabitats.color = habitats >= HeaderManager.habitats ? Color.blue : Color.black;
        txtHabitats.text = string.Format("Habitats\n\n{0}/{1}", habitats, HeaderManager.habitats.ToString());
        txtEvolutionTemple.color = evolutiontemple >= HeaderManager.evolutionTemple ? Color.blue : Color.black;
        txtEvolutionTemple.text = string.Format("Evolution\nTemplte\n{0}/{1}", evolutiontemple, HeaderManager.evolutionTemple.ToString());
        txtBreedingDens.color = breedingdens >= HeaderManager.breedingDens ? Color.blue : Color.black;
        txtBreedingDens.text = string.Format("Breeding\nDens\n{0}/{1}", breedingdens, HeaderManager.breedingDens.ToString());
    }
}
