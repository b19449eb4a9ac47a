/*
 * Shows the two-player result screen after an online match and handles what follows it.
 * OnlineResultPlayerItem fills one player's card from a GBPlayer and the running game controller,
 * picking score and rate labels by game mode and attaching the local camera preview or the rival's
 * stream. Panel_OnlineGame_Result finds two such cards in Awake, fills them in Refresh and marks
 * winner and loser. Start registers network handlers for leaving, rematch, room invites, replies,
 * voice tips and result stamps, and OnDestroy removes them. Button handlers send rematch, leave or
 * stamp requests, and the replies decide whether to load a game scene, show a tip or leave for a
 * menu.
 */
using DRAVOVIA.Game;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Online.Game.CricketCountUp;
using DRAVOVIA.Online.Game.CR;
using DRAVOVIA.Online.Game.HalfIt;
using DRAVOVIA.Online.Game.ZeroOne;
using LitJson;
using TeldaDor;
using static TeldaDor.GM;
using TeldaDor.NGUI;
using static TeldaDor.NetManager;
using UnityEngine;

namespace DRAVOVIA.Online.Game
{
    /// <summary>
    /// One player's card on the result screen; Start only sizes the video texture, and nothing else
    /// is shown until Init runs.
    /// </summary>
    public class OnlineResultPlayerItem : MonoBehaviour
    {
        /// <summary>
        /// The video view.
        /// </summary>
        public UITexture _Video_Portrait;

        /// <summary>
        /// The player portrait.
        /// </summary>
        public URLTexture _Portrait;

        /// <summary>
        /// The name.
        /// </summary>
        public UILabel _Name;

        /// <summary>
        /// The score.
        /// </summary>
        public UILabel _Score;

        /// <summary>
        /// The state label, intro line 1.
        /// </summary>
        public UILabel _PPR;

        /// <summary>
        /// The state label, intro line 2.
        /// </summary>
        public UILabel _PPD;

        /// <summary>
        /// The national flag.
        /// </summary>
        public UITexture _Flag;

        /// <summary>
        /// The glass when all blurred.
        /// </summary>
        public UITexture _AllGlass;

        /// <summary>
        /// The glass when top blurred.
        /// </summary>
        public UITexture _PartsGlass;

        /// <summary>
        /// Shown only on the rival's card; SetVoiceButton toggles it at the end of Init.
        /// </summary>
        public GameObject _VoiceButton;

        /// <summary>
        /// Entity of the player this card shows, taken from the GBPlayer passed to the last Init.
        /// </summary>
        private PlayerEntity mPlayerEntity;

        /// <summary>
        /// True when the card belongs to the rival rather than the signed-in account; Init sets it
        /// by comparing dranetecId with GM.DBM.DranetecId.
        /// </summary>
        private bool mIsRival = false;

        // Use this for initialization
        private void Start()
        {
            // Gives the widget the camera preview's aspect ratio, so the fixed height sets the
            // width; a 640 by 480 preview gives about 1.33 and, at height 219, a width near 292.
            _Video_Portrait.aspectRatio = (float)WebCameraUtil.CameraPreviewWidth / (float)WebCameraUtil.CameraPreviewHight;
            _Video_Portrait.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            // Height is the fixed side because keepAspectRatio is BasedOnHeight, so it must be set
            // after the ratio.
            _Video_Portrait.height = 219;
        }

