/*
 * Shows an incoming invite or rematch request, decodes its settings and sends back agree or
 * refuse. OpenWith splits the invite's msg at "#" into an option part for subclasses and a
 * configuration part, whose ";" fields set order, the rival's camera, blur, platform and handicap.
 * It then fills the player card and starts a 30-second timer that refuses on its own. Agree and
 * refuse stop that timer and answer through SendReply; Close cancels every pending Invoke.
 */
using UnityEngine;
using DRAVOVIA.Online.Ready;
using DRAVOVIA.Online.Game;
using TeldaDor;

public class Panel_Online_Continue_InviteIn : AirPanel
{
    public OnlinePlayerItem _PlayerItem;

    public UILabel _Lab_Tip;

    protected string mOptionMsg;
    protected string mConfigurMsg;
    protected string mConfigurInfo = string.Empty;
    protected LitJson.JsonData mInviteInfo;

    protected float mOpenTime;

    /// <summary>
    /// True for an invite received in the player hall (search.invite.push): the push carries the
    /// inviter's player fields beside gameCode and msg, the inviter becomes the rival and the answer
    /// goes back as search.reply. A rematch answers in the room.
    /// </summary>
    protected virtual bool FirstInvite
    {
        get { return false; }
    }

    public override void OpenWith(object info)
    {
        if (FirstInvite)
        {
            // The rival must be set before the card below is filled from it; the push is turned
            // into JSON text and mapped onto PlayerEntity.
            GM.NM.OnlineNet.Rival = LitJson.JsonMapper.ToObject<PlayerEntity>(((LitJson.JsonData)info).ToJson());
        }
        GM.LEDController.RematchInviteIn();
        base.OpenWith(info);

        GM.Sound.PlaySE(SE.Channel.Online_Match, true);
        mOpenTime = Time.realtimeSinceStartup;
        mInviteInfo = (LitJson.JsonData)info;

        // The msg needs a "#", because InviteOut sends the option text, "#", then the
        // configuration; "501;1;0;0;0;0#1;0;..." gives the option "501;1;0;0;0;0". Without a "#",
        // index 1 throws IndexOutOfRangeException.
        mOptionMsg = mInviteInfo["msg"].ToString().Split('#')[0];
        mConfigurMsg = mInviteInfo["msg"].ToString().Split('#')[1];

        GM.NM.OnlineNet.IsRivalLiving = true;

        LitJson.JsonData jsonData = new LitJson.JsonData();
        string[] configurs =mConfigurMsg.Split(';');

        //player order
        GM.GJ.ChangePlayerOrder = false;
        jsonData["order"] = int.Parse(configurs[0]);
        // Order 2 sets the same local flag that the sender set when it picked order 2.
        if (int.Parse(configurs[0]) == 2)
        {
            GM.GJ.ChangePlayerOrder = true;
        }

        //front camera
        jsonData["camera"] = GM.NM.OnlineNet.Rival.IsFrontCamera = int.Parse(configurs[1]) == 1;

        //camera size
        jsonData["camera_size"] = configurs[2];

        //blur
        int blurState = 0;
        jsonData["blur"] = blurState = int.Parse(configurs[3]);
        // A 0 leaves the rival's blur flags as they were, a 1 turns blur on, and a 2 also turns
        // full blur on; this code only ever sets them to true.
        if (blurState != 0)
        {
            GM.NM.OnlineNet.Rival.IsBlurOpened = true;
            if (blurState == 2)
            {
                GM.NM.OnlineNet.Rival.IsAllBlur = true;
            }
        }

        //player platform
        GM.NM.OnlineNet.Rival.Platform = configurs[4];
        // Platform is kept as raw text; the sender writes 0 for Android, 1 for iOS and 2 for
        // anything else.
        jsonData["platform"] = int.Parse(configurs[4]);

        //autoHandicap
        int autoHandicapState = 0;
        jsonData["handicap"] = autoHandicapState = int.Parse(configurs[5]);
        // Handicap from either side turns it on for both players; otherwise both are turned off.
        // After an invite the two flags always match.
        if (autoHandicapState == 1 || GM.DBM.CurrentPlayer.IsAutoHandicapInGame)
        {
            GM.NM.OnlineNet.Rival.IsAutoHandicapInGame = GM.DBM.CurrentPlayer.IsAutoHandicapInGame = true;
        }
        else 
        {
            GM.NM.OnlineNet.Rival.IsAutoHandicapInGame = GM.DBM.CurrentPlayer.IsAutoHandicapInGame = false;
        }

        _PlayerItem.Init(GM.NM.OnlineNet.Rival);
        _PlayerItem.GetPlayerCardInfo(GM.NM.OnlineNet.Rival);
        _PlayerItem.CreatePlayerRankMeter(GM.NM.OnlineNet.Rival, true, false);

        StartReplyTimeCount();
    }

