/*
 * Keeps the 5×5 board of numbered blocks and turns each dart hit into board changes, animations
 * and score updates. Judge maps a hit area to a block label and calls that block's Hit. It then
 * re-checks only the lines through that cell for completed lines and recomputes every reach before
 * redrawing the table. CheckBingAllLines and CheckReachAllLines rebuild the Bingo and Reach flags
 * from scratch, and the scene and score managers also call them on a player change or a bull
 * shuffle. The board is copied into TwoLineRoundReverseManager on its pre-cache event and replaced
 * from that copy on its round-reverse event.
 */
using UnityEngine;

public class TwoLineJudge : MonoBehaviour
{
    public TwoLineAnimationManager animationManager;

    public TwoLineBlockTable twoLineBlockTable;

    public TwoLineScoreManager scoreManager;

    public TwoLineHitAreaLabel hitAreaLabel;

    /// <summary>
    /// Board indexed [row, column]. Awake fills it, and Shuffle assigns whatever
    /// ArrayUtil.Shuffle2D returns, so other code should read it through this class rather than
    /// keep its own reference.
    /// </summary>
    private TwoLineBlock[,] mTargetArray2D = new TwoLineBlock[5, 5];

    private void OnEnable()
    {
        // Handlers are added while enabled and removed in OnDisable, so the static events keep no
        // handler for a disabled judge.
        TwoLineRoundReverseManager.preCacheEvent += PreCacheEvent;
        TwoLineRoundReverseManager.roundReverseEvent += RoundReverseEvent;
    }

    private void OnDisable()
    {
        TwoLineRoundReverseManager.preCacheEvent -= PreCacheEvent;
        TwoLineRoundReverseManager.roundReverseEvent -= RoundReverseEvent;
    }

    private void Awake()
    {
        // Built in Awake so the board exists before Start shuffles it and first caches it.
        CreateTargetArray2D();
    }
        
    private void Start()
    {
        Shuffle();

        // Reach is computed after the shuffle so the flags match the final block positions.
        CheckReachAllLines();

        // Caches the starting board, so a round reverse before any later pre-cache restores this
        // layout instead of the reverse manager's blank placeholder blocks.
        MonoSingleton<TwoLineRoundReverseManager>.instance.PreCacheTarget(mTargetArray2D);
    }

    /// <summary>
    /// Runs on a player change. It settles flashing blocks into their steady colour, because the
    /// reach and bingo checks compare colours exactly and would otherwise treat a flashing block as
    /// not owned.
    /// </summary>
    public void ResetLightingBlock()
    {
        foreach (TwoLineBlock twoLineBlock in mTargetArray2D)
        {
            if (twoLineBlock.Color == TwoLineColor.FlashingOrange)
            {
                twoLineBlock.Color = TwoLineColor.Orange;
            }

            if (twoLineBlock.Color == TwoLineColor.FlashingRed)
            {
                twoLineBlock.Color = TwoLineColor.Red;
            }
        }
    }

    private void PreCacheEvent()
    {
        // Handler for the pre-cache event; the reverse manager stores a Clone of each block.
        MonoSingleton<TwoLineRoundReverseManager>.instance.PreCacheTarget(mTargetArray2D);
    }

