/*
 * Draws the 5-by-5 block grid from TwoLineBlock data. Awake pairs the UITable's children with grid
 * cells in row-major order and caches each cell's label, background sprite, yellow frame and
 * LightingAnimation. UpdateTable and UpdateChild then copy a block's label, colour and Reach flag
 * onto those widgets, so Awake must run before either is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class TwoLineBlockTable : MonoBehaviour
{
  //
  // private
  //

  List<Transform> mChildList;
  Child[,] mChildArray2D = new Child[5, 5];


  class Child
  {
    public UILabel Label { get; set; }
    public UISprite Background { get; set; }
    public UISprite YellowFrame { get; set; }
    public LightingAnimation LightingAnimation { get; set; }
  }
  //
  // function
  //

  void Awake()
  {
    UITable uiTable = GetComponent<UITable>();
    // Needs at least 25 children. A child without a "Background" or "YellowFrame" child throws
    // here.
    mChildList = uiTable.GetChildList();

    int childIndex = 0;
    for (int i = 0; i < 5; ++i)
    {
      for (int j = 0; j < 5; ++j)
      {
        Child child = new Child();
        child.Label = mChildList[childIndex].GetComponentInChildren<UILabel>();
        child.Background = mChildList[childIndex].Find("Background").GetComponent<UISprite>();
        child.YellowFrame = mChildList[childIndex].Find("YellowFrame").GetComponent<UISprite>();
        child.LightingAnimation = mChildList[childIndex].GetComponent<LightingAnimation>();

        mChildArray2D[i, j] = child;

        // The flat index is i*5+j, so cell [2,3] is child 13.
        ++childIndex;
      }
    }
  }

  public void UpdateTable(TwoLineBlock[,] targetArray)
  {
    for (int i = 0; i < 5; ++i)
    {
      for (int j = 0; j < 5; ++j)
      {
        TwoLineBlock twoLineBlock = targetArray[i, j];
        Child child = mChildArray2D[i, j];

        UpdateChild(child, twoLineBlock);
      }
    }
  }

  public void UpdateChild(int i, int j, TwoLineBlock twoLineBlock)
  {
    Child child = mChildArray2D[i, j];
    UpdateChild(child, twoLineBlock);
  }

  /// <summary>
  /// Takes the flat row-major index used in Awake, not a row and column.
  /// </summary>
  public Vector3 GetChildPosition(int index)
  {
    return mChildList[index].position;
  }

  void UpdateChild(Child child, TwoLineBlock twoLineBlock)
  {
    child.Label.text = twoLineBlock.Label;

    UISprite background = child.Background;

    switch (twoLineBlock.Color)
    {
      case TwoLineColor.Red:
        child.LightingAnimation.StopLightingAnimation();
        background.spriteName = "two_line_block_red";
        break;

      case TwoLineColor.Orange:
        child.LightingAnimation.StopLightingAnimation();
        // The Orange state uses the blue sprite, the same one LightingAnimation's orange blink
        // uses.
        background.spriteName = "two_line_block_blue";
        break;

      case TwoLineColor.FlashingRed:
        // Flashing states only start the blink. The sprite keeps its current image until the first
        // half-second swap.
        child.LightingAnimation.PlayRedLightingAnimation();
        break;

      case TwoLineColor.FlashingOrange:
        child.LightingAnimation.PlayOrangeLightingAnimation();
        break;

      case TwoLineColor.Blue:
        // A Blue block shows the orange sprite unless Bingo is set. With Bingo set, it shows red
        // for a Red current player and blue otherwise.
        if (twoLineBlock.Bingo)
        {
            if (MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor == TwoLineColor.Red)
            {
                 background.spriteName = "two_line_block_red";
            }
            else
            {
                background.spriteName = "two_line_block_blue";
            }
        }
        else
        {
          background.spriteName = "two_line_block_orange";
        }
        break;

      default:
        // Gray, None and any other colour stop the blink and show gray.
        child.LightingAnimation.StopLightingAnimation();
        background.spriteName = "two_line_block_gray";
        break;
    }

    // The yellow frame is shown exactly while Reach is set.
    if (twoLineBlock.Reach)
    {
      child.YellowFrame.enabled = true;
    }
    else
    {
      child.YellowFrame.enabled = false;
    }
  }

}
