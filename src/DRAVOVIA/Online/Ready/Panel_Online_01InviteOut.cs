using DRAVOVIA.Online.Game;

namespace DRAVOVIA.Online.Ready
{
    /// <summary>
    /// First invite from the player hall to a 01 match (start score and in/out options); the rematch panel does the work.
    /// </summary>
    public class Panel_Online_01InviteOut : Panel_Online_Continue_01InviteOut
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
