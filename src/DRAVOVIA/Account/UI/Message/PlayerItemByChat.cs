/*
 * One row of the chat partner list on the message panel. Init either hides the row for an empty
 * slot or fills portrait, flag, id, nickname, rank frame and unread badge, and clears the talking
 * state. A click opens the chat board for this player and then marks the row as talking. Marking
 * it clears its unread count and subtracts that count from the global Heart_MessageCount. The
 * delete button opens the delete panel with the player in a Hashtable under "player".
 */
using UnityEngine;
using System.Collections;
using TeldaDor;
using TeldaDor.NGUI;
using DRAVOVIA.Account.UI;
namespace DRAVOVIA.Account.UI.Message
{
    public class PlayerItemByChat : MonoBehaviour {
        public URLTexture _Portrait;
        public UILabel _Name;
        public UILabel _DranetecId;
        public UISprite _State;
        public UISprite _BgCircle;

        PlayerEntity mPlayer;
        public FlagObject _Flag;

        public GameObject _TipUnread;
        public UILabel _LabUnread;

        public UISprite _RankFrame;

        public GameObject _TipTalking;
        public GameObject _BtnDelete;

        //前缀名
        string mFlameName = "PlayerRank";
        public void Init(PlayerEntity player)
        {
            // A dranetecId of "-1" marks an empty slot. The panel fills unused rows with a new
            // PlayerEntity, so the row is hidden and keeps the plain circle instead of a rank
            // frame.
            if (player.dranetecId.Equals("-1"))
            {
                this.gameObject.SetActive(false);
                _BgCircle.gameObject.SetActive(true);
                _RankFrame.gameObject.SetActive(false);
                return;
            }
            mPlayer = player;
            _Flag.Load(mPlayer.countryCode);
            _DranetecId.text = mPlayer.dranetecId;
            this.gameObject.SetActive(true);
            _Portrait.LoadPic(player.imagePass);
            _Name.text = player.nickname;

            _RankFrame.gameObject.SetActive(true);
            _BgCircle.gameObject.SetActive(false);

            _RankFrame.spriteName = flameColorChange(player.rank);

            // The badge shows the raw count; for example, 3 unread shows "3", and 0 or less hides
            // it.
            if (player.unreadCount > 0)
            {
                _TipUnread.SetActive(true);
                _LabUnread.text = player.unreadCount.ToString();
            }
            else
            {
                _TipUnread.SetActive(false);
            }

            // A refreshed row always starts out of the talking state, even if it is the partner
            // whose board is open.
            StopTalking();
        }

        void OnClick()
        {
            // ShowChatBoard calls StopTalking on every row, so StartTalking must come after it or
            // this row's marker would be cleared again.
            GM.PM.GetPage<Panel_Account_Message>().ShowChatBoard(mPlayer);
            StartTalking();
        }

        /// <summary>
        /// 正在通讯
        /// </summary>
        public void StartTalking()
        {
            _TipTalking.SetActive(true);
            _BtnDelete.SetActive(true);


            _TipUnread.SetActive(false);
            // The global count is clamped at zero. For example, a Heart_MessageCount of 3 with 5
            // unread here gives -2, which is set to 0. Clearing unreadCount afterwards stops a
            // second click from subtracting again.
            int del = mPlayer.unreadCount;
            if (del > 0)
            {
                GM.DBM.Heart_MessageCount -= del;
                if (GM.DBM.Heart_MessageCount <= 0)
                {
                    GM.DBM.Heart_MessageCount = 0;
                }
                mPlayer.unreadCount = 0;
            }
        }

        /// <summary>
        /// 取消通讯
        /// </summary>
        public void StopTalking()
        {
            _TipTalking.SetActive(false);
            _BtnDelete.SetActive(false);
        }

        /// <summary>
        /// The player goes in under "player" because the delete panel's OpenWith reads it from that
        /// key.
        /// </summary>
        public void OnClickDelete()
        {
            Hashtable ht = new Hashtable();
            ht["player"] = mPlayer;
            GM.PM.GetPage<Panel_Account_Message_Delete>().OpenWith(ht);
        }

        public void DeleteTalk()
        {
            // Same as the delete button, for callers wired to this name.
            OnClickDelete();
        }

        //设置头像框
        string flameColorChange(string rank)
        {
            // Same mapping as the other player rows. For example, "A+" gives PlayerRankRed and "S"
            // falls through to PlayerRankSilver.
            if (rank == null)
            {
                return mFlameName + "Silver";
            }
            if (rank.Contains("SSS"))
            {
                return mFlameName + "Gold";
            }
            if (rank.Contains("A"))
            {
                return mFlameName + "Red";
            }
            if (rank.Contains("B"))
            {
                return mFlameName + "Green";
            }
            if (rank.Contains("C"))
            {
                return mFlameName + "Blue";
            }
            else
            {
                return mFlameName + "Silver";
            }
        }
    }
}
