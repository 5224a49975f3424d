using UnityEngine;

public static class ICTools
{
    /// <summary>
    /// A new empty child of parent.
    /// </summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// A copy of prefab under parent, at local position zero and scale one.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab, parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    /// <summary>
    /// Places the dragon prefab under parent, showing the dragon dragonId.
    /// </summary>
    public static GameObject AddChild(GameObject parent, string dragonId)
    {
        GameObject go = AddChild(parent, Resources.Load<GameObject>("Prefabs/dragon"));
        ChangeDragon(go.GetComponent<SkeletonAnimation>(), dragonId);
        return go;
    }

    /// <summary>
    /// Points the animation at the skin of dragonId.
    /// </summary>
    public static void ChangeDragon(SkeletonAnimation skeletonAnimation, string dragonId)
    {
        skeletonAnimation.initialSkinName = dragonId;
        skeletonAnimation.Initialize(true);
    }
}
