using UnityEngine;

/// <summary>
/// BGM定数クラス
/// </summary>
public class BGM
{
    /// <summary>
    /// メイン
    /// </summary>
    /// <remarks>
    /// （０）メイン
    /// </remarks>
    public enum Channel
    {
        /// <summary>
        /// Values are implicit from Main = 0, and the trailing numbers only mirror them, so
        /// inserting a member shifts every later value.
        /// </summary>
        Main,
        Animal,//(1)アニマルバトル準決勝
        HideAndSeek,//(2)HideAndSeek
        ShootForceBullAnimation,//(3)ShootForceBullAnimation
        Spider,//(4)Spider
        Pirates,//(5)Pirates
        PiratesStorm,//(6)PiratesStorm
        PiratesBonus,//(7)PiratesBonus
        FunMissionBomb,//(8)FunMissionBomb
        FunMission,//(9)FunMission
        FunMissionTimer,//(10)FunMissionTimer
        MultipleCR,//(11)MultipleCR
        Rotation,//(12)Rotation
    }

    /// <summary>
    /// Each nested enum restarts at 0, so Main and ArrangeTimer share the same integer.
    /// </summary>
    public enum CoinGameChannel
    {
        ArrangeTimer
    }

    public enum TiCTacToeChannel
    {
        TiCTacToeBGM,
    }

    public enum TreasureHuntChannel
    {
        BGM3,
        BGM4,
    }
}
