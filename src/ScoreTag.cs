/// <summary>
/// SCORE1 and SCORE2 are the current-match scores, and PREV holds the previous match.
/// </summary>
public enum ScoreTag
{
	SCORE1,	//対戦中のスコア
	SCORE2,
	PREV,	//前回対戦時
	CALCULATING_RATE = SCORE1,	// LineChart's name for the 80% view (val, uiY)
}
