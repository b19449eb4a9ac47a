/*
 * Keeps one TwoLineScore per player and applies the rules that turn bulls and completed lines into
 * shuffles, counts and game over. Bingo counts are indexed by the line's colour value and bull
 * counts by player number. Both are zeroed on every player change, so two bulls or two lines must
 * happen within one count period. Scores are copied into TwoLineRoundReverseManager on the
 * pre-cache event and taken back as clones on a round reverse. On game over the array is handed to
 * ResultManager.
 */
using UnityEngine;

public class TwoLineScoreManager : MonoSingleton<TwoLineScoreManager>
{
    public TwoLineJudge twoLineJudge;

    /// <summary>
    /// Two entries: index 0 for the first player and 1 for the second.
    /// </summary>
    private TwoLineScore[] mScoreArray;

    private void OnEnable()
    {
        DartsManager.changePlayerEvent += ChangePlayerEvent;
        TwoLineRoundReverseManager.preCacheEvent += PreCacheEvent;
        TwoLineRoundReverseManager.roundReverseEvent += RoundReverseEvent;
    }

    private void OnDisable()
    {
        DartsManager.changePlayerEvent -= ChangePlayerEvent;
        TwoLineRoundReverseManager.preCacheEvent -= PreCacheEvent;
        TwoLineRoundReverseManager.roundReverseEvent -= RoundReverseEvent;
    }

    private void Awake()
    {
        mScoreArray = new TwoLineScore[2];
        for (int i = 0; i < 2; i++)
        {
            mScoreArray[i] = new TwoLineScore();
        }
    }

    private void ChangePlayerEvent()
    {
        // Bull counts last one turn: every player's count is zeroed on each player change.
        TwoLineScore[] array = mScoreArray;
        foreach (TwoLineScore twoLineScore in array)
        {
            twoLineScore.HitBullCount = 0;
        }
    }

    private void PreCacheEvent()
    {
        MonoSingleton<TwoLineRoundReverseManager>.instance.PreCacheScore(mScoreArray);
    }

    private void RoundReverseEvent()
    {
        TwoLineScore[] scoreArray = MonoSingleton<TwoLineRoundReverseManager>.instance.ScoreArray;

        for (int i = 0; i < scoreArray.Length; i++)
        {
            // Each player's score text is also refreshed, using 1-based slot numbers.
            mScoreArray[i] = scoreArray[i].Clone();
            MonoSingleton<PlayerScoreWindowGrid>.instance.SetPlayerScoreText(i + 1, string.Empty + mScoreArray[i].Score);
        }
    }

    public void AddScore(int playerIndex, int score)
    {
        TwoLineScore twoLineScore = mScoreArray[playerIndex];
        twoLineScore.Score += score;

        int currentPlayerNumber = MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerNumber;
        int num = currentPlayerNumber + 1;
        MonoSingleton<PlayerScoreWindowGrid>.instance.SetPlayerScoreText(num, string.Empty + twoLineScore.Score);
    }

    public void InCrementBullCount(int playerIndex)
    {
        Log.i("ブルのカウントをインクリメント");
        mScoreArray[playerIndex].HitBullCount++;
        // Only the second bull triggers the shuffle; a third raises the count to 3 and does
        // nothing more.
        if (mScoreArray[playerIndex].HitBullCount != 2)
        {
            return;
        }
        // Counts are zeroed before CheckBingAllLines recounts the lines of the shuffled board.
        ResetBingoCount();
        twoLineJudge.Shuffle();

        IncrementBullShuffleCount(playerIndex);

        twoLineJudge.CheckBingAllLines();
        if (!MonoSingleton<TwoLineSceneManager>.instance.IsGameOver)
        {
            twoLineJudge.CheckReachAllLines();
        }
    }

    private void IncrementBullShuffleCount(int playerIndex)
    {
        mScoreArray[playerIndex].BullShuffleCount++;
    }

    public int GetBullCount(int playerIndex)
    {
        return mScoreArray[playerIndex].HitBullCount;
    }

    public void IncrementBingoCount(TwoLineColor bingoColor)
    {
        // Nothing is counted after game over, so later rechecks cannot end the game a second time.
        if (MonoSingleton<TwoLineSceneManager>.instance.IsGameOver)
        {
            return;
        }

        if (bingoColor == TwoLineColor.Gray)
        {
            return;
        }

        // The colour's numeric value is used as the player index, so only colours whose value is 0
        // or 1 fit the two-entry array.
        int num = (int)bingoColor;
        Log.i("エラーチェック" + num);

        mScoreArray[num].BingoCount++;

        Log.i("ビンゴのカウントは " + mScoreArray[num].BingoCount);
        // CheckGameover looks at the current player, whatever bingoColor is.
        if (!CheckGameover())
        {
            return;
        }

        SetResultScore();
        MonoSingleton<TwoLineSceneManager>.instance.GameOver(4f);
    }

    public void IncrementTotalBingoCount(TwoLineColor bingoColor)
    {
        int num = (int)bingoColor;
        mScoreArray[num].TotalBingoCount++;
    }

    public int GetBingoCount(TwoLineColor bingoColor)
    {
        int num = (int)bingoColor;
        return mScoreArray[num].BingoCount;
    }

    /// <summary>
    /// True only when the current player has at least 2 lines in the current count and a strictly
    /// higher score. E.g. 2 lines with 300 against 250 ends the game, but a tie at 300 does not. A
    /// player number other than 0 or 1 needs only the line count.
    /// </summary>
    public bool CheckGameover()
    {
        if (mScoreArray[MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerNumber].BingoCount < 2)
        {
            return false;
        }

        switch (MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerNumber)
        {
            case 0:
                if (mScoreArray[0].Score <= mScoreArray[1].Score)
                {
                    return false;
                }
                break;
            case 1:
                if (mScoreArray[1].Score <= mScoreArray[0].Score)
                {
                    return false;
                }
                break;
        }

        return true;
    }

    public void SetResultScore()
    {
        // A tie leaves both result_order values as they were.
        if (mScoreArray[0].Score > mScoreArray[1].Score)
        {
            GBB.player_info[0].result_order = 1;
            GBB.player_info[1].result_order = 2;
        }
        else if (mScoreArray[0].Score < mScoreArray[1].Score)
        {
            GBB.player_info[0].result_order = 2;
            GBB.player_info[1].result_order = 1;
        }

        foreach (TwoLineScore twoLineScore in mScoreArray)
        {
            twoLineScore.BattleRoundCount = MonoSingleton<TwoLineSceneManager>.instance.CurrentRoundCount;
        }

        // The live array is passed, not a copy, so ResultManager sees any later changes to these
        // scores.
        MonoSingleton<ResultManager>.instance.TwoLineScoreArray = mScoreArray;
    }

    public void ResetBingoCount()
    {
        TwoLineScore[] array = mScoreArray;

        foreach (TwoLineScore twoLineScore in array)
        {
            twoLineScore.BingoCount = 0;
        }
    }
}
