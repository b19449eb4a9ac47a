/*
 * Base class of the invite-out panels. Open fills the player card from the current rival. Invite
 * picks the play order, appends the local configuration to the subclass's message and sends it.
 * The sent text is the message, "#", then six ";" fields: order, camera index, the text of
 * Vector2.zero, blur as 0, 1 or 2, platform as 0 for Android, 1 for iOS or 2 otherwise, and
 * handicap as 1 when either side has it.
 */
using UnityEngine;
using DRAVOVIA.Online.Ready;
using TeldaDor;
using TeldaDor.NGUI;

public class Panel_Online_Continue_InviteOut : AirPanel
{
    public UILabel _Lab_Tip;
    public OnlinePlayerItem _PlayerItem;

    protected int mGameCode = 101;        
    protected int mPlayOrder = 1;
    protected string mConfigurInfo = string.Empty;
    protected bool mRandomStart;

    /// <summary>
    /// True for the first invite from the player hall: the tapped player becomes the rival and the
    /// invite goes out as search.invite. A rematch invites the room's rival.
    /// </summary>
    protected virtual bool FirstInvite
    {
        get { return false; }
    }

    public override void OpenWith(object info)
    {
        // For a first invite, the tapped player's entity becomes the rival and Open runs directly,
        // so base.OpenWith is skipped.
        if (FirstInvite && info is PlayerEntity)
        {
            GM.NM.OnlineNet.Rival = (PlayerEntity)info;
            Open();
            return;
        }
        base.OpenWith(info);
    }

    public override void Open()
    {
        base.Open();
        _PlayerItem.Init(GM.NM.OnlineNet.Rival);
        _PlayerItem.GetPlayerCardInfo(GM.NM.OnlineNet.Rival);
        _PlayerItem.CreatePlayerRankMeter(GM.NM.OnlineNet.Rival, true, true);
    }

    public void Invite(int gameCode, string msg)
    {
        GM.LEDController.RematchInviteOut();
        GM.PM.Loading(true);

        GM.GJ.ChangePlayerOrder = false;
        mPlayOrder = 1;
        // Random.Range with ints excludes the upper bound, so it returns 1 to 99; 49 of those 99
        // values give order 2.
        if (mRandomStart)
        {
            if (Random.Range(1, 100) % 2 == 0)
            {
                mPlayOrder = 2;
                GM.GJ.ChangePlayerOrder = true;
            }
        }
        else 
        {
            // Without random start, order 2 is chosen when player 1's id equals the last winner;
            // with no players the order stays 1.
            if (GM.GJ.PlayerCount > 0 && GM.GJ.GetPlayer(1).PlayerEntiy.dranetecId.Equals(GM.NM.OnlineNet.Winner))
            {
                mPlayOrder = 2;
                GM.GJ.ChangePlayerOrder = true;
            }
        }
        
        int blur = PrefsUtil.IsBlurOpened ? 1 : 0;
        if (blur == 1)
        {
            blur = PrefsUtil.IsAllBlur ? 2 : 1;
        }
        
        string configurInfo = mPlayOrder + ";"
                                            + GM.DBM.CameraIndex + ";"
                                            + Vector2.zero + ";"
                                            + blur + ";"
                                            + (MoMoUtils.AndroidPlatform ? 0 : MoMoUtils.iOSPlatform ? 1 : 2) + ";"
                                            + (((GM.NM.OnlineNet.Rival.IsAutoHandicapInGame || GM.DBM.CurrentPlayer.IsAutoHandicapInGame)) ? 1 : 0);
        mConfigurInfo = configurInfo;
        SendInvite(gameCode, msg + "#" + mConfigurInfo);

        Close();
    }

    /// <summary>
    /// A rematch goes to the room's rival, the first invite to the player tapped in the hall.
    /// </summary>
    private void SendInvite(int gameCode, string msg)
    {
        if (FirstInvite)
        {
            GM.NM.OnlineNet.Invite(GM.NM.OnlineNet.Rival.dranetecId, gameCode, false, msg);
        }
        else
        {
            GM.NM.OnlineNet.ReInviteOnlinePlayer(gameCode, msg);
        }
    }
}
