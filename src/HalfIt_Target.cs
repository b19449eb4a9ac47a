/*
 * Shows one marker by activating a single child of targetPointTransform and deactivating the
 * others; HideAllChild deactivates them all.
 */
using UnityEngine;
public class HalfIt_Target : MonoBehaviour {
    public GameObject[] targetPoint;
    public Transform targetPointTransform;

    public void ShowTargetPoint(int targetarea)
    {
        ShowChild(targetarea);
    }
    /// <summary>
    /// An index outside 0 to childCount − 1 matches no child, so every marker ends up hidden.
    /// </summary>
    private void ShowChild(int index)
    {
        for (int i = 0; i < targetPointTransform.childCount; i++)
        {
            GameObject child = targetPointTransform.GetChild(i).gameObject;
            if (i == index)
            {
                child.SetActive(true);
            }
            else
            {
                child.SetActive(false);
            }
        }
    }

    public void HideAllChild()
    {
        foreach (Transform child in targetPointTransform)
        {
            child.gameObject.SetActive(false);
        }
    }
}
