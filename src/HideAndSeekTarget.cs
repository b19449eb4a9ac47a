using UnityEngine;
using static TeldaDor.GM;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game;

/// <summary>
/// 的情報
/// </summary>
public class HideAndSeekTarget
{

    public HideAndSeekTarget()
    {

    }

    /// <summary>
    /// index
    /// </summary>
    public int Index
    {
        get;
        set;
    }

    /// <summary>
    /// 的の数字
    /// </summary>
    public int TargetNumber
    {
        get;
        set;
    }

    /// <summary>
    /// 動物のID
    /// </summary>
    public int AnimalId
    {
        get;
        set;
    }

    /// <summary>
    /// 動物を見つけた際の得点
    /// </summary>
    public int Score
    {
        get;
        set;
    }

    /// <summary>
    /// パレナルティー対象かどうか
    /// </summary>
    public bool IsPenalty
    {
        get;
        set;
    }

    public bool IsOpened
    {
        get;
        set;
    }

    public HideAndSeekTarget Clone()
    {
        // Shallow copy; all fields are value types.
        return (HideAndSeekTarget)this.MemberwiseClone();
    }
}
