/*
 * Manages one player's row of heart sprites in a UIGrid. Init must run first: it caches the grid,
 * gives every heart the sprite heart_<playerNumber>, hides them all and starts revealing them one
 * by one. DecrementHeart hides the rightmost visible heart. GrayOut tints the row gray and shrinks
 * it; Show restores white and full size. Both also narrow or widen the grid spacing to match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeartGrid : MonoBehaviour
{
    /// <summary>
    /// Set only in Init, and every other method relies on it.
    /// </summary>
    UIGrid mGrid;
	public void Init(int playerNumber)
	{        
        mGrid = GetComponent<UIGrid>();
        var childList = mGrid.GetChildList();
        foreach (var child in childList)
        {
            UISprite uiSprite = child.GetComponent<UISprite>();
            uiSprite.spriteName = "heart_" + playerNumber;
            child.gameObject.SetActive(false);
        }
        StartCoroutine("ShowHeartCoroutine");
    }

    public void DecrementHeart()
    {
        var childList = mGrid.GetChildList();
        // Reversed so the search starts from the last child and hides the rightmost active heart
        // first; if no heart is active nothing changes.
        childList.Reverse();
        foreach (var child in childList)
        {
            if (child.gameObject.activeSelf)
            {
                child.gameObject.SetActive(false);
                break;
            }
        }
    }

    public void GrayOut()
    {
        var childList = mGrid.GetChildList();
        foreach (var child in childList)
        {
            UISprite uiSprite = child.GetComponent<UISprite>();
            uiSprite.color = Color.gray;
            PlayScaleDownAnimation(child.gameObject);
        }
    }

    public void Show()
    {
        var childList = mGrid.GetChildList();
        foreach (var child in childList)
        {
            UISprite uiSprite = child.GetComponent<UISprite>();
            uiSprite.color = Color.white;
            PlayScaleUpAnimation(child.gameObject);
        }
    }

    IEnumerator ShowHeartCoroutine()
    {
        var childList = mGrid.GetChildList();
        int index = 0;
        while (index < childList.Count)
        {
            // One heart appears every 0.2 s, so with five hearts the last one shows after 1.0 s.
            yield return new WaitForSeconds(0.2f);
            var childObject = childList[index].gameObject;
            childObject.SetActive(true);
            index++;
        }
    }

    void PlayScaleDownAnimation(GameObject heartObject)
    {
        iTween.ScaleTo(heartObject, iTween.Hash("scale", new Vector3(0.8f, 0.8f, 0.8f), "time", 0.1f, "easetype", iTween.EaseType.linear));
        // Cell width and reposition are applied once per heart, packing the row to 30 units per
        // cell while each 0.1 s scale tween runs.
        mGrid.cellWidth = 30f;
        mGrid.Reposition();
    }

    void PlayScaleUpAnimation(GameObject heartObject)
    {
        iTween.ScaleTo(heartObject, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.1f, "easetype", iTween.EaseType.linear));
        // Restores the 40-unit spacing that pairs with full scale.
        mGrid.cellWidth = 40f;
        mGrid.Reposition();
    }
}
