using UnityEngine;

public interface TwoLineBlockState
{
    /// <summary>
    /// 的の色を返す処理
    /// </summary>
    /// <param name="score">スコア</param>
    /// <param name="areaType">ヒットした内容</param>
    /// <returns>的の色</returns>
    TwoLineColor Hit(int score, AreaType areaType);
}
