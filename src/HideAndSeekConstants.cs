/*
 * Fixed numbers for a hide-and-seek game: round and penalty limits, target counts, hit bonuses and
 * penalties, and one score per animal.
 */
using UnityEngine;

public static class HideAndSeekConstants
{
    public const int DefaultAnimalCount = 6;

    //ペナルティ無視しての最大ラウンド回数
    public const int MaxRoundCount = 10;

    //ペナルティを受けたときの最大数
    public const int MaxPenaltyCount = 6;

    public const int TargetCount = 12;

    public const int TargetNumberCount = 20;
    public const int AnimalCount = 9;

    /// <summary>
    /// Penalties are stored negative, so adding one lowers a score, e.g. 300 + (-100) = 200.
    /// </summary>
    public const int NotFindAnimalPenalty = -100;

    public const int FindAnimalBonus = 200;

    public const int BrokenTargetPenalty = -100;

    public const int SingleHitBonus = 20;

    public const int DoubleHitBonus = 100;

    public const int TripleHitBonus = 150;

    /// <summary>
    /// Nine animal scores rising by 20 from 10 to 170, the same count as AnimalCount.
    /// </summary>
    public const int MouseScore = 10;

    public const int RabbitScore = 30;

    public const int PenguinScore = 50;

    public const int KangarooScore = 70;

    public const int SeaScore = 90;

    public const int PandaScore = 110;

    public const int GorillaScore = 130;

    public const int ElephantScore = 150;

    public const int LionScore = 170;
}
