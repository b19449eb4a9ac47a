/*
 * Highlights hit areas on a board whose child objects are ordered like the judge's dart area
 * names. The HideAllChild methods hide every child and start a new hit list. ShowTragetArea shows
 * one child and records it, and the colour methods tint only recorded children.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnlineBoard : MonoBehaviour
{

    /// <summary>
    /// Created only by the HideAllChild methods, so one of them must run before ShowTragetArea or
    /// the colour methods.
    /// </summary>
    private List<Transform> hitList;
    // Use this for initialization
    void Start()
    {

    }

    public void ShowTragetArea(TeldaDor.GameJudge.DartsAreaNames boardAreaName)
    {
        if (boardAreaName == TeldaDor.GameJudge.DartsAreaNames.Out || boardAreaName == TeldaDor.GameJudge.DartsAreaNames.Miss)
        {
            return;
        }
        // The area value is used as the child index, so an area with value 5 shows the sixth
        // child.
        int index = (int)boardAreaName;
        Log.i(boardAreaName + " " + index);
        Transform module = this.transform.GetChild(index);
        hitList.Add(module);
        module.gameObject.SetActive(true);
    }

    public void HideAllChild()
    {
        hitList = new List<Transform>();
        foreach (Transform t in this.transform)
        {
            t.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Tints the board texture and every highlighted area; ChangeColorSprite tints only the areas.
    /// </summary>
    public void ChangeColor (Color ChangeColor)
    {
        this.GetComponent<UITexture>().color = ChangeColor;
        foreach (Transform t in hitList)
        {
            t.gameObject.GetComponent<UISprite>().color = ChangeColor;
        }
    }

    public void ChangeColorSprite(Color ChangeColor)
    {
        foreach (Transform t in hitList)
        {
            t.gameObject.GetComponent<UISprite>().color = ChangeColor;
        }
    }


    public void HideAllChild(Color ChangeColor)
    {
        hitList = new List<Transform>();
        this.GetComponent<UITexture>().color = ChangeColor;
        foreach (Transform t in this.transform)
        {
            t.gameObject.GetComponent<UISprite>().color = ChangeColor;
            t.gameObject.SetActive(false);
        }
    }

    public void HideAllChildSprite(Color ChangeColor)
    {
        hitList = new List<Transform>();
        foreach (Transform t in this.transform)
        {
            t.gameObject.GetComponent<UISprite>().color = ChangeColor;
            t.gameObject.SetActive(false);
        }
    }
}
