/*
 * Feed panel for one dragon, held in the static infoDragon and element fields. Awake already reads
 * infoDragon.level, so infoDragon must be set before the panel first wakes. OnEnable shows the
 * dragon's name, skin, gems, level, tao balance, feed cost, earnings and progress bar. A full bar
 * is 5× the level's feed cost, and the current progress is restored from percent. Each Feed press
 * runs FeedDragon, which spends one feed's worth of tao, advances the bar, and raises the level
 * when the bar fills. Every feed is then saved through DataManager.SaveInfoFeedDragon.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PanelFeedDragon : MonoBehaviour
{
    public GameObject Habitat;
    public Button btnExit, btnFeed, btnSell;
    public SkeletonAnimation skeletonAnimation;
    public Text txtCoin, txtTotalTao,txtFeedUnit,txtLevelDragon, txtNameDragon;
    public Transform trsGems, trsValue, trsTao;
    public ParticleSystem eff;
    public GameObject tao;
    /// <summary>
    /// Progress so far and the total needed for the current level, both in tao.
    /// </summary>
    public int value, totalValue;
    internal static InfoDragon infoDragon;
    internal static XElement element;
    /// <summary>
    /// Tao cost per feed for each level, indexed by level - 1. There are 20 entries, so level 20 is
    /// the highest.
    /// </summary>
    int[] UnitTaoByLevel = new int[]{1,4, 8, 20, 50, 240,280,350,400,450,520,600,750,900,1000,1200,1300,1500,1750,2000};
    private void Awake()
    {
        eff.Stop();
        tao.SetActive(false);
        // Reads infoDragon, so the static field must be assigned before Awake runs.
        txtFeedUnit.text = UnitTaoByLevel[infoDragon.level - 1].ToString();
        btnExit.onClick.AddListener(() =>
        {
            MainMenuManager.Instance.ShowDefault(false);
            // DontRequireReceiver means no error is raised if the selected object has no
            // InitLoadCoin method.
            MainMenuManager.go_selected.SendMessage("InitLoadCoin", SendMessageOptions.DontRequireReceiver);
        });
        btnFeed.onClick.AddListener(() => {
            // Disabled so one feed finishes before another starts; FeedDragon re-enables it at its
            // end.
            btnFeed.interactable = false;
            // Checks the balance against one feed at the current level.
            if(HeaderManager.tao < UnitTaoByLevel[infoDragon.level - 1]) return;
            StartCoroutine(FeedDragon());
        });
        btnSell.onClick.AddListener(() => {
            
        });
    }

    IEnumerator FeedDragon()
    {
        tao.transform.position = trsTao.position;
        tao.SetActive(true);
        LeanTween.move(tao, skeletonAnimation.transform.position + new Vector3(0, 0.5f), 0.7f).setOnComplete(() =>
        {
            tao.SetActive(false);
        });
        // For example, at level 3 the cost is 8 and the total is 40, so the fifth feed reaches 40
        // and triggers the level-up.
        value += UnitTaoByLevel[infoDragon.level-1];
        
        // Clamp01 keeps percent between 0 and 1 even when value overshoots the total.
        infoDragon.percent = Mathf.Clamp01((float)value / totalValue);
        trsValue.localScale = new Vector3(infoDragon.percent, 1, 1);
        HeaderManager.Instance.ChangeTao(-UnitTaoByLevel[infoDragon.level - 1]);
        txtTotalTao.text = HeaderManager.tao.ToString();
        txtLevelDragon.text = infoDragon.level.ToString();
        txtFeedUnit.text = UnitTaoByLevel[infoDragon.level-1].ToString();
        // The shown earnings are the level's UnitEarnsByLevel entry times the dragon's earns,
        // truncated to an int.
        txtCoin.text = ((int)(Global.UnitEarnsByLevel[infoDragon.level - 1] * infoDragon.earns)).ToString();
        // Level-up waits one second for the effect, with Feed still disabled; the save below then
        // runs only after that wait.
        if (value >= totalValue)
        {
            eff.Play();
            yield return new WaitForSeconds(1);
            value = 0;
            infoDragon.percent = 0;
            // Level 20, the table's last, is the highest.
            if (infoDragon.level < UnitTaoByLevel.Length)
                infoDragon.level++;
            txtFeedUnit.text = UnitTaoByLevel[infoDragon.level - 1].ToString(); 
            txtLevelDragon.text = infoDragon.level.ToString();
            // Sets the total for the new level: level 4 needs 20 × 5 = 100. At level 20, the level
            // stays put and the total stays 2000 × 5.
            totalValue = UnitTaoByLevel[infoDragon.level - 1] * 5;
            trsValue.localScale = new Vector3(infoDragon.percent, 1, 1);
        }
        btnFeed.interactable = true;
        DataManager.SaveInfoFeedDragon(element, infoDragon);
    }
    void OnEnable()
    {
        txtNameDragon.text = infoDragon.name;
        ICTools.ChangeDragon(skeletonAnimation, infoDragon.idDragon);
        int index = 0;
        // Gems fill slots from the last child backward. With three slots and two gems, child 2
        // gets type[0], child 1 gets type[1], and child 0 is hidden.
        for (int j = trsGems.childCount - 1; j >= 0; j--)
        {
            if (index < infoDragon.type.Length)
            {
                trsGems.GetChild(j).gameObject.SetActive(true);
                trsGems.GetChild(j).GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Market/gem" + infoDragon.type[index]);
            }
            else
            {
                trsGems.GetChild(j).gameObject.SetActive(false);
            }
            index++;
        }
        txtTotalTao.text = HeaderManager.tao.ToString();
        txtLevelDragon.text = infoDragon.level.ToString();
        totalValue = UnitTaoByLevel[infoDragon.level - 1] * 5;
        // Restores progress from the saved fraction. At level 3 with percent 0.5, value is 40 ×
        // 0.5 = 20.
        value = (int)(totalValue * infoDragon.percent);
        txtFeedUnit.text = UnitTaoByLevel[infoDragon.level - 1].ToString();
        txtCoin.text = ((int)(Global.UnitEarnsByLevel[infoDragon.level - 1] * infoDragon.earns)).ToString();
        trsValue.localScale = new Vector3(Mathf.Clamp01((float)value / totalValue), 1, 1);
        // Feed starts enabled only when the tao balance covers one feed at the current level.
        btnFeed.interactable = HeaderManager.tao >= UnitTaoByLevel[infoDragon.level - 1];
    }
}
