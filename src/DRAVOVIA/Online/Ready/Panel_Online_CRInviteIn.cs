namespace DRAVOVIA.Online.Ready
{
    /// <summary>
    /// Invite to a Cricket match received in the player hall; the rematch panel does the work.
    /// </summary>
    public class Panel_Online_CRInviteIn : Panel_Online_Continue_CRInviteIn
    {
        protected override bool FirstInvite
        {
            get { return true; }
        }
    }
}
