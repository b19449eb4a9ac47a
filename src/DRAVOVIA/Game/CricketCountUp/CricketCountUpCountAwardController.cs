/*
 * Plays the three-dart award animation for one player by revealing the UIGrid children under this
 * object one at a time. Each child is styled as a single, double, triple or miss in a player tint,
 * while a matching LED sequence runs. Init must run first, since every other method reads mGrid.
 * PlayAnimation hides everything and starts PlayAnimationCoroutine, which in turn starts
 * LEDAction, and the two coroutines run side by side on the same 0.8 second beat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRAVOVIA.Game.UI.CricketCountUp;
using TeldaDor;

namespace DRAVOVIA.Game.CricketCountUp
{
  public class CricketCountUpCountAwardController : MonoBehaviour
  {
    #region Private Members
    #region GamePlay
    private UIGrid mGrid;
    #endregion
    #endregion

    #region Constructor
    #endregion
    #region Public Properties
    #endregion
    #region Member Functions
    public void Init()
    {
      mGrid = GetComponentInChildren<UIGrid>();
      HideAllChild();
    }
    /// <summary>
    /// Only player numbers 1 to 4 start an animation; any other value just leaves the grid hidden.
    /// count must hold at least three entries, one style per dart, and the last argument is the LED
    /// pattern passed on to MarkCount.
    /// </summary>
    public void PlayAnimation(int playerNumber, int[] count)
    {
      HideAllChild();
      switch (playerNumber)
      {
        case 1:
          StartCoroutine(PlayAnimationCoroutine(CRCountUp.PlayerColor.Red, count[0], count[1], count[2], 1));
          break;
        case 2:
          StartCoroutine(PlayAnimationCoroutine(CRCountUp.PlayerColor.Orange, count[0], count[1], count[2], 4));
          break;
        case 3:
          StartCoroutine(PlayAnimationCoroutine(CRCountUp.PlayerColor.Yellow, count[0], count[1], count[2], 5));
          break;
        case 4:
          StartCoroutine(PlayAnimationCoroutine(CRCountUp.PlayerColor.Green, count[0], count[1], count[2], 3));
          break;
      }
    }
    private IEnumerator PlayAnimationCoroutine(CRCountUp.PlayerColor playerColor, int firstScoreStyle, int secondScoreStyle, int thirdScoreStyle, int AnimationColor)
    {
      // The LED coroutine is started, not awaited, so lights and icons advance together. Icons
      // appear at 0.8, 1.6 and 2.4 seconds, and the grid is hidden again at 3.2.
      StartCoroutine(LEDAction(AnimationColor));
      yield return new WaitForSeconds(0.8f);
      ShowScore(0, firstScoreStyle, playerColor);

      yield return new WaitForSeconds(0.8f);
      ShowScore(1, secondScoreStyle, playerColor);

      yield return new WaitForSeconds(0.8f);
      ShowScore(2, thirdScoreStyle, playerColor);

      yield return new WaitForSeconds(0.8f);
      HideAllChild();
    }
    private IEnumerator LEDAction(int AnimationColor)
    {
      float delay = 0.8f;
      yield return new WaitForSeconds(delay);

      // After the first 0.8 second wait, MarkCount fires at 0.8, 1.6 and 2.4 seconds. The current
      // player's background light is restored at 3.2, when the icons are hidden.
      for (int i = 0; i < 3; i++)
      {
        GM.LEDController.MarkCount(AnimationColor);
        yield return new WaitForSeconds(delay);
      }
      GM.LEDController.LightUpBackGround(0, GM.GJ.CurrentPlayerIndex);
    }

    private void ShowScore(int index, int scoreStyle, CRCountUp.PlayerColor playerColor)
    {
      GM.Sound.PlaySE(SE.Channel.CRICKET_MARK, true);
      // The index picks the grid child directly, so the grid needs at least three children for
      // indexes 0 to 2.
      GameObject child = (mGrid.GetChild(index)).gameObject;

      child.SetActive(true);
      UISprite childSprite = child.GetComponent<UISprite>();
      // A style value outside 0 to 3 leaves the child visible with whatever sprite and colour it
      // had before.
      switch (scoreStyle)
      {
        case 1:
          ShowSingleScore(playerColor, childSprite);
          break;
        case 2:
          ShowDoubleScore(playerColor, childSprite);
          break;
        case 3:
          ShowTripleScore(playerColor, childSprite);
          break;
        case 0:
          ShowMissScore(playerColor, childSprite);
          break;
      }
    }

    private void ShowSingleScore(CRCountUp.PlayerColor playerColor, UISprite sprite)
    {
      sprite.spriteName = "Cr_Single";
      CheckColor(playerColor, sprite);
    }
    private void ShowDoubleScore(CRCountUp.PlayerColor playerColor, UISprite sprite)
    {
      sprite.spriteName = "Cr_Double";
      CheckColor(playerColor, sprite);
    }
    private void ShowTripleScore(CRCountUp.PlayerColor playerColor, UISprite sprite)
    {
      sprite.spriteName = "Cr_Triple";
      CheckColor(playerColor, sprite);
    }
    private void ShowMissScore(CRCountUp.PlayerColor playerColor, UISprite sprite)
    {
      // Yellow gets its own miss sprite with no tint. Every other player gets the green miss
      // sprite tinted by CheckColor, after which Green is reset to white, so only Red and Orange
      // misses keep a tint.
      if (playerColor == CRCountUp.PlayerColor.Yellow)
      {
        sprite.spriteName = "standard_cricket_miss_yellow";
      }
      else
      {
        sprite.spriteName = "standard_cricket_miss_green";
        CheckColor(playerColor, sprite);
      }
      if (playerColor == CRCountUp.PlayerColor.Yellow || playerColor == CRCountUp.PlayerColor.Green)
      {
        sprite.color = new Color(1, 1, 1);
      }
    }

    private void CheckColor(CRCountUp.PlayerColor playerColor, UISprite sprite)
    {
      // The tint is not the one named after the player colour: Green gets the SetYellowColor tint,
      // Orange gets SetGreenColor and Yellow gets SetBlueColor. Only Red matches.
      switch (playerColor)
      {
        case CRCountUp.PlayerColor.Red:
          SetRedColor(sprite);
          break;
        case CRCountUp.PlayerColor.Green:
          SetYellowColor(sprite);
          break;
        case CRCountUp.PlayerColor.Orange:
          SetGreenColor(sprite);
          break;
        case CRCountUp.PlayerColor.Yellow:
          SetBlueColor(sprite);
          break;
      }
    }

    private void SetRedColor(UISprite sprite)
    {
      sprite.color = new Color(1f, 0.1176471f, 0.1176471f);
    }
    private void SetGreenColor(UISprite sprite)
    {
      sprite.color = new Color(0.1568628f, 1f, 0.1568628f);
    }
    private void SetBlueColor(UISprite sprite)
    {
      sprite.color = new Color(0, 0.5490196f, 1);
    }
    private void SetYellowColor(UISprite sprite)
    {
      sprite.color = new Color(1, 0.7450981f, 0);
    }

    /// <summary>
    /// Every grid child is deactivated, including any left showing by an earlier, unfinished
    /// animation.
    /// </summary>
    private void HideAllChild()
    {
      List<Transform> childs = mGrid.GetChildList();
      foreach (Transform t in childs)
      {
        (t).gameObject.SetActive(false);
      }
    }
    #endregion
  }
}
