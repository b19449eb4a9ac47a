/*
 * Spawns effect prefabs under targetObject and plays their sounds for the two-line game. Every
 * effect goes through PlayAnimation, which adds a prefab instance as an NGUI child of
 * targetObject. Callers then place, rotate or scale that instance. The one-line and two-line
 * effects start their sound at once but spawn the prefab after a delay in a coroutine on this
 * component, followed by an LED call.
 */
using UnityEngine;
using System.Collections;
using static TeldaDor.GM;

public class TwoLineAnimationManager : MonoBehaviour 
{

  public GameObject targetObject;
  public GameObject hitAnimationPrefab;
  public GameObject oneLineAnimationPrefab;
  public GameObject bingoAnimationPrefab;
  public GameObject twoLineAnimationPrefab;
  public GameObject bullAnimationPrefab;
  public GameObject bullShuffleAnimationPrefab;

  public void PlayHitAnimation(Vector3 position)
  {
    GameObject gameObject = PlayAnimation(hitAnimationPrefab);
    gameObject.transform.position = position;
  }

  public void PlayOneLineAnimation()
  {
    Sound.PlaySE(SE.Channel.OneLineComplete, true);

    StartCoroutine(PlayOneLineAnimationCoroutine());
  }

  public void PlayTwoLineAnimation()
  {
    Sound.PlaySE(SE.Channel.TwoLineComplete, true);

    StartCoroutine(PlayTwoLineAnimationCoroutine());
  }

  public void PlayVerticalBingoAnimation(Vector3 position)
  {
    GameObject gameObject = PlayAnimation(bingoAnimationPrefab);
    // Only the given x is kept; y and z are fixed, so the strip sits along that column at a set
    // height.
    gameObject.transform.position = new Vector3(position.x, 0.13f, 0);
  }

  public void PlayHorizontalBingoAnimation(Vector3 position)
  {
    GameObject gameObject = PlayAnimation(bingoAnimationPrefab);
    gameObject.transform.position = new Vector3(0, position.y, 0);
    // The same prefab as the vertical bingo, turned 90 degrees to lie along the row at the given
    // y.
    gameObject.transform.localEulerAngles = new Vector3(0, 0, 90);
  }

  public void PlayCrossFromRightTopBingoAnimation()
  {
    GameObject gameObject = PlayAnimation(bingoAnimationPrefab);
    gameObject.transform.position = new Vector3(0, 0.1f, 0);
    gameObject.transform.localEulerAngles = new Vector3(0, 0, -40);
    // Diagonals use a 40-degree tilt, negative here and positive for the left-top cross, plus a
    // 1.5 stretch on y so the strip spans corner to corner.
    gameObject.transform.localScale = new Vector3(1, 1.5f, 1);

  }

  public void PlayCrossFromLeftTopBingoAnimation()
  {
    GameObject gameObject = PlayAnimation(bingoAnimationPrefab);
    gameObject.transform.position = new Vector3(0, 0.1f, 0);
    gameObject.transform.localEulerAngles = new Vector3(0, 0, 40);
    gameObject.transform.localScale = new Vector3(1, 1.5f, 1);

  }

  public void PlayBullAnimation()
  {
    Sound.PlaySE(SE.Channel.BullTwoLine, true);

    PlayAnimation(bullAnimationPrefab);
  }

  public void PlayBullShuffleAnimation()
  {
    Sound.PlaySE(SE.Channel.BullShuffle, true);

    GameObject gameObject = PlayAnimation(bullShuffleAnimationPrefab);
    // Sets localPosition, where the other effects set world position.
    gameObject.transform.localPosition = new Vector3(0f, 80f, 0f);
  }

  #region private function

  GameObject PlayAnimation(GameObject animationPrefab)
  {
    return NGUITools.AddChild(targetObject, animationPrefab);
  }


  IEnumerator PlayOneLineAnimationCoroutine()
  {
    // The sound has already started; the prefab appears 1.5 seconds later, or not at all if this
    // component is disabled or destroyed first.
    yield return new WaitForSeconds(1.50f);
    PlayAnimation(oneLineAnimationPrefab);

    // The LED argument depends on whose turn it is: 5 while the current player is Orange, 1
    // otherwise.
    if (MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor == TwoLineColor.Orange)
    {
      TeldaDor.GM.LEDController.OnelineComplete(5);
    }
    else
    {
      TeldaDor.GM.LEDController.OnelineComplete(1);
    }
  }

  IEnumerator PlayTwoLineAnimationCoroutine()
  {
    yield return new WaitForSeconds(1f);
    PlayAnimation(twoLineAnimationPrefab);
    TeldaDor.GM.LEDController.OneLineRainbowLoop();

  }

  #endregion
}
