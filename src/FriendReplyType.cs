/// <summary>
/// Answer to a friend request, as sent by PlayerNet.Reply.
/// </summary>
public enum FriendReplyType
{
    ACCEPT = 1,
    REJECT = 2
}
