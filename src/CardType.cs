/// <summary>
/// What a player card is opened for (the "type" of Panel_Player_Card.OpenWith); other values,
/// such as 3, show an existing friend.
/// </summary>
public enum CardType
{
    MAKE_FRIEND = 1,
    REPLY_FRIEND = 2
}
