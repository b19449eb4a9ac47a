/// <summary>
/// SCORE1 and SCORE2 are the current-match scores, and PREV holds the previous match.
/// </summary>
public enum ScoreTag
{
	SCORE1,	//対戦中のスコア
	SCORE2,
	PREV,	//前回対戦時
}