        /// <summary>
        /// View initialization.
        /// </summary>
        /// <param name="player">Player info.</param>
        public void Init(GBPlayer player, int index)
        {
            // Labels that the current mode does not set, such as _PPD in practice games, keep
            // whatever text they already had.
            mPlayerEntity = player.PlayerEntiy;

            // An image path containing default.png is replaced by the locally held default
            // portrait instead of loading the entity's own path.
            if (mPlayerEntity.imagePass.Contains("default.png"))
            {
                _Portrait.LoadPic(GM.DBM.DefaultPortrait);
            }

            else _Portrait.LoadPic(mPlayerEntity.imagePass);

            _Name.text = mPlayerEntity.nickname;
            // Flags are loaded from Resources by country code; an unknown code makes
            // Resources.Load return null and leaves the flag without a texture.
            _Flag.mainTexture = Resources.Load<Texture>("Textures/Flags/" + mPlayerEntity.countryCode);

            // Modes are checked in order: online 01, then online practice, and anything else is
            // handled as the CR game.
            if (GM.GJ.IsOnline01)
            {
                // 01, score panel
                _PPR.text = "PPR." + player.PPR80.ToString("F");
                // _PPR carries a prefix and _PPD only the number; the F format gives two decimals
                // under the usual culture settings, so 23.456 shows as 23.46.
                _PPD.text = player.PPD100.ToString("F");
                // Uses the index passed in, 1 or 2 from Refresh, while the other branches look the
                // player up with GetPlayerIndex.
                _Score.text = ZeroOneGtl.GetPlayerRemainScore(player, index).ToString();
            }

            else if (GM.GJ.IsOnlinePractice)
            {
                // Practice games are told apart by GM.DBM.CurrentGameId; an id not listed leaves
                // score and rate labels as they were.
                switch (GM.DBM.CurrentGameId)
                {
                    case 103:
                        // This id shows the sum of all rounds kept on the GBPlayer itself.
                        _Score.text = player.SumOfAllRound().ToString();
                        break;
                    case 105:
                        // HalfIt and cricket count-up keep their own per-player objects in their
                        // controllers, looked up by the player's position in GM.GJ, and show MPR
                        // instead of PPR.
                        var hGb = HalfItGtl.GetHalfItGBPlayer(GM.GJ.GetPlayerIndex(player));
                        _Score.text = hGb.Score.ToString();
                        _PPR.text = "MPR." + hGb.MPRPersent.ToString("F");
                        break;
                    case 104:
                        var cGb = CRCountUpGtl.GetCricketCountUpGBPlayer(GM.GJ.GetPlayerIndex(player));
                        _Score.text = cGb.Score.ToString();
                        _PPR.text = "MPR." + cGb.MPRPersent.ToString("F");
                        break;
                    case 106:
                        // This id reads TotalScore straight from the GBPlayer.
                        _Score.text = player.TotalScore.ToString();
                        break;
                    default:
                        break;
                }
            }

            else
            {
                // CR, scores panel
                var crGb = StandardGtl.GetCurrentPlayerCRGBPlayer(GM.GJ.GetPlayerIndex(player));
                // The CR card shows the CR controller's score with MPR80 in the prefixed label and
                // MPR100 bare, the same layout as the 01 card.
                _Score.text = crGb.GetPlayerScore().ToString();
                _PPR.text = "MPR." + crGb.MPR80Persent.ToString("F");
                _PPD.text = crGb.MPR100Persent.ToString("F");
            }

            // The local player is the one whose dranetecId equals the signed-in id; that card
            // shows the self preview held by Panel_Online_Video.
            if (mPlayerEntity.dranetecId.Equals(GM.DBM.DranetecId))
            {
                mIsRival = false;
                _Video_Portrait.mainTexture = GM.PM.GetPage<Panel_Online_Video>().SelfPortrait;
                // Only iPhone and the macOS editor set a flip for the local preview; on other
                // platforms the flip keeps its current value.
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    // On iPhone, camera index 0 flips vertically and any other index flips
                    // horizontally.
                    if (GM.DBM.CameraIndex == 0)
                        _Video_Portrait.flip = UIBasicSprite.Flip.Vertically;
                    else
                        _Video_Portrait.flip = UIBasicSprite.Flip.Horizontally;
                }
                else if (Application.platform == RuntimePlatform.OSXEditor)
                {
                    // In the editor, index 0 also flips vertically while any other index clears
                    // the flip.
                    if (GM.DBM.CameraIndex == 0)
                        _Video_Portrait.flip = UIBasicSprite.Flip.Vertically;
                    else
                        _Video_Portrait.flip = UIBasicSprite.Flip.Nothing;
                }
            }

            else
            {
                // The rival's flip follows what the rival reported: a front camera on iOS flips
                // both axes, and every other case shows the stream unflipped.
                mIsRival = true;
                if (GM.NM.OnlineNet.Rival.IsIOS)
                {
                    if (GM.NM.OnlineNet.Rival.IsFrontCamera)
                        _Video_Portrait.flip = UIBasicSprite.Flip.Both;
                    else
                        _Video_Portrait.flip = UIBasicSprite.Flip.Nothing;
                }
                else
                    _Video_Portrait.flip = UIBasicSprite.Flip.Nothing;

                _Video_Portrait.mainTexture = GM.PM.GetPage<Panel_Online_Video>().RivalPortrait;
            }

            // Because mIsRival is passed, the voice button appears only on the rival's card.
            SetVoiceButton(mIsRival);
        }

