/*
 * Marks target areas on a board whose children are the areas, in child order. ShowTargetArea
 * reveals the targets half a second apart through a coroutine on GM.PM and numbers any repeats.
 * HideAllChild clears every marker. TargetAreaCheck uses each child's name to tell whether any
 * given area is a double, or in master mode a double, triple or bull.
 */
using UnityEngine;
using System.Collections;

public class NumberCalculationBoard : MonoBehaviour
{    
    public Color _SoftModeColor;
    public Color _HardModeColor;
    public void ShowTargetArea(int[] targets)
    {
        // When all three targets are equal, every marker shown gets "3".
        bool show3 = false;
        if (targets[0] == targets[1] && targets[1] == targets[2])
        {
            show3 = true;
        }
        TeldaDor.GM.PM.StartCoroutine(ShowTargetAnimation(targets, show3));
    }
    IEnumerator ShowTargetAnimation(int[] targets, bool show3)
    {
        foreach (int target in targets)
        {
            yield return new WaitForSeconds(0.5f);
            // Target 85 reveals child 81 without a label and child 82 with one.
            if (target != 85)
            {
                ShowTarget(target, show3);
            }
            else
            {
                ShowTarget(81, show3, false);
                ShowTarget(82, show3);
            }
        }
    }
    void ShowTarget(int target, bool show3, bool uselabel = true)
    {
        // Targets are 1-based here, while TargetAreaCheck takes 0-based child indexes. The marker may
        // be hidden (it shows at the end, and its mode may have been left), so the searches include
        // hidden objects.
        Transform targetObject = transform.GetChild(target - 1);
        if (target == 82)
        {
            if (ArrangePracticeTempDataHolder.GameOption == ArrangePractice.GameOption.GameOptionHardMode)
            {
                targetObject.GetComponentInChildren<UISprite>(true).color = _HardModeColor;
            }
            else
            {
                targetObject.GetComponentInChildren<UISprite>(true).color = _SoftModeColor;
            }
        }

        if (uselabel)
        {
            if (show3)
            {
                targetObject.GetComponentInChildren<UILabel>(true).text = "3";
            }
            else
            {
                // Only a marker that is already shown gets "2". For {20,20,5}, the first 20
                // appears unlabelled and the second pass labels it "2".
                if (targetObject.gameObject.activeSelf)
                {
                    targetObject.GetComponentInChildren<UILabel>(true).text = "2";
                }
            }
        }
        targetObject.gameObject.SetActive(true);
    }
    public void HideAllChild()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
            // The marker was just hidden, so the search includes hidden objects.
            child.GetComponentInChildren<UILabel>(true).text = string.Empty;
        }
    }

    public bool TargetAreaCheck(int[] targets, bool master)
    {
        // Turns true once any target matches and never turns false again, so one match is enough.
        // Indexes here are 0-based.
        bool result = false;
        foreach (int targetIndex in targets)
        {
            Transform target = transform.GetChild(targetIndex);
            if (master)
            {
                if (target.gameObject.name.Contains("Double") || target.gameObject.name.Contains("Triple") || target.gameObject.name.Contains("Bull"))
                {
                    result = true;
                }
            }
            else
            {
                if (target.gameObject.name.Contains("Double"))
                {
                    result = true;
                }
            }
        }
        return result;
    }
}
