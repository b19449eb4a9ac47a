/*
 * Holds one player's end-of-game record and judges each round's outcome. OnirenResult collects
 * score, kept round count, missed targets and awards, and AddAward also lights an award lamp for
 * the scene's current player. OnirenResultChecker counts the Success shots in a round's list and
 * returns Excellent at three or more. Below that it picks a single, double or triple rule from the
 * current target name. The rule objects are built fresh on every call from the scene's
 * GameModeFlags, so a changed flag applies at the next check.
 */
using System.Collections.Generic;

/// <summary>
/// プレイヤー1人の情報
/// </summary>
public class OnirenResult
{
    public int Score { get; set; }
    public int KeepRoundCount { get; set; }
    /// <summary>
    /// The setters are private, so callers add to these lists rather than replace them, and the
    /// constructor makes sure neither list is null.
    /// </summary>
    public List<string> FailedTargetList { get; private set; }
    public List<Award.Type> AwardList { get; private set; }

    public OnirenResult()
    {
        Score = 0;
        KeepRoundCount = 0;
        FailedTargetList = new List<string>();
        AwardList = new List<Award.Type>();
    }

    public void AddAward(string awardName)
    {
        // An unknown award name falls through with no effect: nothing is recorded and no lamp
        // lights. The lamp goes to the scene's CurrentPlayerNumber, not to any player stored in
        // this object.
        switch (awardName) {
            case "intheblack":
                AwardList.Add(Award.Type.ThreeInTheBlack);
                TeldaDor.GM.LEDController.LightUpAward(2, MonoSingleton<OnirenSceneManager>.instance.CurrentPlayerNumber, true);
                break;
            case "HAT_TRICK":
                AwardList.Add(Award.Type.HatTrick);
                TeldaDor.GM.LEDController.LightUpAward(5, MonoSingleton<OnirenSceneManager>.instance.CurrentPlayerNumber, true);
                break;
            case "TON80_data":
                AwardList.Add(Award.Type.TonEighty);
                TeldaDor.GM.LEDController.LightUpAward(3, MonoSingleton<OnirenSceneManager>.instance.CurrentPlayerNumber, true);
                break;
            case "BED":
                AwardList.Add(Award.Type.ThreeInABed);
                TeldaDor.GM.LEDController.LightUpAward(6, MonoSingleton<OnirenSceneManager>.instance.CurrentPlayerNumber, true);
                break;
            case "HIGHTON":
                AwardList.Add(Award.Type.HighTon);
                TeldaDor.GM.LEDController.LightUpAward(1, MonoSingleton<OnirenSceneManager>.instance.CurrentPlayerNumber, true);
                break;
            case "LOWTON":
                AwardList.Add(Award.Type.LowTon);
                TeldaDor.GM.LEDController.LightUpAward(0, MonoSingleton<OnirenSceneManager>.instance.CurrentPlayerNumber, true);
                break;
        }
    }
}

public static class OnirenResultChecker
{

    /// <summary>
    /// ラウンドの勝敗を決定する
    /// </summary>
    public static Oniren.TotalResult CheckResult(List<Oniren.ShotResult> shotResultList)
    {
        // Only Success entries are counted, so an empty list gives 0 and a list of three Fail
        // entries also gives 0.
        int correctCount = CalcCorrectCount(shotResultList);

        // パーフェクト時
        if (correctCount >= 3) {
            // Three or more hits give Excellent whatever the target type or mode flags, before any
            // state object is used.
            return Oniren.TotalResult.Excellent;
        }

        // ターゲットが何か判別
        string currentTarget = MonoSingleton<OnirenTargetManager>.instance.CurrentTargetAreaName;

        // 名前でTotalResultを判定
        if (currentTarget == "S-BULL") {
            return CurrentSingleState.CalcSingleResult(correctCount);
        } else if (currentTarget == "D-BULL") {
            return CurrentDoubleState.CalcDoubleResult(correctCount);
        } else if (currentTarget.Contains("S")) {
            // The Contains checks run in the order S, D, T, so a name containing more than one of
            // these letters takes the first match. A name with none of them ends in Miss.
            return CurrentSingleState.CalcSingleResult(correctCount);
        } else if (currentTarget.Contains("D")) {
            return CurrentDoubleState.CalcDoubleResult(correctCount);
        } else if (currentTarget.Contains("T")) {
            return CurrentTripleState.CalcTripleResult(correctCount);
        }

        return Oniren.TotalResult.Miss;
    }

    static int CalcCorrectCount(List<Oniren.ShotResult> shotResultList)
    {
        int count = 0;

        foreach (var shotResult in shotResultList) {
            if (shotResult == Oniren.ShotResult.Success) {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Each getter creates a new state object on every access. GameModeFlags index 0 selects
    /// OnirenChoiOniState for singles, index 1 OnirenChuOniState for doubles and index 2
    /// OnirenJouOniState for triples; an unset flag falls back to OnirenNormalState.
    /// </summary>
    static IOnirenGameState CurrentSingleState
    {
        get
        {
            if (MonoSingleton<OnirenSceneManager>.instance.GameModeFlags[0]) {
                return new OnirenChoiOniState();
            }

            return new OnirenNormalState();
        }
    }

    static IOnirenGameState CurrentDoubleState
    {
        get
        {
            if (MonoSingleton<OnirenSceneManager>.instance.GameModeFlags[1]) {
                return new OnirenChuOniState();
            }

            return new OnirenNormalState();
        }
    }

    static IOnirenGameState CurrentTripleState
    {
        get
        {
            if (MonoSingleton<OnirenSceneManager>.instance.GameModeFlags[2]) {
                return new OnirenJouOniState();
            }

            return new OnirenNormalState();
        }
    }
}
