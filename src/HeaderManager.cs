/*
 * Keeps the player's resources, level and level requirements in static fields, which DataManager
 * fills at Start. It shows them in the header UI. The Change methods adjust one value, refresh its
 * label and save. SaveData checks for a level-up before writing. Instance is set in Awake, so
 * other scripts reach the header through it only after this object wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeaderManager : MonoBehaviour
{
    public Text txtBac, txtVang, txtLevel,txtTao;
    public Image imgExp;
    public Button btnExp;
    /// <summary>
    /// Shared static state. totalExp is the exp needed for the current level. dragons, farms,
    /// habitats, evolutionTemple and breedingDens are the building and dragon counts that
    /// CheckNextLevel requires.
    /// </summary>
    internal static int exp, level, totalExp, bac, vang,tao, dragons, farms, habitats, evolutionTemple, breedingDens;
    public static string userName;

    internal static HeaderManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Fills every static field by ref from saved data, including the current level's
        // requirements.
        DataManager.LoadDataHeader(ref level, ref exp, ref bac, ref vang,ref tao,ref totalExp, ref dragons, ref farms, ref habitats, ref evolutionTemple, ref breedingDens, ref userName);
        btnExp.onClick.AddListener(() =>
        {
            MainMenuManager.Instance.ShowPanel(Panel.Info);
        });
    }

    internal void LoadHeader()
    {
        txtBac.text = bac + "";
        txtVang.text = vang + "";
        txtTao.text = tao + "";
        txtLevel.text = level + "";
        // The bar is exp / totalExp clamped to [0,1]. For example, 150 / 200 fills 0.75, and exp
        // above the threshold shows a full bar.
        imgExp.fillAmount = Mathf.Clamp01((float)exp / totalExp);
        InitMap.Instance.LoadGrid();
    }
    internal void ChangeBac(int value)
    {
        // A change that would make the total negative is ignored completely, with no label update
        // and no save. For example, bac 100 and value -150 leaves 100.
        if (bac + value < 0)
        {
            return;
        }
        bac += value;
        //Check có lên cấp không.
        txtBac.text = bac + "";
        SaveData();
    }
    internal void ChangeVang(int value)
    {
        if (vang + value < 0)
        {
            return;
        }
        vang += value;
        //Check có lên cấp không.
        txtVang.text = vang + "";
        SaveData();
    }
    internal void ChangeExp()
    {
        imgExp.fillAmount = Mathf.Clamp01((float)exp / totalExp);
    }
    /// <summary>
    /// Unlike ChangeBac and ChangeVang, there is no check against a negative total here.
    /// </summary>
    internal void ChangeTao(int value)
    {
        tao += value;
        //Check có lên cấp không.
        txtTao.text = tao + "";
        SaveData();
    }
    /// <summary>
    /// Every save first checks for a level-up. Leveling resets exp to 0, loads the new level's
    /// threshold and needs, and grants 2000 silver and 5 gold through CreateBonus, which saves again.
    /// </summary>
    internal void SaveData()
    {
        if (CheckNextLevel())
        {
            cls_public.ShowAdmodFull();
            NextLevel.Instance.gameObject.SetActive(true);
            exp = 0;
            level++;
            txtLevel.text = level + "";
            DataManager.LoadLevel(level, ref totalExp, ref dragons, ref farms, ref habitats, ref evolutionTemple, ref breedingDens);
            ChangeExp();
            MainMenuManager.Instance.CreateBonus(2000, 0, 5);
        }
        // Runs whether or not a level-up happened, so the reset exp and the new level are written
        // in the same save.
        DataManager.SaveValueUser(exp, bac, tao,vang ,level);
    }
    /// <summary>
    /// The exp threshold and all five count requirements must be met together. The first unmet one
    /// returns false, and the counts come from DataManager, compared against the values loaded for
    /// the current level.
    /// </summary>
    internal bool CheckNextLevel()
    {
        if (exp < totalExp)
        {
            return false;
        }
        if (DataManager.CountDragon() < dragons)
        {
            return false;
        }
        if (DataManager.CountEvolutiontemple() < evolutionTemple)
        {
            return false;
        }
        if (DataManager.CountFarm() < farms)
        {
            return false;
        }
        if (DataManager.CountHabitat() < habitats)
        {
            return false;
        }
        if (DataManager.CountBreedingdens() < breedingDens)
        {
            return false;
        }
        return true;
    }
}
