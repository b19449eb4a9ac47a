using UnityEngine;
using System.Collections.Generic;

public class TargetShootingResult
{
    /// <summary>
    /// Four slots, one per entry in the arrays.
    /// </summary>
    public int[] HitCount = new int[4];
    public float[] CountPersent = new float[4];

    public TargetShootingResult()
    {
        RoundCount = 0;
        ThrowDartsCount = 0;
        // Defaults to "201". ResultGame starts empty, and AwardDictionaly stays null until set.
        ScoreType = "201";
        ResultGame = string.Empty;
		AwardList = new List<Award.Type> ();
    }

	/// <summary>
	/// 投げた本数
	/// </summary>
	public int ThrowDartsCount { get; set;}

    /// <summary>
    /// 総ラウンド数
    /// </summary>
    public int RoundCount { get; set; }

    /// <summary>
    /// スコア記録
    /// </summary>
    public string ScoreType { get; set; }

	/// <summary>
	/// 勝ちの記録
	/// </summary>
	public string ResultGame { get; set; }

	/// <summary>
	/// アワード記録
	/// </summary>
	public List<Award.Type> AwardList { get; private set; }

    /// <summary>
    /// スコア
    /// </summary>
    public Dictionary<int, int> AwardDictionaly { get; set; }
}
