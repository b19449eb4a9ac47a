/*
 * Labels itself with dashes around its 1-based position in the parent grid, such as -----2-----
 * for index 1.
 */
using UnityEngine;

public class RoundResultLabel : MonoBehaviour
{

    void Start()
    {
        var parentGrid = GetComponentInParent<UIGrid>();
        var index = parentGrid.GetIndex(transform);
        GetComponent<UILabel>().text = "-----" + (index + 1) + "-----";
    }

}
