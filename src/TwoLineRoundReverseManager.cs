/*
 * Holds a snapshot of the board, scores, round and player taken at the start of a turn, and
 * broadcasts a restore when RoundReverseDialog raises its event. NotifyPreCacheEvent lets the
 * judge and the score manager push copies through PreCacheTarget and PreCacheScore, while the
 * scene manager sets round and player directly. roundReverseEvent then lets each of them read
 * those copies back.
 */
using System;

public class TwoLineRoundReverseManager : MonoSingleton<TwoLineRoundReverseManager>
{
    public static event Action preCacheEvent;

    public static event Action roundReverseEvent;

    public override void OnInitialize()
    {
        // Placeholders until the first pre-cache: two empty scores, gray blocks with empty labels,
        // and round 1.
        ScoreArray = new TwoLineScore[2];
        for (int i = 0; i < 2; i++)
        {
            ScoreArray[i] = new TwoLineScore();
        }

        TargetArray = new TwoLineBlock[5, 5];
        for (int j = 0; j < 5; j++)
        {
            for (int k = 0; k < 5; k++)
            {
                TwoLineBlock twoLineBlock = new TwoLineBlock(string.Empty, TwoLineColor.Gray);
                TargetArray[j, k] = twoLineBlock;
            }
        }

        RoundCount = 1;
    }

    private void OnEnable()
    {
        RoundReverseDialog.roundReverseEvent += RoundReverseEvent;
    }

    private void OnDisable()
    {
        RoundReverseDialog.roundReverseEvent -= RoundReverseEvent;
    }

    private void RoundReverseEvent()
    {
        // Relays the dialog's event to this class's static subscribers.
        if (roundReverseEvent != null)
        {
            roundReverseEvent();
        }
    }

    public TwoLineScore[] ScoreArray
    {
        get;
        private set;
    }

    public int RoundCount
    {
        get;
        private set;
    }

    public int PlayerNumber
    {
        get;
        private set;
    }

    public TwoLineBlock[,] TargetArray
    {
        get;
        private set;
    }

    public void NotifyPreCacheEvent()
    {
        if (preCacheEvent != null)
        {
            preCacheEvent();
        }
    }

    public void PreCacheScore(TwoLineScore[] scoreArray)
    {
        // Loops over the passed array, so it must hold no more entries than the two slots created
        // in OnInitialize.
        for (int i = 0; i < scoreArray.Length; i++)
        {
            ScoreArray[i] = scoreArray[i].Clone();
        }
    }

    public void PreCacheRoundCount(int roundCount)
    {
        RoundCount = roundCount;
    }

    public void PreCachePlayerNumber(int currentPlayerNumber)
    {
        PlayerNumber = currentPlayerNumber;
    }

    public void PreCacheTarget(TwoLineBlock[,] targetArray)
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                TargetArray[i, j] = targetArray[i, j].Clone();
            }
        }
    }
}