    private void RoundReverseEvent()
    {
        TwoLineBlock[,] targetArray = MonoSingleton<TwoLineRoundReverseManager>.instance.TargetArray;

        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                mTargetArray2D[i, j] = targetArray[i, j].Clone();
            }
        }

        // Redraws the whole table from the restored board.
        twoLineBlockTable.UpdateTable(mTargetArray2D);
    }

    /// <summary>
    /// Handles one dart. OUT is ignored entirely, bulls only count toward a shuffle, and a numbered
    /// hit updates the first block whose label equals the trimmed area name.
    /// </summary>
    public void Judge(string areaKey)
    {
        string label = TrimHitAreaName(areaKey);
        
        if (label == "OUT")
        {
            return;
        }

        hitAreaLabel.Show(areaKey);

        Log.i("hit area " + label);

        // Bull hits never touch the board directly. The second bull in one turn makes
        // InCrementBullCount shuffle it, and PlayBullAnimation then reads that updated count.
        if (label == "S-BULL" || label == "D-BULL")
        {
            scoreManager.InCrementBullCount(MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerNumber);

            PlayBullAnimation();

            return;
        }
        // num tracks the row-major index i*5+j of the current cell and is passed to
        // GetChildPosition; e.g. a match at (2, 3) is reached with num 13.
        int num = 0;
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                TwoLineBlock twoLineBlock = mTargetArray2D[i, j];
                if (twoLineBlock.Label != label)
                {
                    num++;
                    continue;
                }
                Vector3 childPosition = twoLineBlockTable.GetChildPosition(num);
                animationManager.PlayHitAnimation(childPosition);
                // True when the block did not already have the current player's colour. Because
                // the comparison is exact, a flashing colour also counts as different.
                bool wasUpdatingLightedBlock = false;
                if (twoLineBlock.Color != MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor)
                {
                    wasUpdatingLightedBlock = true;
                }

                // The label is the number left after TrimHitAreaName strips the S, D or T; e.g. a
                // name "T20" becomes "20" and parses to 20.
                int num2 = int.Parse(label);
                AreaType areaType = AreaTypeChecker.CheckAreaType(areaKey);
                twoLineBlock.Hit(num2, areaType);
                // Cleared on the hit block itself. The early returns below skip
                // CheckReachAllLines, so on those paths this is the only reach update.
                twoLineBlock.Reach = false;
                twoLineBlockTable.UpdateChild(i, j, mTargetArray2D[i, j]);
                // The win rule is re-checked right after the hit even when no line is completed,
                // since CheckGameover also compares the players' scores.
                if (scoreManager.CheckGameover())
                {
                    MonoSingleton<TwoLineScoreManager>.instance.SetResultScore();
                    MonoSingleton<TwoLineSceneManager>.instance.GameOver(3f);
                    return;
                }
                // Hitting a block already in the player's colour skips the line and reach checks;
                // UpdateChild above has already redrawn the cell.
                if (!wasUpdatingLightedBlock)
                {
                    return;
                }
                // Only lines through (i, j) are examined, so lines finished earlier are not
                // counted again.
                CheckNewBingo(i, j);
                // CheckNewBingo can end the game through IncrementBingoCount, after which the
                // reach flags are not refreshed.
                if (!MonoSingleton<TwoLineSceneManager>.instance.IsGameOver)
                {
                    CheckReachAllLines();
                }
                twoLineBlockTable.UpdateTable(mTargetArray2D);
                return;
            }
        }
    }

    /// <summary>
    /// Clears every Reach flag. Then, for each of the 5 rows, the 5 columns and both diagonals, it
    /// marks the single block the current player still lacks, if there is exactly one. The result
    /// depends on CurrentPlayerColor, so it must run again after the player changes.
    /// </summary>
    public void CheckReachAllLines()
    {
        foreach (TwoLineBlock twoLineBlock in mTargetArray2D)
        {
            twoLineBlock.Reach = false;
        }

        for (int k = 0; k < 5; k++)
        {
            TwoLineBlock twoLineBlock2 = TwoLineReachChecker.CheckHorizontalReach(mTargetArray2D, k);
            if (null != twoLineBlock2)
            {
                twoLineBlock2.Reach = true;
            }
        }

        for (int j = 0; j < 5; j++)
        {
            TwoLineBlock twoLineBlock3 = TwoLineReachChecker.CheckReachVertical(mTargetArray2D, j);
            if (null != twoLineBlock3)
            {
                twoLineBlock3.Reach = true;
            }
        }

        TwoLineBlock twoLineBlock4 = TwoLineReachChecker.CheckReachCrossFromLeftTop(mTargetArray2D);
        if (null != twoLineBlock4)
        {
            twoLineBlock4.Reach = true;
        }

        TwoLineBlock twoLineBlock5 = TwoLineReachChecker.CheckReachCrossFromRightTop(mTargetArray2D);
        if (null != twoLineBlock5)
        {
            twoLineBlock5.Reach = true;
        }

        twoLineBlockTable.UpdateTable(mTargetArray2D);
    }

    private void PlayBullAnimation()
    {
        // The count already includes this hit, so 2 means this bull has just triggered a shuffle.
        int bullCount = scoreManager.GetBullCount(MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerNumber);
        if (bullCount == 2)
        {
            animationManager.PlayBullShuffleAnimation();
        }
        else
        {
            animationManager.PlayBullAnimation();
        }
    }

    /// <summary>
    /// Shuffling clears every Bingo flag because the lines no longer hold the same blocks.
    /// InCrementBullCount follows it with CheckBingAllLines to set them again.
    /// </summary>
    public void Shuffle()
    {
        Log.i("シャッフル");

        mTargetArray2D = ArrayUtil.Shuffle2D(mTargetArray2D);

        foreach (TwoLineBlock twoLineBlock in mTargetArray2D)
        {
            twoLineBlock.Bingo = false;
        }

        twoLineBlockTable.UpdateTable(mTargetArray2D);
    }

    /// <summary>
    /// Recounts all 12 lines from scratch. Each completed row, column and diagonal adds one to its
    /// colour's BingoCount, and only lines in the current player's colour get Bingo flags. Both
    /// callers zero the counts first with ResetBingoCount so that lines are not counted twice.
    /// </summary>
    public void CheckBingAllLines()
    {
        foreach (TwoLineBlock twoLineBlock in mTargetArray2D)
        {
            twoLineBlock.Bingo = false;
        }

        for (int k = 0; k < 5; k++)
        {
            CheckHorizontalBingo(k);
        }

        for (int j = 0; j < 5; j++)
        {
            CheckVerticalBingo(j);
        }

        TwoLineColor twoLineColor = TwoLineBingoChecker.CheckBingoCrossFromLeftTop(mTargetArray2D);
        if (twoLineColor != TwoLineColor.None)
        {
            scoreManager.IncrementBingoCount(twoLineColor);
            Log.i("左上からの斜めが" + twoLineColor + "で  BINGO!!!");

        }
        TwoLineColor twoLineColor2 = TwoLineBingoChecker.CheckBingoCrossFromRightTop(mTargetArray2D);
        if (twoLineColor2 != TwoLineColor.None)
        {
            scoreManager.IncrementBingoCount(twoLineColor2);
            Log.i("右上からの斜めが" + twoLineColor2 + "で  BINGO!!!");

        }
        // Diagonal cells are (l, l) for the left-top line and (m, 4 - m) for the right-top line.
        if (twoLineColor == MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor)
        {
            for (int l = 0; l < 5; l++)
            {
                mTargetArray2D[l, l].Bingo = true;
            }
        }
        if (twoLineColor2 == MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor)
        {
            for (int m = 0; m < 5; m++)
            {
                mTargetArray2D[m, 4 - m].Bingo = true;
            }
        }
    }

    /// <summary>
    /// For each line through the hit cell that is now complete, the helper counts it first, so
    /// GetBingoCount already includes this line when PlayLineBigoAnimation picks the one- or
    /// two-line animation. The colour is then read again to add to TotalBingoCount.
    /// </summary>
    private void CheckNewBingo(int i, int j)
    {
        if (CheckHorizontalBingo(i))
        {
            TwoLineColor twoLineColor = TwoLineBingoChecker.CheckBingoHorizontal(mTargetArray2D, i);
            // Index of the row's first cell in row-major order; e.g. row 3 gives 15, and row 0
            // stays 0.
            int num = 0;
            if (i != 0)
            {
                num = i * 5;
            }

            Vector3 childPosition = twoLineBlockTable.GetChildPosition(num);
            animationManager.PlayHorizontalBingoAnimation(childPosition);
            PlayLineBigoAnimation(twoLineColor);
            scoreManager.IncrementTotalBingoCount(twoLineColor);
        }

        if (CheckVerticalBingo(j))
        {
            TwoLineColor twoLineColor2 = TwoLineBingoChecker.CheckBingoVertical(mTargetArray2D, j);
            // The top cell of column j has row-major index j.
            Vector3 childPosition2 = twoLineBlockTable.GetChildPosition(j);
            animationManager.PlayVerticalBingoAnimation(childPosition2);
            PlayLineBigoAnimation(twoLineColor2);
            scoreManager.IncrementTotalBingoCount(twoLineColor2);
        }

        if (CheckBingoCrossFromLeftTop(i, j))
        {
            TwoLineColor line = TwoLineBingoChecker.CheckBingoCrossFromLeftTop(mTargetArray2D);
            animationManager.PlayCrossFromLeftTopBingoAnimation();
            PlayLineBigoAnimation(line);
            scoreManager.IncrementTotalBingoCount(line);
        }

        if (CheckBingoCrossFromRightTop(i, j))
        {
            TwoLineColor line2 = TwoLineBingoChecker.CheckBingoCrossFromRightTop(mTargetArray2D);
            animationManager.PlayCrossFromRightTopBingoAnimation();
            PlayLineBigoAnimation(line2);
            scoreManager.IncrementTotalBingoCount(line2);
        }
    }

    /// <summary>
    /// Returns whether row i is complete in any colour. As a side effect it adds to that colour's
    /// BingoCount, which may end the game, and it flags the row's cells only when the colour is the
    /// current player's.
    /// </summary>
    private bool CheckHorizontalBingo(int i)
    {
        TwoLineColor twoLineColor = TwoLineBingoChecker.CheckBingoHorizontal(mTargetArray2D, i);
        if (twoLineColor == TwoLineColor.None)
        {
            return false;
        }

        Log.i(i + "横の列が " + twoLineColor + "で　BINGO!!!");

        scoreManager.IncrementBingoCount(twoLineColor);

        if (twoLineColor == MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor)
        {
            for (int j = 0; j < 5; j++)
            {
                mTargetArray2D[i, j].Bingo = true;
            }
        }

        return true;
    }

    /// <summary>
    /// Column counterpart of CheckHorizontalBingo, walking rows 0 to 4 of column j.
    /// </summary>
    private bool CheckVerticalBingo(int j)
    {
        TwoLineColor twoLineColor = TwoLineBingoChecker.CheckBingoVertical(mTargetArray2D, j);
        if (twoLineColor == TwoLineColor.None)
        {
            return false;
        }

        Log.i(j + "縦の列が" + twoLineColor + "で  BINGO!!!");

        scoreManager.IncrementBingoCount(twoLineColor);

        if (twoLineColor == MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor)
        {
            for (int i = 0; i < 5; i++)
            {
                mTargetArray2D[i, j].Bingo = true;
            }
        }

        return true;
    }

    private bool CheckBingoCrossFromLeftTop(int i, int j)
    {
        // Only a hit on the main diagonal, where row equals column, can complete the left-top
        // line.
        if (i != j)
        {
            return false;
        }

        TwoLineColor twoLineColor = TwoLineBingoChecker.CheckBingoCrossFromLeftTop(mTargetArray2D);
        if (twoLineColor == TwoLineColor.None)
        {
            return false;
        }

        scoreManager.IncrementBingoCount(twoLineColor);

        Log.i("左上からの斜めが" + twoLineColor + "で  BINGO!!!");

        if (twoLineColor == MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor)
        {
            for (int k = 0; k < 5; k++)
            {
                mTargetArray2D[k, k].Bingo = true;
            }
        }

        return true;
    }

    private bool CheckBingoCrossFromRightTop(int i, int j)
    {
        // Maps the column to its mirror 4 - j so that i == j holds exactly on the right-top
        // diagonal; column 2 maps to itself. E.g. a hit at (1, 3) becomes j = 1 and matches.
        switch (j)
        {
            case 4:
                j = 0;
                break;
            case 3:
                j = 1;
                break;
            case 1:
                j = 3;
                break;
            case 0:
                j = 4;
                break;
        }

        if (i != j)
        {
            return false;
        }

        TwoLineColor twoLineColor = TwoLineBingoChecker.CheckBingoCrossFromRightTop(mTargetArray2D);
        if (twoLineColor == TwoLineColor.None)
        {
            return false;
        }

        scoreManager.IncrementBingoCount(twoLineColor);

        Log.i("右上からの斜めが" + twoLineColor + "で  BINGO!!!");

        if (twoLineColor == MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor)
        {
            for (int k = 0; k < 5; k++)
            {
                mTargetArray2D[k, 4 - k].Bingo = true;
            }
        }

        return true;
    }

    private void PlayLineBigoAnimation(TwoLineColor twoLineColor)
    {
        // BingoCount is per colour and is zeroed on a player change and on a shuffle, so 2 means
        // the colour holds two lines within the current count.
        int bingoCount = scoreManager.GetBingoCount(twoLineColor);
        if (bingoCount == 2)
        {
            animationManager.PlayTwoLineAnimation();
        }
        else
        {
            animationManager.PlayOneLineAnimation();
        }
    }

    /// <summary>
    /// Fills the board row by row. Cells 1 to 20 get gray blocks labelled with their number, e.g.
    /// (3, 4) gets "20", and the last five cells, all of row 4, get star-labelled blue blocks,
    /// which the reach checks skip.
    /// </summary>
    private void CreateTargetArray2D()
    {
        int num = 1;
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                if (num <= 20)
                {
                    TwoLineBlock twoLineBlock = new TwoLineBlock(string.Empty + num, TwoLineColor.Gray);


                    mTargetArray2D[i, j] = twoLineBlock;
                }
                else
                {
                    TwoLineBlock twoLineBlock2 = new TwoLineBlock("★", TwoLineColor.Blue);

                    mTargetArray2D[i, j] = twoLineBlock2;
                }

                num++;
            }
        }
    }

    /// <summary>
    /// Looks the area key up in GBB.ble_nm_dic. The bull and OUT names pass through unchanged.
    /// Otherwise every occurrence of the first of S, D or T that the name contains is removed, and
    /// a name with none of them yields an empty string.
    /// </summary>
    private string TrimHitAreaName(string areaKey)
    {
        string text = GBB.ble_nm_dic[areaKey];
        if (text == "S-BULL")
        {
            return text;
        }
        if (text == "D-BULL")
        {
            return text;
        }
        if (text == "OUT")
        {
            return text;
        }
        if (text.Contains("S"))
        {
            return text.Replace("S", string.Empty);
        }
        if (text.Contains("D"))
        {
            return text.Replace("D", string.Empty);
        }
        if (text.Contains("T"))
        {
            return text.Replace("T", string.Empty);
        }

        return string.Empty;
    }
}
