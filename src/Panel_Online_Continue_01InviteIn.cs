/*
 * Fills a rematch invitation panel for an online 01 game. OpenWith parses the received option
 * message into game configuration, saves the raw message, and sets the title sprite from the
 * chosen score. ShowOptionSetting then reads those values back into five flags. If no flag is set,
 * it highlights the option button; otherwise it highlights the button of each set option. Every
 * button label is recoloured to match, and a handicap icon appears when either player has auto
 * handicap.
 */
using UnityEngine;

public class Panel_Online_Continue_01InviteIn : Panel_Online_Continue_InviteIn
{
    /// <summary>
    /// The sprite name is set to the 01 score, for example "701".
    /// </summary>
    public UISprite _GameTitle;
    public TeldaDor.NGUI.StateButton _Btn_Option;//選項開關
    public TeldaDor.NGUI.StateButton _Btn_Separate;
    public TeldaDor.NGUI.StateButton _Btn_DoubleIn;
    public TeldaDor.NGUI.StateButton _Btn_DoubleOut;
    public TeldaDor.NGUI.StateButton _Btn_MasterIn;
    public TeldaDor.NGUI.StateButton _Btn_MasterOut;

    /// <summary>
    /// Filled from configuration by SetOptionflag, then read by the count, button and label
    /// methods.
    /// </summary>
    bool mSet_SBULL;
    bool mSet_DIn;
    bool mSet_DOut;
    bool mSet_MIn;
    bool mSet_MOut;
    public UILabel _OptionLabel;
    public UISprite _HandicapIcon;
    public UISprite _Fance;

    public override void OpenWith(object info)
    {
        /*--------------------------------
         * 資料處理實際寫在這裡
         * info 搭帶所需訊息
         -------------------------------*/
        base.OpenWith(info);

        // Fixes the current game id and the online game code to the 01 game before the options are
        // applied.
        TeldaDor.GM.DBM.CurrentGameId = 101;
        TeldaDor.GM.GJ.OnlineGameIndex = TeldaDor.GameJudge.OnlineGameCode.ONLINE_GAMECODE_01;

        // Expects at least six integers separated by ';': the score, then the separate bull,
        // master in, master out, double in and double out flags. Fewer fields or a non-integer
        // part throws. For example, "501;1;0;0;0;1" gives 501 with separate bull and double out
        // on.
        string[] _options = mOptionMsg.Split(';');

        const int _SeparateBullIndex = 1;
        const int _MasterInIndex = 2;
        const int _MasterOutIndex = 3;
        const int _DoubleInIndex = 4;
        const int _DoubleOutIndex = 5;

        int _mNumber = int.Parse(_options[0]);
        // Only the value 1 counts as on, and any other integer counts as off.
        bool _mSBull = int.Parse(_options[_SeparateBullIndex]) == 1 ? true : false;
        bool _mMIn = int.Parse(_options[_MasterInIndex]) == 1 ? true : false;
        bool _mMOut = int.Parse(_options[_MasterOutIndex]) == 1 ? true : false;
        bool _mDIn = int.Parse(_options[_DoubleInIndex]) == 1 ? true : false;
        bool _mDOut = int.Parse(_options[_DoubleOutIndex]) == 1 ? true : false;

        // The raw message is stored under online_master_set.
        PlayerPrefs.SetString("online_master_set", mOptionMsg);
        TeldaDor.GM.GJ.AddConfigur("ZeroOneScore", _mNumber, false);
        TeldaDor.GM.GJ.AddConfigur("separate_bull", _mSBull, false);
        TeldaDor.GM.GJ.AddConfigur("double_in", _mDIn, false);
        TeldaDor.GM.GJ.AddConfigur("double_out", _mDOut, false);
        TeldaDor.GM.GJ.AddConfigur("master_in", _mMIn, false);
        TeldaDor.GM.GJ.AddConfigur("master_out", _mMOut, false);

        ShowOptionSetting();
        // Set after ShowOptionSetting, so _Fance is active when OpenWith returns, whatever the
        // handicap branch chose.
        _Fance.gameObject.SetActive(true);
        //顯示游戲
        int _ZOneGame = TeldaDor.GM.GJ.GetConfigur<int>("ZeroOneScore", 701);
        _Lab_Tip.GetComponent<UILocalize>().Localize("MOnlineRematch_01");
        // Reads back the score just stored, with 701 passed as the default.
        _GameTitle.spriteName = _ZOneGame.ToString();
    }

    private void ShowOptionSetting()
    {
        // The flags must be loaded before they are counted.
        SetOptionflag();
        // When no option is on, the option button itself is shown active; otherwise the button of
        // each set option is.
        if (CountOptionSetting() == 0)
        {
            NotSettingOption();
        }
        else
        {
            ShowOptionIcon();
        }
    }

