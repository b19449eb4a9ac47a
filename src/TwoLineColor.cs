public enum TwoLineColor
{
    /// <summary>
    /// 的の色
    /// </summary>
    Red,
    Orange,
    Blue,
    Gray,

    /// <summary>
    /// 点滅させるのに使う(点滅後はRedかOrangeにすること)
    /// </summary>
    FlashingRed,
    FlashingOrange,

    /// <summary>
    /// その他の状態
    /// </summary>
    None,
}
