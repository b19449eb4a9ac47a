/*
 * Board singleton that shows at most one target-point marker under targetPointTransform.
 * Initialization hides every child, and each ShowTargetPoint overload casts its enum to a child
 * index and activates only that child.
 */
using UnityEngine;

public class Board : MonoSingleton<Board>
{
    public Transform targetPointTransform;

    public override void OnInitialize()
    {
        HideAllChild();
    }

    public void ShowTargetPoint(CricketCountUp.Target target)
    {
        int index = (int)target;
        ShowChild(index);
    }

    public void ShowTargetPoint(HalfIt.Target target)
    {
        int index = (int)target;
        ShowChild(index);
    }

    /// <summary>
    /// Activates the child whose sibling index equals index and deactivates all the others. An
    /// index outside 0 to childCount-1 leaves every marker hidden.
    /// </summary>
    void ShowChild(int index)
    {
        for (int i = 0; i<targetPointTransform.childCount; i++)
        {
            GameObject obj = targetPointTransform.GetChild(i).gameObject;
            if (i==index)
            {
                obj.SetActive(true);
            }
            else 
            {
                obj.SetActive(false);
            }
        }

    }

    void HideAllChild()
    {
        foreach (Transform target in targetPointTransform)
        {
            target.gameObject.SetActive(false);
        }
    }

}
