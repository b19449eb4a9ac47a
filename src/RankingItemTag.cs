/// <summary>
/// Items a ranking can cover, from A01_GAME at 0 through HYPER_BULL at 15.
/// </summary>
public enum RankingItemTag
{
	A01_GAME			,
	CRICKET				,
	COUNT_UP			,
	CRICKET_COUNT_UP	,
	HALF_IT				,
	SHOOT_FORCE			,
	A3_IN_THE_BLACK		,
	TON80				,
	A3_IN_A_BED			,
	WHITE_HORSE			,
	HIGH_TON			,
	HAT_TRICK			,
	LOW_TON				,
	D_BULL				,
	S_BULL				,
	HYPER_BULL			,
}
