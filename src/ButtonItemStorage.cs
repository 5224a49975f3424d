using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script gan tren objTemp de thao tac ve image va text
/// </summary>
public class ButtonItemStorage : MonoBehaviour
{
    public Image img;
    public Text txtName, txtCount;

    void Awake()
    {
        // Needs a Button on the same object. The click handler has no effect.
        GetComponent<Button>().onClick.AddListener(() =>
        {
        });
    }

   
}
