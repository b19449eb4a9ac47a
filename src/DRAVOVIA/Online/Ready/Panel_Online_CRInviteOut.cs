using DRAVOVIA.Online.Game;

namespace DRAVOVIA.Online.Ready
{
    /// <summary>
    /// First invite from the player hall to a Cricket match; the rematch panel does the work.
    /// </summary>
    public class Panel_Online_CRInviteOut : Panel_Online_Continue_CRInviteOut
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
