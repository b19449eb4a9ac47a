/// <summary>
/// Holds the state of one block: its target number as a string, its grid index, each player's mark
/// count and its owner. BlockHit adds a dart's marks and decides ownership and surplus score, and
/// the judge methods answer ownership questions for the controller. UpdateCache and ReverseScore
/// save and restore the counts and owner together so a turn can be undone.
/// </summary>
public class TicTacToeBlockData
{

    public enum TargetState
    { 
        None,
        Player1,
        Player2
    }

    private TargetState mBlockState;
    private TargetState mBlockStateCache;

    public string TargetNumber { get; set; }
    public int BlockIndex { get; set; }
    public int Player1MarkCount { get; set; }
    private int Player1MarkCountCache { get; set; }
    public int Player2MarkCount { get; set; }
    private int Player2MarkCountCache { get; set; }
    public TargetState BlockState
    {
        get
        {
            return mBlockState;
        }
        set
        {
            mBlockState = value;
        }
    }

    public TicTacToeBlockData(int targetNumber, int index)
    {
        TargetNumber = targetNumber.ToString();
        BlockIndex = index;
        Player1MarkCount = Player1MarkCountCache = Player2MarkCount = Player2MarkCountCache = 0;
        mBlockState = mBlockStateCache = TargetState.None;
    }

    /// <summary>
    /// Count is the dart's multiplier and getCount the marks needed to claim. Below getCount the
    /// dart scores 0. Reaching it makes the player owner; when the block had no owner and the dart
    /// overshoots, CreateScore gets the count from before the dart so it scores only the surplus.
    /// Example: 3 marks, getCount 4, a double makes 5, CreateScore sees 3 and 2 and scores a
    /// single. The stored count may exceed getCount.
    /// </summary>
    public int BlockHit(TicTacToePlayer player, int Count, int score, string key,int getCount)
    {
        int markCount = 0;
        if (player.PlayerIndex == 1)
        {
            markCount = Player1MarkCount + Count;

            if (markCount >= getCount)
            {
                int markCountBK = markCount;
                if (mBlockState == TargetState.None)
                {
                    if (markCount > getCount)
                    {
                        markCountBK = Player1MarkCount;
                    }
                    player.GetAreaEvent(true);
                }
                mBlockState = TargetState.Player1;

                score = CreateScore(key, markCountBK, Count,getCount);
            }
            else
            {
                score = 0;
            }
            Player1MarkCount = markCount;
        }
        else
        {
            markCount = Player2MarkCount + Count;

            if (markCount >= getCount)
            {
                int markCountBK = markCount;
                if (mBlockState == TargetState.None)
                {
                    if (markCount > getCount)
                    {
                        markCountBK = Player2MarkCount;
                    }
                    player.GetAreaEvent(true);
                }
                mBlockState = TargetState.Player2;
                score = CreateScore(key, markCountBK, Count,getCount);
            }
            else
            {
                score = 0;
            }
            Player2MarkCount = markCount;
        }

        return score;
    }

    /// <summary>
    /// A count equal to getCount means no surplus and yields the MISS@ score. Otherwise the dart's
    /// letter is replaced by the surplus: one mark becomes S (a triple 2 short or a double 1 short)
    /// and two marks become D (a triple 1 short). Any other case keeps the original dart, such as a
    /// count already past getCount.
    /// </summary>
    private int CreateScore(string key, int currentMarkCount, int Count,int getCount)
    {
        string hitKey = TeldaDor.GM.GJ.GetDart(key);

        if (currentMarkCount == getCount)
        {
            return TeldaDor.GM.GJ.GetScore("MISS@");
        }
        else
             if (currentMarkCount == getCount - 2 && Count == 3)
        {

            hitKey = hitKey.Remove(0, 1);
            hitKey = hitKey.Insert(0, "S");
        }
        else if (currentMarkCount == getCount - 1 && Count == 2)
        {
            hitKey = hitKey.Remove(0, 1);
            hitKey = hitKey.Insert(0, "S");
        }
        else
             if (currentMarkCount == getCount - 1 && Count == 3)
        {
            hitKey = hitKey.Remove(0, 1);
            hitKey = hitKey.Insert(0, "D");
        }

        string Key = TeldaDor.GM.GJ.GetJaldaNixKey(hitKey);
        Log.i("downarea:" + TeldaDor.GM.GJ.GetDart(Key));

        return TeldaDor.GM.GJ.GetScore(Key);
    }

    /// <summary>
    /// True when the number matches and the block is unowned or owned by this player; a block owned
    /// by the opponent never matches. Player indexes other than 1 and 2 skip the ownership test.
    /// </summary>
    public bool BlokStateJudge(TicTacToePlayer player,string number)
    {
        switch (player.PlayerIndex)
        {
            case 1:
                if (mBlockState == TargetState.Player2)
                {
                    return false;
                }
                break;
            case 2:
                if (mBlockState == TargetState.Player1)
                {
                    return false;
                }
                break;
        }

        if (TargetNumber.Equals(number))
        {
            return true;
        }
        return false;
    }

    public bool GetBlockJudge(TicTacToePlayer player)
    {
        switch (player.PlayerIndex)
        {
            case 1:
                if (mBlockState == TargetState.Player1)
                {

                    return true;
                }
                break;
            case 2:
                if (mBlockState == TargetState.Player2)
                {

                    return true;
                }
                break;
        }
        
        return false;
    }

    /// <summary>
    /// Returns true when the block has an owner, i.e. its state is not None.
    /// </summary>
    public bool BlockStateNoneCheck()
    {
        if (mBlockState != TargetState.None)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Any number other than 1 makes player 2 the owner.
    /// </summary>
    public void BlockStateSet(int number)
    {
        if (number == 1)
        {
            mBlockState = TargetState.Player1;
        }
        else
        {
            mBlockState = TargetState.Player2;
        }
    }

    /// <summary>
    /// Restores the values saved by the last UpdateCache; calling it twice without an UpdateCache
    /// in between gives the same result.
    /// </summary>
    public void ReverseScore()
    {
        Player1MarkCount = Player1MarkCountCache;
        Player2MarkCount = Player2MarkCountCache;
        mBlockState = mBlockStateCache;
    }

    public void UpdateCache()
    {
        Player1MarkCountCache = Player1MarkCount;
        Player2MarkCountCache = Player2MarkCount;
        mBlockStateCache = mBlockState;
    }
}
