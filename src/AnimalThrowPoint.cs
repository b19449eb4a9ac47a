using System.Collections.Generic;
using TeldaDor;
using UnityEngine;

public class AnimalThrowPoint : MonoBehaviour
{

    List<Transform> hitList = new List<Transform>();


    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Child order must match the DartsAreaNames values, because the enum value is used as the
    /// child index.
    /// </summary>
    public void ShowTragetArea(GameJudge.DartsAreaNames boardAreaName)
    {
        if (boardAreaName == GameJudge.DartsAreaNames.Out || boardAreaName == GameJudge.DartsAreaNames.Miss)
        {
            return;
        }

        // Bull hits do not clear earlier highlights, so they build up; any other hit shows only
        // itself.
        if (boardAreaName != GameJudge.DartsAreaNames.Double_Bull && boardAreaName != GameJudge.DartsAreaNames.Single_Bull)
        {
            HideAllChild();
        }

        var index = (int)boardAreaName;
        var target = transform.GetChild(index);
        // hitList starts empty and is renewed in HideAllChild, so bull hits add to the current list.
        hitList.Add(target);
        target.gameObject.SetActive(true);
    }

    public void HideAllChild()
    {
        hitList = new List<Transform>();

        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }
}
