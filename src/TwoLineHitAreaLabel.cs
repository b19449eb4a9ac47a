/*
 * Shows a banner naming the area just hit. It slides in from the left, stays on screen, then hides
 * itself.
 */
using UnityEngine;
using System.Collections;

public class TwoLineHitAreaLabel : MonoBehaviour
{
  //
  // public
  //

    public UILabel[] labelArray;
    Vector3 startPosition;

    void Start()
    {
        // The rest position is recorded once, before hiding, and restored in Show, because
        // iTween.MoveFrom animates from the offset back to wherever the object is when called.
        startPosition = transform.position;
        gameObject.SetActive(false);
    }

    public void Show(string areaKey)
    {
        gameObject.SetActive(true);
        transform.position = startPosition;

        string str = GBB.ble_nm_dic[areaKey];

        foreach (UILabel label in labelArray)
        {
            // Names containing "BULL" are shown as they are; any other name gets "HIT" appended.
            if (str.Contains("BULL"))
            {
                label.text = str;
            }
            else
            {
                label.text = str + "HIT";
            }
        }

        // Slides in from local x -800 over 0.2 seconds. On completion, iTween calls
        // OnCompleteAnimation, which hides the banner 1.6 seconds later.
        iTween.MoveFrom(gameObject, iTween.Hash(
            "x", -800,
            "islocal", true,
            "easetype", iTween.EaseType.linear,
            "time", 0.2f,
            "oncompletetarget", gameObject,
            "oncomplete", "OnCompleteAnimation"
          ));
    }

    IEnumerator OnCompleteAnimation()
    {
        yield return new WaitForSeconds(1.6f);
        gameObject.SetActive(false);
    }
}
