/// <summary>
/// Decides whether one line of a 5-by-5 block grid, indexed [row, column], is won, and by which
/// colour. Each check takes the line's first cell, then walks the other four. A Gray or flashing
/// cell ends the check with None, and a Blue cell matches anything. The first non-Blue colour
/// becomes the one every later cell must equal. For example, Blue, Red, Blue, Red, Red gives Red,
/// while Red, Orange gives None at the second cell. Five Blue cells give Blue.
/// </summary>
public static class TwoLineBingoChecker
{
  //
  // public functio
  //

  public static TwoLineColor CheckBingoHorizontal(TwoLineBlock[,] targetArray2D,
    int horizontalLineIndex)
  {
    Log.i("横 " + horizontalLineIndex);
    // The first index is the row, so this walks the five columns of one row.
    TwoLineColor bingoColor = targetArray2D[horizontalLineIndex, 0].Color;
    if (!IsValidColor(bingoColor)) return TwoLineColor.None;

    for (int j = 1; j < 5; ++j)
    {
      TwoLineBlock targetBlock = targetArray2D[horizontalLineIndex, j];

      if (!IsValidColor(targetBlock.Color)) return TwoLineColor.None;

      if (targetBlock.Color == TwoLineColor.Blue) continue;

      // While every cell so far is Blue, the first non-Blue cell decides the line's colour.
      if (bingoColor == TwoLineColor.Blue)
      {
        bingoColor = targetBlock.Color;
        continue;
      }

      if (targetBlock.Color == bingoColor) continue;

      return TwoLineColor.None;
    }

    return bingoColor;
  }

  public static TwoLineColor CheckBingoVertical(TwoLineBlock[,] targetArray2D,
    int verticalLineIndex)
  {
    Log.i("縦 " + verticalLineIndex);
    // Here the index picks a column, and the loop walks its five rows.
    TwoLineColor bingoColor = targetArray2D[0, verticalLineIndex].Color;
    if (!IsValidColor(bingoColor)) return TwoLineColor.None;

    for (int i = 1; i < 5; ++i)
    {
      TwoLineBlock targetBlock = targetArray2D[i, verticalLineIndex];

      if (!IsValidColor(targetBlock.Color)) return TwoLineColor.None;

      if (targetBlock.Color == TwoLineColor.Blue) continue;

      if (bingoColor == TwoLineColor.Blue)
      {
        bingoColor = targetBlock.Color;
        continue;
      }

      if (targetBlock.Color == bingoColor) continue;

      return TwoLineColor.None;
    }

    return bingoColor;
  }

  public static TwoLineColor CheckBingoCrossFromLeftTop(TwoLineBlock[,] targetArray2D)
  {
    TwoLineColor bingoColor = targetArray2D[0, 0].Color;
    if (!IsValidColor(bingoColor)) return TwoLineColor.None;

    for (int i = 1; i < 5; ++i)
    {
      TwoLineBlock targetBlock = targetArray2D[i, i];

      if (!IsValidColor(targetBlock.Color)) return TwoLineColor.None;

      if (targetBlock.Color == TwoLineColor.Blue) continue;

      if (bingoColor == TwoLineColor.Blue)
      {
        bingoColor = targetBlock.Color;
        continue;
      }

      if (targetBlock.Color == bingoColor) continue;

      return TwoLineColor.None;
    }

    return bingoColor;
  }

  public static TwoLineColor CheckBingoCrossFromRightTop(TwoLineBlock[,] targetArray2D)
  {
    TwoLineColor bingoColor = targetArray2D[0, 4].Color;
    if (!IsValidColor(bingoColor)) return TwoLineColor.None;

    for (int i = 1; i < 5; ++i)
    {
      // Visits [0,4], [1,3], [2,2], [3,1], [4,0].
      TwoLineBlock targetBlock = targetArray2D[i, 4 - i];

      if (!IsValidColor(targetBlock.Color)) return TwoLineColor.None;

      if (targetBlock.Color == TwoLineColor.Blue) continue;
      if (bingoColor == TwoLineColor.Blue)
      {
        bingoColor = targetBlock.Color;
        continue;
      }

      if (targetBlock.Color == bingoColor) continue;

      return TwoLineColor.None;
    }

    return bingoColor;
  }

  /// <summary>
  /// None and every unlisted colour pass, but a None cell still always makes the result None,
  /// because no other colour equals it.
  /// </summary>
  static bool IsValidColor(TwoLineColor color)
  {
    switch (color)
    {
      case TwoLineColor.Gray:
      case TwoLineColor.FlashingRed:
      case TwoLineColor.FlashingOrange:
        return false;

      default:
        return true;
    }
  }
}
