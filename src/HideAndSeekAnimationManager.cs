/*
 * Plays the Hide and Seek visual effects. Most effects instantiate a prefab under animationPanel
 * with NGUITools.AddChild. Player and round cut-ins go to singleton animation players, and the
 * camera shake uses an iTweenEvent found by Init, so Init must run before PlayShakeAnimation. Two
 * coroutines handle the timed effects. The special bonus spawns two prefabs 1.5 seconds apart,
 * each with a sound. The finish effect waits until the panel holds at most two children, plays,
 * waits five seconds, then raises completeFinishAnimationEvent.
 */
using System;
using System.Collections;
using static TeldaDor.GM;
using UnityEngine;

public class HideAndSeekAnimationManager : MonoBehaviour
{
    public UIPanel animationPanel;
    public GameObject foundAnimationPrefab;
    public GameObject halfAnimationPrefab;
    public GameObject minus100Animation;
    public GameObject singleBonusAnimationPrefab;
    public GameObject doubleBonusAnimationPrefab;
    public GameObject tripleBonusAnimationPrefab;
    public GameObject specialBonusAnimationPrefab_1;
    public GameObject specialBonusAnimationPrefab_2;
    public GameObject gameFinishAnimationPrefab;
    public GameObject bullHitAnimationPrefab;

    /// <summary>
    /// Found once in Init and reused for every shake.
    /// </summary>
    iTweenEvent mShakeAnimation;

    /// <summary>
    /// Raised once per PlayGameFinishAnimation call, five seconds after the finish prefab is
    /// spawned.
    /// </summary>
    public event Action completeFinishAnimationEvent;

    public void Init()
    {
        // Takes the first Camera found among this object's children and the iTweenEvent on that
        // camera.
        mShakeAnimation = GetComponentInChildren<Camera>().GetComponent<iTweenEvent>();
    }

    public void PlayPlayerChangeAnimation(int playerNumber)
    {
        // The index is number minus one, and GetPlayer then receives index plus one, so the
        // original 1-based number is what gets passed; playerNumber 2 calls GetPlayer(2).
        var index = playerNumber - 1;
        var player = GJ.GetPlayer(index + 1);
        var nickname = player.PlayerEntiy.nickname;
        MonoSingleton<PlayerChangeCutInAnimation>.instance.Play(nickname, false);
    }

    public void PlayRoundChangeAnimation(HideAndSeekGameInfo gameInfo)
    { 
    	// Round 10, which HideAndSeekGameInfo treats as the final round, passes true to the round
    	// cut-in; every other round passes false.
    	if (gameInfo.CurrentRoundCount == 10)
        {
            MonoSingleton<RoundChangeAnimation>.instance.Play(gameInfo.CurrentRoundCount, true);
        }
        else
        { 
            MonoSingleton<RoundChangeAnimation>.instance.Play(gameInfo.CurrentRoundCount, false);
        }
    }

    /// <summary>
    ///     「見つかった」演出
    /// </summary>
    public void PlayFoundAnimation()
    {
        NGUITools.AddChild(animationPanel.gameObject, foundAnimationPrefab);
    }

    /// <summary>
    ///    シェイクアニメーション
    /// </summary>
    public void PlayShakeAnimation()
    {
        mShakeAnimation.Play();
    }

    public void PlaySingleBonusAnimation()
    {
        NGUITools.AddChild(animationPanel.gameObject, singleBonusAnimationPrefab);
    }

    public void PlayDoubleBonusAnimation()
    {
        NGUITools.AddChild(animationPanel.gameObject, doubleBonusAnimationPrefab);
    }

    public void PlayTripleBonusAnimation()
    {
        NGUITools.AddChild(animationPanel.gameObject, tripleBonusAnimationPrefab);
    }

    public void PlaySpecialBonusAnimation()
    {
        StartCoroutine(PlaySpecialBonusAnimationCoroutine());
    }

    IEnumerator PlaySpecialBonusAnimationCoroutine()
    {
        Sound.PlaySE(SE.Channel.HideAndSeek_SpecialBonus, true);

        NGUITools.AddChild(animationPanel.gameObject, specialBonusAnimationPrefab_1);
        // The second prefab and its sound start 1.5 seconds after the first, without waiting for
        // the first prefab to finish.
        yield return new WaitForSeconds(1.5f);
        Sound.PlaySE(SE.Channel.HideAndSeek_Plus_200, true);
        NGUITools.AddChild(animationPanel.gameObject, specialBonusAnimationPrefab_2);
    }

    /// <summary>
    ///     ハーフ演出
    /// </summary>
    public void PlayHalfAnimation()
    {
        NGUITools.AddChild(animationPanel.gameObject, halfAnimationPrefab);
    }

    /// <summary>
    ///     ハズレ演出
    /// </summary>
    public void PlayMinus100Animation()
    {
        NGUITools.AddChild(animationPanel.gameObject, minus100Animation);
    }

    /// <summary>
    ///     bull演出
    /// </summary>
    public void PlayBullHitAnimation()
    {
        var instance = NGUITools.AddChild(animationPanel.gameObject, bullHitAnimationPrefab);
        // Puts the bull effect at a fixed local offset instead of the panel origin that AddChild
        // uses.
        instance.transform.localPosition = new Vector3(-40, -40, -12);
    }

    /// <summary>
    ///     ゲーム終了演出
    /// </summary>
    public void PlayGameFinishAnimation()
    {
        StartCoroutine(PlayGameFinishAnimationCoroutine());
    }

    IEnumerator PlayGameFinishAnimationCoroutine()
    {
        // Polls once per frame and spawns the finish prefab only once the panel has two or fewer
        // children, so it does not start on top of other effects still under the panel.
        while (animationPanel.transform.childCount > 2)
        {
            yield return null;
        }

        NGUITools.AddChild(animationPanel.gameObject, gameFinishAnimationPrefab);

        yield return new WaitForSeconds(5);

        // The null check covers the case where nobody has subscribed.
        if (completeFinishAnimationEvent != null)
        {
            completeFinishAnimationEvent();
        }

    }

}
