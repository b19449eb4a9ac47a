/*
 * Shows up to three family-member slots on the account page and opens a detail panel for the slot
 * the user picks. Fresh first resets every slot to a numbered placeholder with a hidden rank
 * frame. It then fills slots in the order of DBM.UserEntity.Families, with the portrait, nickname
 * and a rank-coloured frame. Open always calls Fresh, so the slots match the current family list
 * each time the panel is shown.
 */
using static Conster;
using TeldaDor;
using static TeldaDor.GM;
using TeldaDor.NGUI;
using System;
using UnityEngine;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Account_Family : AirPanel
    {

        public URLTexture[] _FamilyPortraits;
        public UILabel[] _FamilyNames;
        public UISprite[] _FamilyRanks;
        public Panel_FamilyData[] _FamilyData;
        public UISprite[] _Base;
        public UISprite[] _PlayDatabtn;

        /// <summary>
        /// Prefix for the rank frame sprite names; flameColorChange appends a colour word to it,
        /// giving names such as "RankFrameGold".
        /// </summary>
        private string mFlameName = "RankFrame";

        public override void Open()
        {
            base.Open();

            Fresh();
        }

        /// <summary>
        /// The counter t is the slot index, and it advances once per family member, so the first
        /// member fills slot 0, the second slot 1, and so on.
        /// </summary>
        public void Fresh()
        {
            var t = 0;

            for (int i = 0; i < 3; i++)
            {
                _Base[i].gameObject.SetActive(true);
                // A fully transparent colour hides the rank frame on empty slots; a filled slot
                // sets it back to opaque white.
                _FamilyRanks[i].color = new Color(0, 0, 0, 0);
                _PlayDatabtn[i].gameObject.SetActive(false);
                _FamilyNames[i].text = DBM.CheckLanguageData("FAMILYPLAYER") + (i + 1).ToString();
            }

            foreach (PlayerEntity g in DBM.UserEntity.Families)
            {
                _FamilyPortraits[t].LoadPic(g.imagePass);
                _FamilyNames[t].text = g.nickname;
                _FamilyRanks[t].color = new Color(1, 1, 1, 1);
                _FamilyRanks[t].spriteName = flameColorChange(g.rank);
                _Base[t].gameObject.SetActive(false);
                _PlayDatabtn[t].gameObject.SetActive(true);
                t += 1;
            }
        }

        public void Edit()
        {
            GM.PM.GetPage<Panel_Account_Family_Edit>().Open();
        }

        /// <summary>
        /// Checks run in order and the first match wins. "SSS" gives "RankFrameGold", "BB" gives
        /// "RankFrameGreen", and a null rank or a rank with no matching letter gives
        /// "RankFrameSilver".
        /// </summary>
        private string flameColorChange(string rank)
        {
            if (rank == null)
            {
                return mFlameName + "Silver";
            }
            else if (rank.Contains("SSS"))
            {
                return mFlameName + "Gold";
            }
            else if (rank.Contains("A"))
            {
                return mFlameName + "Red";
            }
            else if (rank.Contains("B"))
            {
                return mFlameName + "Green";
            }
            else if (rank.Contains("C"))
            {
                return mFlameName + "Blue";
            }
            else if (rank.Contains("R"))
            {
                return mFlameName + "Silver";
            }
            return mFlameName + "Silver";
        }

        public void OpenFirstPlayer()
        {
            OpenPlayerData(1);
        }

        public void OpenSecondPlayer()
        {
            OpenPlayerData(2);
        }

        public void OpenThirdPlayer()
        {
            OpenPlayerData(3);
        }

        /// <summary>
        /// The index is 1-based, as the three button handlers pass 1 to 3. Every detail panel is
        /// closed first, so only one stays open, and Refresh receives the 0-based index.
        /// </summary>
        public void OpenPlayerData(int index)
        {
            foreach (Panel_FamilyData f in _FamilyData)
            {
                f.Close();
            }
            _FamilyData[index - 1].Open();
            _FamilyData[index - 1].Refresh(index - 1);
        }

        public void ClickTop()
        {
            GM.PM.GetPage<Panel_Mypage_Base>().Go2Top();
        }
    }

}
