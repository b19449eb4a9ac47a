using UnityEngine;


/// <summary>
/// CRTargetMarkクラスはターゲットごとのマーク状態を保持するクラス。
/// 1人の対象エリアのマーク情報を表します。
/// </summary>
public class CRTargetMark
{

    /// <summary>
    /// 何マークしてる？
    /// </summary>
    public int MarkCount { get; set; }

    /// <summary>
    /// どんなショットでマークした？（シングル／トリプル／ダブル／アウトリング）
    /// </summary>
    public int ScoreStyle { get; set; }

    /// <summary>
    /// このマークは閉じたか？
    /// # Closeで閉じたことと、Echoで閉じたどちらも含む
    /// </summary>
    public bool MarkClose { get; set; }

    // コピーしたクローンを返す
    public CRTargetMark Clone()
    {
        // A shallow copy; all members are value types, so the clone is independent.
        return (CRTargetMark)MemberwiseClone();
    }
}