        /// <summary>
        /// Shows exactly one of the two blur overlays: true shows the full glass, false the partial
        /// one; ResetGlass hides both, and SetGlassImage calls it before choosing.
        /// </summary>
        public void GlassImage(bool all)
        {
            _AllGlass.gameObject.SetActive(all);
            _PartsGlass.gameObject.SetActive(!all);
        }

        /// <summary>
        /// Resets the glass image.
        /// </summary>
        public void ResetGlass()
        {
            _AllGlass.gameObject.SetActive(false);
            _PartsGlass.gameObject.SetActive(false);
        }

        private void SetVoiceButton(bool show)
        {
            NGUITools.SetActive(_VoiceButton, show);
        }

        /// <summary>
        /// Each controller property runs GetComponent on GM.GJ.GameCtl on every read and yields
        /// null when that controller is absent, so only the one matching the current mode is read
        /// in Init.
        /// </summary>
        private ZeroOneOnline_GameControllor ZeroOneGtl
        {
            get
            {
                return GM.GJ.GameCtl.GetComponent<ZeroOneOnline_GameControllor>();
            }
        }

        private CROnline_GameControllor StandardGtl
        {
            get
            {
                return GM.GJ.GameCtl.GetComponent<CROnline_GameControllor>();
            }
        }
        private HalfItOnlineGameController HalfItGtl
        {
            get
            {
                return GM.GJ.GameCtl.GetComponent<HalfItOnlineGameController>();
            }
        }

