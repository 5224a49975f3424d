/*
 * Adds a reward of silver (bac), exp and gold (vang) to the static totals in HeaderManager and
 * saves at once. It then shows each nonzero amount as a label that tweens to a fixed point. Each
 * finished tween runs Finish, which copies the totals into the header, hides this object and
 * destroys it. Init is the only entry point and does all of this in one call.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Phần thưởng show ra khi hoàn thành bất cứ việc gì.
/// </summary>
public class Bonus : MonoBehaviour
{

    public Text txtCoin, txtExp, txtVang;
    public ParticleSystem effCoin,effExp,effVang;

    /// <summary>
    /// Amounts from the last Init call. They decide which labels tween and, through that, how many
    /// times Finish runs: one run for each nonzero amount.
    /// </summary>
    private int valueCoin, valueExp, valueVang;
    public AnimationCurve ease;
    /// <summary>
    /// End points for the move tweens, in world space, the same space as the transform.position
    /// that Finish resets to zero.
    /// </summary>
    private Vector3 targetCoint = new Vector3(-2f, 2f, 0f);
    private Vector3 targetExp = new Vector3(-3.5f, 2f, 0f);
    private Vector3 targetVang = new Vector3(0f, 2f, 0f);
    internal void Init(int prCoin, int prEpx, int prVang)
    {
        valueCoin = prCoin;
        valueExp = prEpx;
        valueVang= prVang;
        // Totals are raised before SaveData, so SaveData's level-up check and the saved values
        // already include this reward.
        HeaderManager.bac += valueCoin;
        HeaderManager.exp += valueExp;
        HeaderManager.vang += valueVang;
        //Lưu Data.

        HeaderManager.Instance.SaveData();
        // A zero amount blanks its label and stops its particle effect, and no tween starts for
        // it, so it never triggers Finish.
        if (valueCoin == 0)
        {
            txtCoin.text = null;
            effCoin.Stop();
        }
        else
        {
            txtCoin.text = valueCoin + "";
            // The label waits 0.5 s, then moves for 1 s to its target, so Finish runs about 1.5 s
            // after Init.
            LeanTween.move(txtCoin.gameObject, targetCoint, 1f).setDelay(0.5f).setOnComplete(() =>
            {
                Finish();
            });
        }
        if (valueExp == 0)
        {
            txtExp.text = null;
            effExp.Stop();
        }
        else
        {
            txtExp.text = valueExp + "";
            LeanTween.move(txtExp.gameObject, targetExp, 1f).setDelay(0.5f).setOnComplete(() =>
            {
                Finish();
            });
        }
        if (valueVang == 0)
        {
            txtVang.text = null;
            effVang.Stop();
        }
        else
        {
            txtVang.text = valueVang + "";
            LeanTween.move(txtVang.gameObject, targetVang, 1f).setDelay(0.5f).setOnComplete(() =>
            {
                Finish();
            });
        }
        // Scales the coin label to 0.007 (one hundredth of 0.7) over 1.5 s along the 'ease' curve.
        // This runs even when the coin amount is zero.
        LeanTween.scale(txtCoin.gameObject, Vector3.one / 100f * 0.7f, 1.5f).setEase(ease);
    }
    /// <summary>
    /// Can run up to three times per Init, once for each nonzero amount. Only the coin and exp
    /// labels go back to the origin and to scale 0.01. The gold label keeps its tweened position.
    /// The object is destroyed 0.5 s after the first call.
    /// </summary>
    private void Finish()
    {
        HeaderManager.Instance.txtBac.text = HeaderManager.bac + "";
        HeaderManager.Instance.txtVang.text = HeaderManager.vang + "";
        HeaderManager.Instance.ChangeExp();
        this.gameObject.SetActive(false);
        txtCoin.transform.position = Vector3.zero;
        txtCoin.transform.localScale = Vector3.one * 0.01f;
        txtExp.transform.position = Vector3.zero;
        txtExp.transform.localScale = Vector3.one * 0.01f;
        Destroy(this.gameObject, 0.5f);
    }
}
