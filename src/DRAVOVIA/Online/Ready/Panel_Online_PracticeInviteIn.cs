namespace DRAVOVIA.Online.Ready
{
    /// <summary>
    /// Invite to a practice game (the chosen game id) received in the player hall; the rematch panel does the work.
    /// </summary>
    public class Panel_Online_PracticeInviteIn : Panel_Online_Continue_PracticeInviteIn
    {
        protected override bool FirstInvite
        {
            get { return true; }
        }
    }
}
