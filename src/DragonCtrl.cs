/*
 * Loops a dragon forever. It plays "walk" while moving local x from 0 to 1, snaps back to the
 * origin, then plays "fly" while moving local y to 0.5 over 1.5 s, and starts again.
 */
using UnityEngine;

public class DragonCtrl : MonoBehaviour
{
    private int size;
    public Transform trsParent;

    private SkeletonAnimation animation;

    private Vector2[] listArray;
    void Start()
    {
        trsParent = transform.parent;
        animation = GetComponent<SkeletonAnimation>();
        animation.AnimationName = "walk";
        MoveDragon();
    }

    private void MoveDragon()
    {
        animation.AnimationName = "walk";
        this.gameObject.transform.localPosition = Vector3.zero;
        // Random.Range with ints excludes the maximum, so the walk lasts 1, 2 or 3 seconds.
        LeanTween.moveLocalX(this.gameObject, 1, Random.Range(1, 4)).setOnComplete(() =>
       {
           animation.AnimationName = "fly";
           this.gameObject.transform.localPosition = Vector3.zero;
           LeanTween.moveLocalY(this.gameObject, .5f, 1.5f).setOnComplete(() =>
            {
                // Restarting from the completion callback makes an endless chain of tweens without
                // growing the call stack. Every cycle first resets the position to zero.
                MoveDragon();
            });
       });
    }
}
