/*
 * Holds the board's target objects, with area number n mapped to array index n - 1. ResetTargets
 * turns every target back on with its normal sprite. It then hides the hit areas and ranks up to
 * three of the remaining targets as first, second and third. Where ranking starts depends on how
 * many of 24 throws are left. SetTargesView hides newly hit areas and re-ranks only targets that
 * already show a marker. GetActiveTargetsCount reports each target as 1 for active or 0 for
 * hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShootForceTargetBoard : MonoBehaviour
{
    [SerializeField]
    private GameObject[] mTargets;
    public UITexture _Board;

    public void SetTargesView(List<int> hitAreaNumberList)
    {
        foreach (int areaNumber in hitAreaNumberList)
        {
            // Area numbers are one-based, so each entry must be between 1 and mTargets.Length, or
            // indexing throws.
            int targetIndex = areaNumber - 1;
            mTargets[targetIndex].SetActive(false);
        }

        // i counts how many ranks have been handed out. There is no case for 3 or more, so any
        // further ranked target keeps its current marker.
        int i = 0;
        foreach (GameObject target in mTargets)
        {
            if (target.activeSelf == false)
            {
                continue;
            }
            ShootForceTarget shootForceTarget = target.GetComponent<ShootForceTarget>();
            // Only already-ranked targets are promoted, in array order. If the first of three
            // ranked targets is hit, the other two become first and second, and no new third is
            // picked here.
            if (shootForceTarget.isActiveTarget() == false)
            {
                continue;
            }

            switch (i)
            {
                case 0:
                    shootForceTarget.ShowFirstTarget();
                    i++;
                    break;

                case 1:
                    shootForceTarget.ShowSecondTarget();
                    i++;
                    break;

                case 2:
                    shootForceTarget.ShowThirdTarget();
                    i++;
                    break;
            }
        }
    }

    public void ResetTargets(List<int> hitAreaNumberList)
    {
        foreach (GameObject target in mTargets)
        {
            target.SetActive(true);
            target.GetComponent<ShootForceTarget>().ShowNormalTarget();
        }

        // 3 is the number of ranks: first, second and third.
        UpdateTargetPriority(hitAreaNumberList, 3);
    }

    public void AllChildAlphaChange(float mAlpha)
    {
        _Board.alpha = mAlpha;
        foreach (GameObject target in mTargets)
        {
            target.GetComponent<ShootForceTarget>().AlphaChangeAllChild(mAlpha);
        }
    }

    private void UpdateTargetPriority(List<int> hitAreaNumberList, int length)
    {
        foreach (int areaNumber in hitAreaNumberList)
        {
            int targetIndex = areaNumber - 1;
            mTargets[targetIndex].SetActive(false);
        }

        List<GameObject> activeTargets = GetActiveTargets();
        // Ranking starts at activeTargets.Count minus the throws left out of 24, floored at 0.
        // With 10 active targets and 20 throws made, 4 are left, so diff is 6 and ranks go to
        // active indices 6, 7 and 8. With 4 throws made, diff is negative and ranking starts at
        // index 0.
        int throwCount = 24 - TeldaDor.GM.GJ.CurrentPlayer.GetThrowCount(); ;
        int diff = activeTargets.Count - throwCount;

        if (diff < 0)
        {
            diff = 0;
        }
        int index = 0;
        for (int i = diff; i < activeTargets.Count; i++)
        {

            ShootForceTarget shootForceTarget = activeTargets[i].GetComponent<ShootForceTarget>();
            if (shootForceTarget.gameObject.activeSelf == false)
            {
                continue;
            }

            // Stops once length ranks have been given out; the remaining targets keep the normal
            // sprite that ResetTargets set.
            if (index == length)
            {
                break;
            }

            switch (index)
            {
                case 0:
                    shootForceTarget.ShowFirstTarget();
                    index++;
                    break;

                case 1:
                    shootForceTarget.ShowSecondTarget();
                    index++;
                    break;

                case 2:
                    shootForceTarget.ShowThirdTarget();
                    index++;
                    break;
            }
        }
    }

    private List<GameObject> GetActiveTargets()
    {
        List<GameObject> activeTargets = new List<GameObject>();
        foreach (GameObject target in mTargets)
        {
            if (target.activeSelf)
            {
                activeTargets.Add(target);
            }
        }
        return activeTargets;
    }

    /// <summary>
    /// The list matches mTargets in length and order, 1 for an active target and 0 for a hidden
    /// one.
    /// </summary>
    public List<int> GetActiveTargetsCount()
    {
        List<int> activeTargetsCountList = new List<int>();
        foreach (GameObject target in mTargets)
        {
            if (target.activeSelf)
            {
                activeTargetsCountList.Add(1);
            }
            else
            {
                activeTargetsCountList.Add(0);
            }
        }
        return activeTargetsCountList;
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

}
