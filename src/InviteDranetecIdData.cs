/// <summary>
/// Holds the message returned by an invite request.
/// </summary>
public class InviteDranetecIdData
{
    public InviteDranetecIdData()
    {

    }
    public string retmsg { get; set; }
}
