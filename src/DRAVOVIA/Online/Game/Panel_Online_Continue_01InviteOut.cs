/*
 * Lets the inviting player pick 01 rule options and a 301, 501 or 701 start score, then sends a
 * rematch invite for game code 101 through the base Invite. Each option is saved to PlayerPrefs
 * under a key ending in the game code, shown on its StateButton and passed to GM.GJ.AddConfigur.
 * Double in and master in turn each other off, and so do double out and master out. Open clears
 * the options through OnOptionClick and selects precedence start. InviteBy reads the saved flags
 * back to build the option part of the message.
 */
using UnityEngine;
using DRAVOVIA.Online.Ready;
using DRAVOVIA;
using TeldaDor;
using TeldaDor.NGUI;

namespace DRAVOVIA.Online.Game
{
    public class Panel_Online_Continue_01InviteOut : Panel_Online_Continue_InviteOut
    {
        public UISprite _HandicapIcon;
        public UISprite _Fance;

        public StateButton _Btn_Option;
        public StateButton _Btn_Separate;
        public StateButton _Btn_DoubleIn;
        public StateButton _Btn_DoubleOut;
        public StateButton _Btn_MasterIn;
        public StateButton _Btn_MasterOut;

        public UIToggle _Tgl_Random;
        public UIToggle _Tgl_Precedence;

        public override void Open()
        {
            base.Open();
            // mGameCode must be set before OnOptionClick, because the option keys are built from
            // it.
            mGameCode = 101;
            // Clears all five options for game 101, but only when _Btn_Option is active; otherwise
            // SetOption saves only its own flag and the saved rule flags stay as they were.
            OnOptionClick();

            _Fance.gameObject.SetActive(true);
            if(GM.NM.OnlineNet.Rival.IsAutoHandicap || GM.DBM.CurrentPlayer.IsAutoHandicapInGame)
            {
                _HandicapIcon.gameObject.SetActive(true);
                _Fance.gameObject.SetActive(false);
            }
            else 
            {
                _HandicapIcon.gameObject.SetActive(false);
                _Fance.gameObject.SetActive(true);
            }

            // Precedence start is the default each time the panel opens; OnClickRandombtn switches
            // to random order.
            OnClickPrecedence();
        }

        /// <summary>
        /// Returns false when either rank text contains "C", or when the joined text contains "B"
        /// and one rank is exactly "B". So ("A","A") gives true and ("A","B") gives false, while
        /// ("AB","A") gives true because neither rank equals "B".
        /// </summary>
        public bool CheckRank(string myRank, string rivalRank)
        {
            string flag = myRank + rivalRank;
            if (flag.Contains("C"))
                return false;

            if (flag.Contains("B"))
            {
                if (rivalRank == "B" || myRank == "B")
                    return false;
            }

            return true;
        }

        public void Click301()
        {
            InviteBy(301);
        }

        public void Click501()
        {
            InviteBy(501);
        }

        public void Click701()
        {
            InviteBy(701);
        }

        private void InviteBy(int score)
        {
            GM.GJ.AddConfigur("ZeroOneScore", score, false);

            int separateFlag = GetSeparate(mGameCode) ? 1 : 0;

            int masterInFlag = GetMasterIn(mGameCode) ? 1 : 0;
            int masterOutFlag = GetMasterOut(mGameCode) ? 1 : 0;

            int doubleInFlag = GetDoubleIn(mGameCode) ? 1 : 0;
            int doubleOutFlag = GetDoubleOut(mGameCode) ? 1 : 0;

            // Example: 501 with only separate on gives "501;1;0;0;0;0". Invite then appends "#"
            // and the configuration fields, and the receiving panel takes the text before "#" as
            // its option message.
            string msg = score.ToString() + ";" + separateFlag.ToString()
                                                           + ";" + masterInFlag.ToString() + ";" + masterOutFlag.ToString()
                                                           + ";" + doubleInFlag.ToString() + ";" + doubleOutFlag.ToString();
            GM.DBM.CurrentGameId = 101;
            Invite(101, msg);
        }

        public void OnOptionClick()
        {
            // Passing false turns the master switch off, which also turns every rule option off.
            SetOption(mGameCode, false);
        }

        public void OnSeparateClick()
        {
            SetSeparate(mGameCode, !GetSeparate(mGameCode));
        }

        public void OnDoubleInClick()
        {
            SetDoubleIn(mGameCode, !GetDoubleIn(mGameCode));
        }

        public void OnDoubleOutClick()
        {
            SetDoubleOut(mGameCode, !GetDoubleOut(mGameCode));
        }

        public void OnMasterInClick()
        {
            SetMasterIn(mGameCode, !GetMasterIn(mGameCode));
        }

        public void OnMasterOutClick()
        {
            SetMasterOut(mGameCode, !GetMasterOut(mGameCode));
        }

