using UnityEngine;
using static TeldaDor.GM;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game;

/// <summary>
/// スコア情報
/// </summary>
public class HideAndSeekScore
{
    public HideAndSeekScore()
    {
        // Ten rounds; all round numbers passed in are 1-based, so valid values are 1 to 10.
        RoundScoreArray = new int[10];
        RoundHalfArray = new bool[10];
    }

    /// <summary>
    /// ラウンド毎の獲得点数
    /// </summary>
    /// <value>The score list.</value>
    public int[] RoundScoreArray
    {
        get;
        set;
    }

    /// <summary>
    /// ラウンド毎のハーフ獲得状況
    /// </summary>
    public bool[] RoundHalfArray
    {
        get;
        private set;
    }

    /// <summary>
    /// 合計獲得ポイント
    /// </summary>
    /// <value>The total score.</value>
    public int TotalScore
    {
        get;
        set;
    }

    /// <summary>
   /// 連続スクウェア獲得回数
    /// </summary>
    public int PenaltyCount
    {
        get;
        set;
    }

    /// <summary>
    /// スクウェアを当てた回数
    /// </summary>
    public int HitTargetCount
    {
        get;
        set;
    }

    /// <summary>
    /// スクウェアを当てた総回数
    /// </summary>
    public int HitTargetTotalCount
    {
        get;
        set;
    }

    /// <summary>
    /// 動物を見つけた回数
    /// </summary>
    public int FindAnimalCount
    {
        get;
        set;
    }

    /// <summary>
    /// 動物を見つけた総回数
    /// </summary>
    public int FindAnimalTotalCount
    {
        get;
        set;
    }

    /// <summary>
    /// 指定したラウンドにスコアを加える
    /// </summary>
    /// <param name="score">Score.</param>
    /// <param name="roundCount">Round count.</param>
    public void AddScore(int score, int roundCount)
    {
        int index = roundCount - 1;
        // Round entries can go negative; only the total is held at zero. For example, a total of
        // 50 with -100 added becomes 0, while the round entry is -100.
        RoundScoreArray[index] += score;
        TotalScore += score;

        if (TotalScore < 0)
        {
            TotalScore = 0;
        }
    }

    /// <summary>
    /// 指定したラウンドをハーフにする
    /// </summary>
    /// <param name="roundCount">Round count.</param>
    public void AddHalf(int roundCount)
    {
        int index = roundCount - 1;
        RoundHalfArray[index] = true;
    }

    /// <summary>
    /// 指定したラウンドのスコアをクリアする
    /// </summary>
    public void ClearScore(int roundCount)
    {
        int index = roundCount - 1;
        // Only the round entry is cleared; TotalScore keeps whatever was added.
        RoundScoreArray[index] = 0;
    }

    /// <summary>
    /// 指定したラウンドのハーフ獲得をクリアする
    /// </summary>
    public void ClearHalf(int roundCount)
    {
        int index = roundCount - 1;
        RoundHalfArray[index] = false;
    }

    /// <summary>
    /// ハーフを獲得した総数をカウント
    /// </summary>
    public int CalcTotalHalfCount()
    {
        int count = 0;
        foreach (var isHalf in RoundHalfArray)
        {
            if (isHalf)
            {
                count++;
            }
        }

        return count;

    }


    /// <summary>
    /// Copy: the clone gets its own RoundScoreArray and RoundHalfArray, so editing a round in
    /// one does not change the other.
    /// </summary>
    public HideAndSeekScore Clone()
    {
        var clone = (HideAndSeekScore)this.MemberwiseClone();
        clone.RoundScoreArray = (int[])RoundScoreArray.Clone();
        clone.RoundHalfArray = (bool[])RoundHalfArray.Clone();
        return clone;
    }

}
