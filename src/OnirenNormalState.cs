/// <summary>
/// Onirenステートが通常モードです。
/// </summary>
public class OnirenNormalState : IOnirenGameState
{
    /// <summary>
    /// シングル通常モードの勝敗を決定します。
    /// </summary>
    public Oniren.TotalResult CalcSingleResult(int correctCount)
    {
        // Single targets need at least two hits, so one hit gives Miss and two give Clear. Through
        // OnirenResultChecker, three hits never get here because Excellent is returned first.
        if (correctCount >= 2) {
            return Oniren.TotalResult.Clear;
        }
        return Oniren.TotalResult.Miss;
    }

    /// <summary>
    /// ダブル通常モードの勝敗を決定します。
    /// </summary>
    /// <param name="correctCount">当たった数</param>
    public Oniren.TotalResult CalcDoubleResult(int correctCount)
    {
        // Doubles clear with a single hit; only zero hits gives Miss.
        if (correctCount >= 1) {
            return Oniren.TotalResult.Clear;
        }
        return Oniren.TotalResult.Miss;
    }

    /// <summary>
    /// トリプル通常モードの勝敗を決定します。
    /// </summary>
    /// <param name="correctCount">当たった数</param>
    public Oniren.TotalResult CalcTripleResult(int correctCount)
    {
        // Triples use the same threshold as doubles.
        if (correctCount >= 1) {
            return Oniren.TotalResult.Clear;
        }
        return Oniren.TotalResult.Miss;
    }
}
