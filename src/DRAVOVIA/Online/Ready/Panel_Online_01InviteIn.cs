namespace DRAVOVIA.Online.Ready
{
    /// <summary>
    /// Invite to a 01 match (start score and in/out options) received in the player hall; the rematch panel does the work.
    /// </summary>
    public class Panel_Online_01InviteIn : Panel_Online_Continue_01InviteIn
    {
        protected override bool FirstInvite
        {
            get { return true; }
        }
    }
}