        private CricketCountUpOnlineGameController CRCountUpGtl
        {
            get
            {
                return GM.GJ.GameCtl.GetComponent<CricketCountUpOnlineGameController>();
            }
        }
    }

    /// <summary>
    /// Result board for two-player online games; it needs at least two active
    /// OnlineResultPlayerItem children, the first treated as the left card for player 1 and the
    /// second as the right card for player 2.
    /// </summary>
    public class Panel_OnlineGame_Result : DRAVOVIA.Game.UI.BaseGameResultboard
    {
        /// <summary>
        /// The player item.
        /// </summary>
        private OnlineResultPlayerItem _LeftPlayer;

        private OnlineResultPlayerItem _RightPlayer;

        /// <summary>
        /// Stamp prefabs for the four result messages; types 11 to 14 select Thank, Nice, Great and
        /// Again in that order, both when sending and receiving.
        /// </summary>
        public GameObject _Pre_ResultInfo_Thank;

        public GameObject _Pre_ResultInfo_Nice;

        public GameObject _Pre_ResultInfo_Great;

        public GameObject _Pre_ResultInfo_Again;

        /// <summary>
        /// Stamps from the rival are spawned under _Up_Anchor and the local player's own under
        /// _Down_Anchor.
        /// </summary>
        public Transform _Up_Anchor;

        public Transform _Down_Anchor;

        /// <summary>
        /// Index 0 belongs to player 1 and index 1 to player 2; Refresh sets each to Win or Lose.
        /// </summary>
        public UISprite[] _ResultSprite;

        /// <summary>
        /// Shown while a voice message is being sent and hidden otherwise, by
        /// OnVoiceMessageTipBack.
        /// </summary>
        public GameObject _Voice_bg;

        /// <summary>
        /// Dialog of next game.
        /// </summary>
        public AirPanel _Next_Tip;

        /// <summary>
        /// Exit time limit.
        /// </summary>
        private int _ExitTime = 120;

        /// <summary>
        /// Made visible in Start; its label gets the activity points only in Refresh, together with
        /// _OnlineActivityWidget.
        /// </summary>
        public Point_Container _OnlinePoint;

        public GameObject _OnlineActivityWidget;

        public UILabel _Lab_VoiceTip;

        /// <summary>
        /// Gets the player item.
        /// </summary>
        private void Awake()
        {
            // GetComponentsInChildren follows hierarchy order and skips inactive objects by
            // default, so the first active card is left and the second right; fewer than two
            // throws an index error here.
            _LeftPlayer = GetComponentsInChildren<OnlineResultPlayerItem>()[0];
            _RightPlayer = GetComponentsInChildren<OnlineResultPlayerItem>()[1];
        }

        // Use this for initialization
        private void Start()
        {
            _OnlinePoint.gameObject.SetActive(true);

            // Each key registered here has a matching handler below named from the key with
            // underscores and a _Callback suffix, such as leave_quest_back_Callback for
            // leave.quest.back.
            GM.NM.OnlineNet.Reg_Callback("leave.quest.back", gameObject, false);
            GM.NM.OnlineNet.Reg_Callback("refight.quest.back", gameObject, false);
            GM.NM.OnlineNet.Reg_Callback("room.invite.back", gameObject, false);
            GM.NM.OnlineNet.Reg_Callback("room.invite.push", gameObject, false);
            GM.NM.OnlineNet.Reg_Callback("room.reply.back", gameObject, false);
            GM.NM.OnlineNet.Reg_Callback("room.reply.push", gameObject, false);
            // Voice tips and incoming result stamps use delegates instead of named keys, and
            // OnDestroy clears them by passing null.
            GM.NM.OnlineNet.Reg_VoiceMessageTip(new Del_RequestBack(OnVoiceMessageTipBack), false);

            GM.NM.OnlineNet.Reg_GameResultInfo(new Del_RequestBack(OnOnlineGameResultInfoCallback), false);

            // Starting the send clock here blocks any stamp during the first second after Start.
            _LastSendTime = Time.timeSinceLevelLoad;

            FriendRequestBtn();
        }

        /// <summary>
        /// Unregisters every key registered in Start for this gameObject, so no handler runs after
        /// the board is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            GM.NM.OnlineNet.UnReg_Callback("leave.quest.back", gameObject);
            GM.NM.OnlineNet.UnReg_Callback("refight.quest.back", gameObject);
            GM.NM.OnlineNet.UnReg_Callback("room.invite.back", gameObject);
            GM.NM.OnlineNet.UnReg_Callback("room.invite.push", gameObject);
            GM.NM.OnlineNet.UnReg_Callback("room.reply.back", gameObject);
            GM.NM.OnlineNet.UnReg_Callback("room.reply.push", gameObject);
            GM.NM.OnlineNet.UnReg_VoiceMessageTip(null);
            GM.NM.OnlineNet.UnReg_GameResultInfo(null);
        }

        private void OnVoiceMessageTipBack(JsonData data)
        {
            // Type 1 shows the voice background and tells the LED controller a message is being
            // sent; any other type signals receiving and hides the background.
            if ((int)data["type"] == 1)
            {
                _Voice_bg.SetActive(true);
                GM.LEDController.SendVoiceMessage();
            }
            else
            {
                GM.LEDController.ReciveVoiceMessage();
                _Voice_bg.SetActive(false);
            }
        }

        /// <summary>
        /// Shows loading and schedules OnWaittingTimeOut after 30 seconds; a room reply push calls
        /// StopWaitting, which cancels that timer.
        /// </summary>
        private void StartWaitting()
        {
            GM.PM.Loading(true);
            Invoke("OnWaittingTimeOut", 30);
        }

        private void StopWaitting()
        {
            GM.PM.Loading(false);
            if (IsInvoking("OnWaittingTimeOut"))
            {
                CancelInvoke("OnWaittingTimeOut");
            }
        }

        /// <summary>
        /// On timeout the loading view is hidden and the offline toast shown, but the screen stays
        /// open.
        /// </summary>
        private void OnWaittingTimeOut()
        {
            GM.PM.Loading(false);
            GM.PM.Toast("MOnlineOfflineplayer");
        }

        /// <summary>
        /// A rematch is only requested while the rival is connected; otherwise the tip's OK runs
        /// ClickNextBtn, which, with no live rival, opens the next-game dialog.
        /// </summary>
        public void OnContinuePlayButton()
        {
            if (!GM.NM.OnlineNet.IsRivalLiving)
            {
                GM.PM.ShowTipDialog("RivalExitError", "OK", string.Empty, ClickNextBtn);
                return;
            }
            GM.LEDController.RematchButton();
            // The server's answer arrives in refight_quest_back_Callback.
            GM.NM.OnlineNet.ReFightQuest(GM.NM.OnlineNet.Rival.dranetecId.ToString(), (int)GM.GJ.OnlineGameIndex, string.Empty);
        }

        // 邀请
        private void room_invite_back_Callback(JsonData data)
        {
            // Type 1 means the invite went out, so waiting starts; 3, 4 and 5 show the in-game
            // toast; 2, 7 and any other value show the offline toast.
            int type = (int)data["type"];
            switch (type)
            {
                case 1:
                    StartWaitting();
                    break;
                case 3:
                case 4:
                case 5:
                    GM.PM.Toast("MOnlineGameingplayer");
                    break;
                case 2:
                case 7:
                default:
                    GM.PM.Toast("MOnlineOfflineplayer");
                    break;
            }
        }

        private void room_invite_push_Callback(JsonData data)
        {
            // Only game codes 101, 102 and 103 open an invite page, the 01, CR and practice one
            // respectively; any other code is ignored.
            int gameCode = (int)data["gameCode"];
            switch (gameCode)
            {
                case 101:
                    GM.PM.GetPage<Panel_Online_Continue_01InviteIn>().OpenWith(data);
                    break;
                case 102:
                    GM.PM.GetPage<Panel_Online_Continue_CRInviteIn>().OpenWith(data);
                    break;
                case 103:
                    GM.PM.GetPage<Panel_Online_Continue_PracticeInviteIn>().OpenWith(data);
                    break;
            }
        }

        private void leave_quest_back_Callback(JsonData data)
        {
            // overStatus 2 asks with a yes/no dialog, where YES opens the next-game tip and NO
            // closes it; every other status opens the tip at once.
            int status = (int)data["overStatus"];
            switch (status)
            {
                case 2:
                    GM.PM.ShowTipDialog("RivalRematchingError", "YES", "NO", OpenNextTip, CloseNextTip);
                    break;
                default:
                    OpenNextTip();
                    break;
            }
        }

        private void refight_quest_back_Callback(JsonData data)
        {
            // Status 0 and unknown values do nothing; 1 and 3 show the exit tip whose OK leads to
            // ClickNextBtn; 2 shows a tip with no follow-up action.
            int status = (int)data["overStatus"];
            switch (status)
            {
                case 0:
                    break;
                case 1:
                    GM.PM.ShowTipDialog("RivalExitError", "OK", string.Empty, ClickNextBtn);
                    break;
                case 2:
                    GM.PM.ShowTipDialog("RivalRematchError", "OK", string.Empty, null, null);
                    break;
                case 3:
                    GM.PM.ShowTipDialog("RivalExitError", "OK", string.Empty, ClickNextBtn);
                    break;
                case 4:
                    // Status 4 opens the practice rematch page in practice games and the general
                    // rematch tip otherwise.
                    if (GM.GJ.IsOnlinePractice)
                        GM.PM.GetPage<Panel_Online_Continue_PracticeInviteOut>().Open();
                    else
                        GM.PM.GetPage<Panel_OnlineRematchTip>().Open();
                    break;
                default:
                    break;
            }
        }

        private void room_reply_push_Callback(JsonData data)
        {
            // Waiting stops first, so the 30-second timeout is cancelled whatever the reply type.
            StopWaitting();

            int replyType = (int)data["type"];
            switch (replyType)
            {
                case 1:
                    GM.PM.Loading(true);
                    // On acceptance the inviter joins the room index from the push with the last
                    // argument true; room_reply_back does the same with false.
                    GM.NM.OnlineNet.NewPlayRoom(string.Empty, 0, (int)data["roomIndex"], true);
                    // If ChangePlayerOrder is set, PlayersList is reversed once and the flag
                    // cleared, so a later reply cannot reverse it back.
                    if (GM.GJ.ChangePlayerOrder == true)
                    {
                        GM.GJ.PlayersList.Reverse();
                        GM.GJ.ChangePlayerOrder = false;
                    }
                    GoMatchPage();
                    break;
                case 2:
                    GM.PM.Toast("MOnlineInviterefused");
                    // A refusal or an offline reply sends the player down the same exit path as
                    // the Next button.
                    ClickNextBtn();
                    break;
                case 3:
                default:
                    GM.PM.Toast("MOnlineOfflineplayer");
                    ClickNextBtn();
                    break;
            }
        }

        private void room_reply_back_Callback(JsonData data)
        {
            int replyType = (int)data["type"];
            switch (replyType)
            {
                case 1:
                    // The invited side joins the room and reorders players here, mirroring
                    // room_reply_push_Callback.
                    GM.NM.OnlineNet.NewPlayRoom(string.Empty, 0, (int)data["roomIndex"], false);
                    if (GM.GJ.ChangePlayerOrder == true)
                    {
                        GM.GJ.PlayersList.Reverse();
                        GM.GJ.ChangePlayerOrder = false;
                    }
                    GoMatchPage();
                    break;
                case 2:
                    // Refusal and offline replies to our own answer are only logged.
                    Log.i("OnReplyFromSelf_Callback: refuse!!");
                    break;
                case 3:
                default:
                    Log.i("OnReplyFromSelf_Callback: offline!!");
                    break;
            }
        }

        private void GoMatchPage()
        {
            // Resets the LED, reinitialises game delegates and stops the current game before
            // loading the scene for the mode; a practice id not listed loads no scene.
            GM.LEDController.ResetLED();

            GM.GJ.InitDelegates();
            GM.DBM.StopGame();
            if (GM.GJ.IsOnline01)
                GM.PM.LoadScene(Conster.SceneName.ZeroOneOnline, false);
            else if (GM.GJ.IsOnlineCR)
                GM.PM.LoadScene(Conster.SceneName.CROnline, false);
            else if(GM.GJ.IsOnlinePractice)
            {
                switch (GM.DBM.CurrentGameId)
                {
                    case 103:
                        GM.PM.LoadScene(Conster.SceneName.CountUpOnline, false);
                        break;
                    case 104:
                        GM.PM.LoadScene(Conster.SceneName.CricketCountUpOnline, false);
                        break;
                    case 105:
                        GM.PM.LoadScene(Conster.SceneName.HalfItOnline, false);
                        break;
                    case 106:
                        GM.PM.LoadScene(Conster.SceneName.ShootforceOnline, false);
                        break;
                }
            }
        }

        /// <summary>
        /// Clicks the next.
        /// </summary>
        public void ClickNextBtn()
        {
            // The LED exit always runs; with no live rival the next-game tip opens directly,
            // otherwise a leave request is sent and leave_quest_back_Callback opens the tip.
            GM.LEDController.Exit();
            if (!GM.NM.OnlineNet.IsRivalLiving)
            {
                OpenNextTip();
                return;
            }
            GM.NM.OnlineNet.LeaveRoomQuest(GM.NM.OnlineNet.Rival.dranetecId.ToString(), (int)GM.GJ.OnlineGameIndex, string.Empty);
        }

        /// <summary>
        /// Opens the next tip.
        /// </summary>
        private void OpenNextTip()
        {
            _Next_Tip.Open();
        }

        /// <summary>
        /// Closes the next tip.
        /// </summary>
        private void CloseNextTip()
        {
            _Next_Tip.Close();
        }

        /// <summary>
        /// Goes to the 0/1 game page.
        /// </summary>
        public void On01GameClick()
        {
            // SetParame stores the next page in ReplayOnlineGameIndex: 1 here, 2 for cricket, 0
            // for top, 4 for practice and 3 for options; Go2NextPage then leaves the room.
            SetParame(1);
            Go2NextPage();
        }

        /// <summary>
        /// Goes to the cricket game page.
        /// </summary>
        public void OnCricketGameClick()
        {
            SetParame(2);
            Go2NextPage();
        }

        /// <summary>
        /// Backs to top page
        /// </summary>
        public void OnTopClick()
        {
            // Also the method Refresh schedules to run after _ExitTime seconds when no choice is
            // made.
            SetParame(0);
            Go2NextPage();
        }

        public void OnPracticeClick()
        {
            SetParame(4);
            Go2NextPage();
        }

        /// <summary>
        /// Go2s the next page.
        /// </summary>
        public void Go2NextPage()
        {
            GM.LEDController.Exit();
            // Each menu choice ends by leaving the room through the online controller on
            // GM.GJ.GameCtl.
            GM.GJ.GameCtl.GetComponent<Online_GameControllor>().LeaveRoom(true);
        }

        /// <summary>
        /// Go2s the option page.
        /// </summary>
        public void Go2OptionPage()
        {
            // Here the room is left first and page index 3 recorded afterwards, and the LED exit
            // is not called.
            GM.GJ.GameCtl.GetComponent<Online_GameControllor>().LeaveRoom(true);
            SetParame(3);
        }

        public void SendThank()
        {
            // Stamp types 11 to 14 are sent by these four buttons; SendGameResultInfo spawns,
            // sends and animates them.
            SendGameResultInfo(11);
        }


        public void SendNice()
        {
            SendGameResultInfo(12);
        }
        public void SendGreat()
        {
            SendGameResultInfo(13);
        }
        public void SendAgain()
        {
            SendGameResultInfo(14);
        }

        private void SetParame(int nextPageIndex)
        {
            // Cancels the pending automatic OnTopClick so a manual choice is not followed by a
            // second exit once _ExitTime runs out.
            if (IsInvoking("OnTopClick"))
                CancelInvoke("OnTopClick");
            PlayerPrefs.SetInt("ReplayOnlineGameIndex", nextPageIndex);
            // Besides the page index, the splash is turned off and game delegates are
            // reinitialised before the room is left.
            PrefsUtil.ShowOnlineSplash = false;
            GM.GJ.InitDelegates();
        }

        /// <summary>
        /// Time of the last stamp sent, in timeSinceLevelLoad seconds; Start sets it so the
        /// one-second gap also applies right after loading.
        /// </summary>
        private float _LastSendTime = 0;

        private void SendGameResultInfo(int type)
        {
            // A stamp at 10.2 seconds blocks another until 11.2; a click at 10.9 returns without
            // spawning, sending or updating the time.
            if (Time.timeSinceLevelLoad - _LastSendTime < 1) return;
            // A type outside 11 to 14 spawns nothing here but is still sent and animated.
            switch (type)
            {
                case 11:
                    NGUITools.AddChild(_Down_Anchor.gameObject, _Pre_ResultInfo_Thank);
                    break;
                case 12:
                    NGUITools.AddChild(_Down_Anchor.gameObject, _Pre_ResultInfo_Nice);
                    break;
                case 13:
                    NGUITools.AddChild(_Down_Anchor.gameObject, _Pre_ResultInfo_Great);
                    break;
                case 14:
                    NGUITools.AddChild(_Down_Anchor.gameObject, _Pre_ResultInfo_Again);
                    break;
            }
            _LastSendTime = Time.timeSinceLevelLoad;
            // The rival receives the type as text and shows it through its result-info handler
            // under its own _Up_Anchor.
            GM.NM.OnlineNet.SendMessageToRival("result.message", type.ToString());
            GM.LEDController.StanpAnimation(type);
        }

        private void OnOnlineGameResultInfoCallback(JsonData data)
        {
            // The raw message is logged before its type selects which stamp to spawn.
            Log.i(data.ToJson());

            int type = (int)data["type"];

            switch (type)
            {
                case 11:
                    NGUITools.AddChild(_Up_Anchor.gameObject, _Pre_ResultInfo_Thank);
                    break;
                case 12:
                    NGUITools.AddChild(_Up_Anchor.gameObject, _Pre_ResultInfo_Nice);
                    break;
                case 13:
                    NGUITools.AddChild(_Up_Anchor.gameObject, _Pre_ResultInfo_Great);
                    break;
                case 14:
                    NGUITools.AddChild(_Up_Anchor.gameObject, _Pre_ResultInfo_Again);
                    break;
            }

            // The LED stamp animation runs for every incoming type, including ones that spawn
            // nothing.
            GM.LEDController.StanpAnimation(type);
        }

        /// <summary>
        /// Sets the glass image.
        /// </summary>
        private void SetGlassImage()
        {
            // Local blur settings come from PrefsUtil and the rival's from the Rival record; in
            // each pair the first flag turns blur on and the second chooses full rather than
            // partial glass.
            bool isLocalPS = PrefsUtil.IsBlurOpened, localPSAll = PrefsUtil.IsAllBlur,
                 isRivalPS = GM.NM.OnlineNet.Rival.IsBlurOpened, rivalPSAll = GM.NM.OnlineNet.Rival.IsAllBlur;

            _LeftPlayer.ResetGlass();
            _RightPlayer.ResetGlass();

            // When the rival is player 1, the rival's card is left, so local blur goes on the
            // right card and rival blur on the left; otherwise the sides swap, and a side with
            // blur off keeps both glasses hidden.
            if (GM.NM.OnlineNet.Rival.dranetecId.Equals(GM.GJ.GetPlayer(1).PlayerEntiy.dranetecId))
            {
                if (isLocalPS)
                    _RightPlayer.GlassImage(localPSAll);
                if (isRivalPS)
                    _LeftPlayer.GlassImage(rivalPSAll);
            }
            else
            {
                if (isLocalPS)
                    _LeftPlayer.GlassImage(localPSAll);
                if (isRivalPS)
                    _RightPlayer.GlassImage(rivalPSAll);
            }
        }

        /// <summary>
        /// Handle event.
        /// </summary>
        public void OnInviteMyGroupButtonClick()
        {
            // Sends the group invite, then plays the friend-request LED effect.
            InviteRivalToGroup();
            GM.LEDController.SendFriendRequest();


        }

        /// <summary>
        /// Inviteds the rival to group.
        /// </summary>
        public void InviteRivalToGroup()
        {
            // The handler is registered before the request, removes itself on the first reply and
            // shows the success toast whatever the reply contains.
            GM.NM.PlayerNet.Reg_GroupPlayerInvite(data =>
            {
                GM.NM.PlayerNet.UnReg_GroupPlayerInvite(null);
                GM.PM.Toast("Invite_Success");
            }, false);
            GM.NM.PlayerNet.InviteDranetecId(GM.NM.OnlineNet.Rival.dranetecId);
        }

        private void FriendRequestBtn()
        {
            // Starts with the first button shown and the second hidden; the friends reply swaps
            // them when the rival is already a friend.
            _RequestBtn[0].SetActive(true);
            _RequestBtn[1].SetActive(false);
         
           
            GM.NM.PlayerNet.Reg_GetFriends(data => {
                GM.NM.PlayerNet.UnReg_GetFriends(null);
                // The reply's friends array is mapped to PlayerEntity objects and searched for the
                // rival's dranetecId, stopping at the first match.
                PlayerEntity[] r = JsonMapper.ToObject<PlayerEntity[]>(data["friends"].ToJson());
                foreach (var item in r)
                {
                    Log.i("item.dranetecId" + item.dranetecId);
                    if (GM.NM.OnlineNet.Rival.dranetecId.Equals(item.dranetecId))
                    {
                        _RequestBtn[0].SetActive(false);
                        _RequestBtn[1].SetActive(true);
                        break;
                    }
                }
            }, true);
            
            // Sent after the handler is registered, so the reply cannot arrive before it is in
            // place.
            GM.NM.PlayerNet.GetFriends();
        }

        /// <summary>
        /// View initialization.
        /// </summary>
        public override void Init()
        {
            // Init only hides the board; filling and showing it is left to Refresh and its
            // callers.
            NGUITools.SetActive(gameObject, false);
        }


        /// <summary>
        /// Index 0 is shown while the rival is not a friend and index 1 once the friends list
        /// contains the rival.
        /// </summary>
        public GameObject[] _RequestBtn;

        /// <summary>
        /// Refresh the board's datas, and update its view. You should write it by yourselves.
        /// </summary>
        public override void Refresh()
        {
            // Places the board at its parent's origin before filling it.
            transform.localPosition = Vector3.zero;

            GM.LEDController.RainbowColorChange();
            // Without a choice, OnTopClick fires after _ExitTime seconds, 120 by default, and
            // returns to the top page; any menu choice cancels it in SetParame.
            Invoke("OnTopClick", _ExitTime);

            // Player 1 always fills the left card and player 2 the right, whichever of them is
            // local.
            _LeftPlayer.Init(GM.GJ.GetPlayer(1), 1);
            _RightPlayer.Init(GM.GJ.GetPlayer(2), 2);

            // Player 1 is marked as winner only when its id equals OnlineNet.Winner; any other
            // value marks player 2 as the winner.
            if (GM.GJ.GetPlayer(1).PlayerEntiy.dranetecId.Equals(GM.NM.OnlineNet.Winner))
            {
                _ResultSprite[0].spriteName = "Win";
                _ResultSprite[1].spriteName = "Lose";
            }

            else
            {
                _ResultSprite[1].spriteName = "Win";
                _ResultSprite[0].spriteName = "Lose";
            }
            SetGlassImage();

            // The points label reads the activity score for code 101 in 01 games, 103 in practice
            // and 102 otherwise, shown as a plus sign, the number and pt, such as +30pt.
            if (GM.NM.OnlineNet.IsOnlineActivity)
            {
                if (GM.GJ.IsOnline01)
                {
                    Log.i(GM.NM.OnlineNet.GetActivityScoreByGameCode(101));
                    _OnlinePoint.GetComponentInChildren<UILabel>().text = "+" + GM.NM.OnlineNet.GetActivityScoreByGameCode(101).ToString() + "pt";
                }
               else if(GM.GJ.IsOnlinePractice)
                {
                    Log.i(GM.NM.OnlineNet.GetActivityScoreByGameCode(103));
                    _OnlinePoint.GetComponentInChildren<UILabel>().text = "+" + GM.NM.OnlineNet.GetActivityScoreByGameCode(103).ToString() + "pt";
                }
                else
                {
                    Log.i(GM.NM.OnlineNet.GetActivityScoreByGameCode(102));
                    _OnlinePoint.GetComponentInChildren<UILabel>().text = "+" + GM.NM.OnlineNet.GetActivityScoreByGameCode(102).ToString() + "pt";
                }
                _OnlineActivityWidget.SetActive(true);
            }
        }
    }
}
