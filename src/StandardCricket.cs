/*
 * Enums for standard cricket: four player colors, the seven targets 20 down to 15 plus Bull, and
 * how a hit scored.
 */
using System;
using UnityEngine;

/// <summary>
/// 標準クリケットのゲームロジックを表す定数
/// </summary>
public static class StandardCricket
{
    public enum PlayerColor
    {
        Red,
        Yellow,
        Bule,
        Green,
    }

    public enum Target
    {
        Twenty,
        NineTeen,
        Eighteen,
        SevenTeen,
        SixTeen,
        Fifteen,
        Bull
    }

    public enum ScoreStyle
    {
        Single,
        Double,
        Triple,
        Close,
        Miss,
        None
    }
}
