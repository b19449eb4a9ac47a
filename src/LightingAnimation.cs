/*
 * Makes one block's background blink by swapping its sprite on a half-second timer: gray, then
 * back to blue for the orange state or red for the red one, so a full cycle takes one second. The
 * loops never end on their own. StopLightingAnimation ends every coroutine this component runs,
 * whichever colour it is.
 */
using UnityEngine;
using System.Collections;

public class LightingAnimation : MonoBehaviour
{
  private const float DelayTime = 0.5f;

  //
  // public 
  //

  public UISprite backgroundSprite;

  public void PlayOrangeLightingAnimation()
  {
    StartCoroutine(PlayOrangeLightingAnimationCoroutine());
  }

  public void PlayRedLightingAnimation()
  {
    StartCoroutine(PlayRedLightingAnimationCoroutine());
  }

  public void StopLightingAnimation()
  {
    StopAllCoroutines();
  }


  //
  // private 
  //

  IEnumerator PlayOrangeLightingAnimationCoroutine()
  {
    for (; ; )
    {
      yield return new WaitForSeconds(DelayTime);
      backgroundSprite.spriteName = "two_line_block_gray";
      yield return new WaitForSeconds(DelayTime);
      backgroundSprite.spriteName = "two_line_block_blue";
    }
  }

  IEnumerator PlayRedLightingAnimationCoroutine()
  {
    for (; ; )
    {
      yield return new WaitForSeconds(DelayTime);
      backgroundSprite.spriteName = "two_line_block_gray";
      yield return new WaitForSeconds(DelayTime);
      backgroundSprite.spriteName = "two_line_block_red";
    }
  }
}