    private void SetOptionflag()
    {
        // Reads back the values that OpenWith just stored under the same keys.
        mSet_SBULL = TeldaDor.GM.GJ.GetConfigur<bool>("separate_bull", null);
        mSet_DIn = TeldaDor.GM.GJ.GetConfigur<bool>("double_in", null);
        mSet_DOut = TeldaDor.GM.GJ.GetConfigur<bool>("double_out", null);
        mSet_MIn = TeldaDor.GM.GJ.GetConfigur<bool>("master_in", null);
        mSet_MOut = TeldaDor.GM.GJ.GetConfigur<bool>("master_out", null);
    }

    private int CountOptionSetting()
    {
        int _count = 0;
        if (mSet_SBULL) _count++;
        if (mSet_DIn) _count++;
        if (mSet_DOut) _count++;
        if (mSet_MIn) _count++;
        if (mSet_MOut) _count++;
        return _count;
    }

    private void NotSettingOption()
    {
        _OptionLabel.gameObject.SetActive(false);
        _Btn_Option.SetState(TeldaDor.NGUI.StateButton.State.Acive);
        _Btn_Separate.SetState(TeldaDor.NGUI.StateButton.State.Normal);
        _Btn_DoubleIn.SetState(TeldaDor.NGUI.StateButton.State.Normal);
        _Btn_DoubleOut.SetState(TeldaDor.NGUI.StateButton.State.Normal);
        _Btn_MasterIn.SetState(TeldaDor.NGUI.StateButton.State.Normal);
        _Btn_MasterOut.SetState(TeldaDor.NGUI.StateButton.State.Normal);
        SetOptionSettingLabel(false);
    }
    private void ShowOptionIcon()
    {
        _OptionLabel.gameObject.SetActive(true);
        _Btn_Option.SetState(TeldaDor.NGUI.StateButton.State.Normal);
        _Btn_Separate.SetState((mSet_SBULL) ? TeldaDor.NGUI.StateButton.State.Acive : TeldaDor.NGUI.StateButton.State.Normal);
        _Btn_DoubleIn.SetState((mSet_DIn) ? TeldaDor.NGUI.StateButton.State.Acive : TeldaDor.NGUI.StateButton.State.Normal);
        _Btn_DoubleOut.SetState((mSet_DOut) ? TeldaDor.NGUI.StateButton.State.Acive : TeldaDor.NGUI.StateButton.State.Normal);
        _Btn_MasterIn.SetState((mSet_MIn) ? TeldaDor.NGUI.StateButton.State.Acive : TeldaDor.NGUI.StateButton.State.Normal);
        _Btn_MasterOut.SetState((mSet_MOut) ? TeldaDor.NGUI.StateButton.State.Acive : TeldaDor.NGUI.StateButton.State.Normal);
        SetOptionSettingLabel(true);
    }

    private void SetOptionSettingLabel(bool option)
    {
        _Lab_Tip.color = new Color(1f, 0.79607844f, 0.1764706f);
        // The option button label is coloured as on when no option is set, which is the reverse of
        // the option argument.
        ChangeOptionLabel(!option, (_Btn_Option.GetComponentInChildren<UILabel>()));
        ChangeOptionLabel(mSet_SBULL, _Btn_Separate.GetComponentInChildren<UILabel>());
        ChangeOptionLabel(mSet_DIn, _Btn_DoubleIn.GetComponentInChildren<UILabel>());
        ChangeOptionLabel(mSet_DOut, _Btn_DoubleOut.GetComponentInChildren<UILabel>());
        ChangeOptionLabel(mSet_MIn, _Btn_MasterIn.GetComponentInChildren<UILabel>());
        ChangeOptionLabel(mSet_MOut, _Btn_MasterOut.GetComponentInChildren<UILabel>());

        // The handicap icon is optional. When it is absent, _Fance is not changed here.
        if (_HandicapIcon != null)
        {
            // Shown if either the rival or the current player has auto handicap in the game.
            if (TeldaDor.GM.NM.OnlineNet.Rival.IsAutoHandicapInGame || TeldaDor.GM.DBM.CurrentPlayer.IsAutoHandicapInGame)
            {
                _HandicapIcon.gameObject.SetActive(true);
                _Fance.gameObject.SetActive(true);
            }
            else
            {
                _HandicapIcon.gameObject.SetActive(false);
                _Fance.gameObject.SetActive(false);
            }
        }
    }

    private void ChangeOptionLabel(bool flag, UILabel label)
    {
        // Labels that are on get the pinkish colour, and labels that are off get a dark grey.
        if (flag)
        {
            label.color = new Color(0.9098039f, 0.5294118f, 0.6392157f);

        }
        else
        {
            label.color = new Color(0.2784314f, 0.2784314f, 0.2784314f);
        }
    }
}