        public void SetOption(int gameId, bool v)
        {
            PlayerPrefs.SetInt("setting_option_" + gameId, v ? 1 : 0);
            // With the button hidden, only the preference is saved; the button state, the child
            // options and the configuration are left untouched.
            if (!_Btn_Option.gameObject.activeSelf)
                return;

            _Btn_Option.SetState(v ? StateButton.State.On : StateButton.State.Off);

            // Every child gets the same value, and each also applies its pairing rule. With true
            // and all buttons active, the master setters run last and clear the doubles, so
            // separate, master in and master out end on and double in and double out end off.
            SetSeparate(gameId, v);
            SetDoubleIn(gameId, v);
            SetDoubleOut(gameId, v);
            SetMasterIn(gameId, v);
            SetMasterOut(gameId, v);
        }

        public bool GetOption(int gameId)
        {
            int result = PlayerPrefs.GetInt("setting_option_" + gameId, 0);

            return result == 0 ? false : true;
        }

        public void SetSeparate(int gameId, bool v)
        {
            // Saved before the active check, so InviteBy can still read the value when the button
            // is hidden.
            PlayerPrefs.SetInt("Online_setting_separate_" + gameId, v ? 1 : 0);
            if (!_Btn_Separate.gameObject.activeSelf)
                return;

            _Btn_Separate.SetState(v ? StateButton.State.On : StateButton.State.Off);

            GM.GJ.AddConfigur("separate_bull", v, false);
        }

        public bool GetSeparate(int gameId)
        {
            int result = PlayerPrefs.GetInt("Online_setting_separate_" + gameId, 0);

            return result == 0 ? false : true;
        }

        public void SetDoubleIn(int gameId, bool v)
        {
            PlayerPrefs.SetInt("Online_setting_doublein_" + gameId, v ? 1 : 0);
            if (!_Btn_DoubleIn.gameObject.activeSelf)
                return;

            _Btn_DoubleIn.SetState(v ? StateButton.State.On : StateButton.State.Off);

            GM.GJ.AddConfigur("double_in", v, false);

            // Turning double in on clears master in. The nested SetMasterIn gets false, so it does
            // not call back here and the pair cannot loop.
            if(v)
            {
                SetMasterIn(gameId, false);
            }
        }

        public bool GetDoubleIn(int gameId)
        {
            int result = PlayerPrefs.GetInt("Online_setting_doublein_" + gameId, 0);

            return result == 0 ? false : true;
        }

        public void SetDoubleOut(int gameId, bool v)
        {
            PlayerPrefs.SetInt("Online_setting_doubleout_" + gameId, v ? 1 : 0);
            if (!_Btn_DoubleOut.gameObject.activeSelf)
                return;

            _Btn_DoubleOut.SetState(v ? StateButton.State.On : StateButton.State.Off);

            GM.GJ.AddConfigur("double_out", v, false);

            // Same pairing on the out side: turning double out on clears master out.
            if (v)
            {
                SetMasterOut(gameId, false);
            }
        }

        public bool GetDoubleOut(int gameId)
        {
            int result = PlayerPrefs.GetInt("Online_setting_doubleout_" + gameId, 0);

            return result == 0 ? false : true;
        }

        public void SetMasterIn(int gameId, bool v)
        {
            PlayerPrefs.SetInt("Online_setting_masterin_" + gameId, v ? 1 : 0);
            if (!_Btn_MasterIn.gameObject.activeSelf)
                return;

            _Btn_MasterIn.SetState(v ? StateButton.State.On : StateButton.State.Off);

            GM.GJ.AddConfigur("master_in", v, false);

            // Mirror of SetDoubleIn: turning master in on clears double in.
            if(v)
            {
                SetDoubleIn(gameId, false);
            }
        }

        public bool GetMasterIn(int gameId)
        {
            int result = PlayerPrefs.GetInt("Online_setting_masterin_" + gameId, 0);

            return result == 0 ? false : true;
        }

        public void SetMasterOut(int gameId, bool v)
        {
            PlayerPrefs.SetInt("Online_setting_masterout_" + gameId, v ? 1 : 0);
            if (!_Btn_MasterOut.gameObject.activeSelf)
                return;

            _Btn_MasterOut.SetState(v ? StateButton.State.On : StateButton.State.Off);

            GM.GJ.AddConfigur("master_out", v, false);

            if(v)
            {
                SetDoubleOut(gameId, false);
            }
        }

        public bool GetMasterOut(int gameId)
        {
            int result = PlayerPrefs.GetInt("Online_setting_masterout_" + gameId, 0);

            return result == 0 ? false : true;
        }

        public void OnClickRandombtn()
        {
            // The base Invite reads mRandomStart to choose between random order and winner-based
            // order; the two toggles are always set opposite.
            mRandomStart = true;
            _Tgl_Random.value = true;
            _Tgl_Precedence.value = false;
        }

        public void OnClickPrecedence()
        {
            mRandomStart = false;
            _Tgl_Random.value = false;
            _Tgl_Precedence.value = true;
        }

        public void OnBackBtnClick()
        {
            // Back returns to the rematch choice panel rather than leaving the result screen.
            GM.PM.GetPage<Panel_OnlineRematchTip>().Open();
            Close();
        }
    }
}