    protected void StartReplyTimeCount()
    {
        Invoke("ReplyPlayerWithRefuse", 30);
    }

    protected void StopReplyTimeCount()
    {
        if (IsInvoking("ReplyPlayerWithRefuse"))
        {
            CancelInvoke("ReplyPlayerWithRefuse");
        }
    }

    public void OnAgreeClick()
    {
        StopReplyTimeCount();

        // If more than 10 seconds have passed since opening, agreeing only shows a toast and
        // closes without a reply. The 30-second timer is already stopped, so nothing is sent.
        if (Time.realtimeSinceStartup - mOpenTime > 10)
        {
            GM.PM.Toast("Time out!");
            Close();
            return;
        }

        int blur = PrefsUtil.IsBlurOpened ? 1 : 0;
        if (blur == 1)
        {
            blur = PrefsUtil.IsAllBlur ? 2 : 1;
        }
        // Same six-field layout as the invite, but the order field reports the local flag set in
        // OpenWith, so an order of 2 comes back as 2.
        string configurInfo = (GM.GJ.ChangePlayerOrder ? 2 : 1) + ";"
                                + GM.DBM.CameraIndex + ";"
                                + Vector2.zero + ";"
                                + blur + ";"
                                + (MoMoUtils.AndroidPlatform ? 0 : MoMoUtils.iOSPlatform ? 1 : 2) + ";"
                                + (((GM.NM.OnlineNet.Rival.IsAutoHandicapInGame || GM.DBM.CurrentPlayer.IsAutoHandicapInGame)) ? 1 : 0);
        mConfigurInfo = configurInfo;

        Log.i("configurs: " + mConfigurInfo);

        SendReply(1, mConfigurInfo);

        Close();
    }

    public void OnRefuseClick()
    {
        StopReplyTimeCount();

        if (Time.realtimeSinceStartup - mOpenTime > 10)
        {
            // A late refusal sends no reply; it shows a dialog and passes QuitOlineGame as its
            // callback.
            GM.PM.ShowTipDialog("RivalExitError", "OK", string.Empty, QuitOlineGame);
        }
        else
        {
            SendReply(2, string.Empty);
        }

        Close();
    }

    public override void Close()
    {
        GM.LEDController.ResetLED();
        CancelInvoke();
        base.Close();
    }

    /// <summary>
    /// A rematch answers in the room, the first invite of a match as search.reply.
    /// </summary>
    private void SendReply(int type, string msg)
    {
        if (FirstInvite)
        {
            GM.NM.OnlineNet.Reply(GM.NM.OnlineNet.Rival.dranetecId, type, msg);
        }
        else
        {
            GM.NM.OnlineNet.ReplyOnlineReInvite(GM.NM.OnlineNet.Rival.dranetecId, type, msg);
        }
    }

    /// <summary>
    /// No answer within 30 seconds refuses the invite.
    /// </summary>
    private void ReplyPlayerWithRefuse()
    {
        SendReply(2, string.Empty);
        Close();
    }

    private void QuitOlineGame()
    {
        // Outside a game (the first invite, in the hall) there is no room to leave.
        if (GM.GJ.GameCtl != null)
        {
            GM.GJ.GameCtl.GetComponent<Online_GameControllor>().LeaveRoom();
        }
    }
}
