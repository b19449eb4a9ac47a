/*
 * Holds the mutable turn state for Hide and Seek: current player, round, darts thrown this turn,
 * penalty streak, and hit and break counters. Predicates read that state. Play starts at player 1
 * and round 1 with a penalty count of 1. Round 10 is treated as the last round, three darts end a
 * turn, and GBB.player_num is the last player number. Clone gives an independent copy, because
 * every member is an int or a bool.
 */
using UnityEngine;
using static TeldaDor.GM;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game;

/// <summary>
/// 現在のゲーム状態
/// </summary>
public class HideAndSeekGameInfo
{

    public HideAndSeekGameInfo()
    {
        CurrentPlayerNumber = 1;
        CurrentRoundCount = 1;
        // The penalty count starts at 1, not 0; IsReachedMaxPenaltyCount compares it with 6.
        PenaltyCount = 1;
    }

    /// <summary>
    /// 現在のプレイヤー番号
    /// </summary>
    public int CurrentPlayerNumber
    {
        get;
        set;
    }

    /// <summary>
    /// 現在の動物を見つけるラウンド
    /// </summary>
    public int CurrentRoundCount
    {
        get;
        set;
    }

    /// <summary>
    /// 現在投げたダーツの本数
    /// </summary>
    public int ThrewDartsCount
    {
        get;
        set;
    }

    /// <summary>
    /// 連続でハズレマークを引いた回数
    /// </summary>
    public int PenaltyCount
    {
        get;
        set;
    }

    public int BullHitCount
    {
        get;
        set;
    }

    public int BreakWindowCount
    {
        get;
        set;
    }

    public bool IsFinishedGame
    {
        get;
        set;
    }



    /// <summary>
    /// プレイヤー操作が終了したか
    /// </summary>
    /// <returns></returns>
    public bool IsFinishedPlayerTurn()
    {
        // Uses >= so a count above 3 also ends the turn.
        if (ThrewDartsCount >= 3)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 終盤のダーツを投げきって終了したか
    /// </summary>
    /// <returns></returns>
    public bool IsFinishedGameByHitDarts()
    {
        // True only when all three hold: round 10, the last player, and exactly three darts
        // thrown.
        if (CurrentRoundCount != 10)
        {
            return false;
        }

        if (CurrentPlayerNumber != GBB.player_num)
        {
            return false;
        }

        if (ThrewDartsCount != 3)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 終盤のプレイヤー交代で終了したか
    /// </summary>
    /// <returns></returns>
    public bool IsFinishedGameByPlayerChange()
    {
        // Same as IsFinishedGameByHitDarts but ignores the dart count, so it is true at any point
        // in the last player's turn of round 10.
        if (CurrentRoundCount != 10)
        {
            return false;
        }

        if (CurrentPlayerNumber != GBB.player_num)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// ラウンドの最後に投げた人かどうか
    /// </summary>
    /// <returns></returns>
    public bool IsFinalPlayerOfRound()
    {
        // Uses >= so a player number above GBB.player_num also counts as the last of the round.
        if (CurrentPlayerNumber >= GBB.player_num)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 最終ラウンドかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsFilalRound()
    {
        if (CurrentRoundCount == 10)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// パレナルティの最大数ならtrue
    /// </summary>
    /// <returns></returns>
    public bool IsReachedMaxPenaltyCount()
    {
        // True only when the count equals exactly 6.
        if (PenaltyCount == 6)
        {
            return true;
        }
        return false;
    }

    public bool IsFirstThrow()
    {
        if (ThrewDartsCount == 0)
        {
            return true;
        }

        return false;
    }

    public HideAndSeekGameInfo Clone()
    {
        // MemberwiseClone copies every auto-property; since all are value types, changing the copy
        // leaves this instance untouched.
        return (HideAndSeekGameInfo)this.MemberwiseClone();
    }

}
