/// <summary>
/// Finds, for one line of the board, the only block that still keeps the current player from
/// completing it. Each method walks its five cells, skips blue blocks, and counts the blocks whose
/// colour is not exactly the current player's. A count of exactly one returns that block, and any
/// other count returns null. E.g. with Red to play, the row Red, Red, Blue, Gray, Red returns the
/// gray block, while Red, Gray, Blue, Gray, Red returns null.
/// </summary>
public static class TwoLineReachChecker
{
    public static TwoLineBlock CheckHorizontalReach(TwoLineBlock[,] targetArray2D, int horizontalLineIndex)
    {
        int num = 0;
        // Read from the scene manager on every call, so the result follows whoever is to throw.
        TwoLineColor currentPlayerColor = MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor;
        TwoLineBlock result = null;

        for (int i = 0; i < 5; i++)
        {
            TwoLineBlock twoLineBlock = targetArray2D[horizontalLineIndex, i];
            if (twoLineBlock.Color == TwoLineColor.Blue)
            {
                continue;
            }

            if (twoLineBlock.Color != currentPlayerColor)
            {
                num++;
                // Keeps the last non-matching block; it is returned only when it is also the only
                // one.
                result = twoLineBlock;
            }
        }

        if (num == 1)
        {
            return result;
        }
        return null;
    }

    public static TwoLineBlock CheckReachVertical(TwoLineBlock[,] targetArray2D, int verticalLineIndex)
    {
        int num = 0;
        TwoLineColor currentPlayerColor = MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor;

        TwoLineBlock result = null;

        for (int i = 0; i < 5; i++)
        {
            TwoLineBlock twoLineBlock = targetArray2D[i, verticalLineIndex];
            if (twoLineBlock.Color == TwoLineColor.Blue)
            {
                continue;
            }

            if (twoLineBlock.Color != currentPlayerColor)
            {
                num++;
                result = twoLineBlock;
            }
        }

        if (num == 1)
        {
            return result;
        }

        return null;
    }

    public static TwoLineBlock CheckReachCrossFromLeftTop(TwoLineBlock[,] targetArray2D)
    {
        int num = 0;
        TwoLineColor currentPlayerColor = MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor;

        TwoLineBlock result = null;

        for (int i = 0; i < 5; i++)
        {
            // Left-top diagonal cells are (0,0), (1,1) and so on to (4,4).
            TwoLineBlock twoLineBlock = targetArray2D[i, i];
            if (twoLineBlock.Color == TwoLineColor.Blue)
            {
                continue;
            }

            if (twoLineBlock.Color != currentPlayerColor)
            {
                num++;
                result = twoLineBlock;
            }
        }

        if (num == 1)
        {
            return result;
        }

        return null;
    }

    public static TwoLineBlock CheckReachCrossFromRightTop(TwoLineBlock[,] targetArray2D)
    {
        int num = 0;
        TwoLineColor currentPlayerColor = MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor;
        TwoLineBlock result = null;

        for (int i = 0; i < 5; i++)
        {
            // Right-top diagonal cells run (0,4), (1,3), (2,2), (3,1), (4,0).
            TwoLineBlock twoLineBlock = targetArray2D[i, 4 - i];
            if (twoLineBlock.Color == TwoLineColor.Blue)
            {
                continue;
            }

            if (twoLineBlock.Color != currentPlayerColor)
            {
                num++;
                result = twoLineBlock;
            }
        }

        if (num == 1)
        {
            return result;
        }

        return null;
    }
}
