/// <summary>
/// Keys for sorting groups: by rating, player name or date added.
/// </summary>
public enum GroupSortTag
{
	RATING,
	PLAYER_NAME,
	DATE_ADDED,
}
