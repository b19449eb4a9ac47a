/*
 * Drives one board target. The target has a normal sprite and three ranked marker sprites: first,
 * second and third. On Start, the marker sprite names are taken from the object's name, the
 * markers are layered, and each marker starts bobbing up and down in a loop. Each Show method
 * hides all four sprites and then turns one on, so exactly one sprite is visible. isActiveTarget
 * reports whether a ranked marker is showing, and the board uses that to re-rank targets.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShootForceTarget : MonoBehaviour
{
    public UISprite _Bg;
    public UISprite normalTargetSprite;
    public UISprite firstTargetSprite;
    public UISprite secondTargetSprite;
    public UISprite thirdTargetSprite;

    void Start()
    {
        Init();
    }

    private void Init()
    {
        string targetTag = gameObject.name;
        // Drops the first seven characters of the object name and keeps the rest as the number. A
        // name "abcdefg12" gives "12", and so "first_target_12". A name shorter than seven
        // characters throws.
        string targetNumber = targetTag.Remove(0, 7);
        firstTargetSprite.spriteName = "first_target_" + targetNumber;
        secondTargetSprite.spriteName = "second_target_" + targetNumber;
        thirdTargetSprite.spriteName = "third_target_" + targetNumber;

        // Higher depth draws on top, so the first marker covers the second and the second covers
        // the third.
        firstTargetSprite.depth = 6;
        secondTargetSprite.depth = 5;
        thirdTargetSprite.depth = 4;

        StartTweenAnimation(firstTargetSprite.gameObject, 0.03f, 1.2f);
        StartTweenAnimation(secondTargetSprite.gameObject, 0.01f, 1.5f);
        StartTweenAnimation(thirdTargetSprite.gameObject, 0.01f, 1.5f);
    }

    private void StartTweenAnimation(GameObject targetObject, float distance, float time)
    {
        // The path runs from distance above the current world position to distance below it.
        // Position is read once, at Init. The two-argument Vector3 sets z to 0.
        Vector3[] destinationArray = new[]
            {
                new Vector3(targetObject.transform.position.x, targetObject.transform.position.y + distance),
                new Vector3(targetObject.transform.position.x, targetObject.transform.position.y - distance),
            };

        // Ping-pong looping with easeOutSine makes the sprite bob between the two points forever,
        // taking time seconds per leg.
        iTween.MoveTo(targetObject, iTween.Hash(
            "easeType", iTween.EaseType.easeOutSine,
            "time", time,
            "looptype", iTween.LoopType.pingPong,
            "path", destinationArray,
            "movetopath", false));
    }

    public void ShowFirstTarget()
    {
        HideAllTargets();
        firstTargetSprite.gameObject.SetActive(true);
    }

    public void ShowSecondTarget()
    {
        HideAllTargets();
        secondTargetSprite.gameObject.SetActive(true);
    }

    public void ShowThirdTarget()
    {
        HideAllTargets();
        thirdTargetSprite.gameObject.SetActive(true);
    }

    public void ShowNormalTarget()
    {
        HideAllTargets();
        normalTargetSprite.gameObject.SetActive(true);
    }

    /// <summary>
    /// The normal sprite does not count. Only one of the three ranked markers being active returns
    /// true.
    /// </summary>
    public bool isActiveTarget()
    {
        if (firstTargetSprite.gameObject.activeSelf)
        {
            return true;
        }

        if (secondTargetSprite.gameObject.activeSelf)
        {
            return true;
        }

        if (thirdTargetSprite.gameObject.activeSelf)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Every Show method calls this first, which keeps at most one of the four sprites active.
    /// </summary>
    private void HideAllTargets()
    {
        normalTargetSprite.gameObject.SetActive(false);

        firstTargetSprite.gameObject.SetActive(false);

        secondTargetSprite.gameObject.SetActive(false);

        thirdTargetSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// Alpha is set on all five sprites, hidden ones included, so a sprite shown later keeps the
    /// same fade.
    /// </summary>
    public void AlphaChangeAllChild(float mAlpha)
    {
        _Bg.alpha = mAlpha;

        normalTargetSprite.alpha = mAlpha;
        firstTargetSprite.alpha = mAlpha;
        secondTargetSprite.alpha = mAlpha;
        thirdTargetSprite.alpha = mAlpha;
    }
}
