/*
 * Plays the ShootForce effects: triple-bonus and complete-target animations switch preplaced
 * objects on, hit and bull-bonus effects instantiate prefabs under this panel, and most also play
 * a sound. Every Play method sets a shared busy flag and queues AnimationEnd to clear it three
 * seconds later, while PlayAnimation also hides its object after three seconds by coroutine. The
 * GUI checks IsTripleAnimationPlaying to delay the complete-target effect.
 */
using UnityEngine;
using System.Collections;
using TeldaDor;

public class ShootForceAnimationPanelManager : MonoBehaviour
{
    public GameObject tripleBonusAnimation;
    public GameObject tripleBonusLabelAnimation;
    public GameObject targetHitAnimationPrefab;
    public GameObject bullChallengeAnimation;
    public GameObject bullHitAnimationPrefab;
    public GameObject completeTargetAnimation;
    public GameObject inbullBonusAnimationPrefab;

    public GameObject outerbullBonusAnimationPrefab;




    void Start()
    {
        // Hides every direct child at startup so the toggled animations begin inactive.
        foreach (Transform item in transform)
        {
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// True from PlayTripleBonusAnimation until hideObjectCoroutine finishes for any object passed
    /// to PlayAnimation.
    /// </summary>
    private bool mIsTripleAnimationPlay = false;

    public void PlayTripleBonusAnimation()
    {
        mIsTripleAnimationPlay = true;
        mIsAnimationPlay = true;
        Invoke("AnimationEnd", 3.0f);

        GM.LEDController.ThreeLineRainbowLoop();

        GM.Sound.PlaySE(SE.Channel.ShootForce_TripleBonus, true);
        PlayAnimation(tripleBonusAnimation);
        PlayAnimation(tripleBonusLabelAnimation);
    }

    public void PlayTargetHitAnimation()
    {
        mIsAnimationPlay = true;
        Invoke("AnimationEnd", 3.0f);

        NGUITools.AddChild(gameObject, targetHitAnimationPrefab, targetHitAnimationPrefab.transform.position);

    }

    public void PlayBullChallengeAnimation()
    {
        mIsAnimationPlay = true;
        Invoke("AnimationEnd", 3.0f);

        GM.Sound.PlayBGM(BGM.Channel.ShootForceBullAnimation);
        // Stays active until StopBullChallengeAnimation, unlike the timed animations.
        bullChallengeAnimation.SetActive(true);
    }

    public void StopBullChallengeAnimation()
    {
        GM.Sound.StopBGM();
        bullChallengeAnimation.SetActive(false);
    }

    public void PlayBullHitAnimation()
    {
        mIsAnimationPlay = true;
        Invoke("AnimationEnd", 3.0f);

        NGUITools.AddChild(gameObject, bullHitAnimationPrefab, bullHitAnimationPrefab.transform.position);
    }

    public void PlayCompleteTargetAnimation()
    {
        mIsAnimationPlay = true;
        Invoke("AnimationEnd", 3.0f);

        GM.Sound.PlaySE(SE.Channel.ShootForce_AllTargetOpen, true);
        PlayAnimation(completeTargetAnimation);
    }


    public void PlayInbullBonusAnimation()
    {
        mIsAnimationPlay = true;
        Invoke("AnimationEnd", 3.0f);

        GM.Sound.PlaySE(SE.Channel.ShootForce_Hit_DBULLAnimation, true);
        NGUITools.AddChild(gameObject, inbullBonusAnimationPrefab, inbullBonusAnimationPrefab.transform.position);
    }
public void PlayOuterbullBonusAnimation()
    {
        mIsAnimationPlay = true;
        Invoke("AnimationEnd", 3.0f);

        GM.Sound.PlaySE(SE.Channel.ShootForce_Hit_SBULLAnimation, true);
        NGUITools.AddChild(gameObject, outerbullBonusAnimationPrefab, outerbullBonusAnimationPrefab.transform.position);
    }

    private void PlayAnimation(GameObject animation)
    {
        animation.SetActive(true);
        StartCoroutine(hideObjectCoroutine(animation));
    }

    /// <summary>
    /// Shared by all play methods; each queues its own AnimationEnd, and the earliest one to fire
    /// clears it.
    /// </summary>
    bool mIsAnimationPlay = false;

    void AnimationEnd()
    {
        mIsAnimationPlay = false;
    }

    public bool IsAnimationPlaying()
    {
        if (mIsAnimationPlay)
            return true;

        return false;
    }

    IEnumerator hideObjectCoroutine(GameObject animation)
    {
        // When any PlayAnimation target hides, the triple flag clears too, including for
        // completeTargetAnimation.
        yield return new WaitForSeconds(3);
        animation.SetActive(false);
        mIsTripleAnimationPlay = false;
    }

    public bool IsTripleAnimationPlaying()
    {
        if (mIsTripleAnimationPlay)
            return true;

        return false;
    }
}
