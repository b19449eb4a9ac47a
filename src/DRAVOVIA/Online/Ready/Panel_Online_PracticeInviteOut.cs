using DRAVOVIA.Online.Game;

namespace DRAVOVIA.Online.Ready
{
    /// <summary>
    /// First invite from the player hall to a practice game (the chosen game id); the rematch panel does the work.
    /// </summary>
    public class Panel_Online_PracticeInviteOut : Panel_Online_Continue_PracticeInviteOut
    {
        protected override bool FirstInvite
        {
            get { return true; }
        }

        /// <summary>
        /// Back to the hall (the rematch panel goes back to the match result instead).
        /// </summary>
        public new void OnBackBtnClick()
        {
            Close();
        }
    }
}
