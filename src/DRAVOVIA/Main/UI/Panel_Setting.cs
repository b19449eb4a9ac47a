using UnityEngine;
using TeldaDor;
using TeldaDor.NGUI;

namespace DRAVOVIA.Main.UI
{
    /// <summary>
    /// The app settings page: sound, award movies, real-time stats, automatic player change and
    /// its interval, separate bull, the board LEDs and mat lights, the Hue lamps, the Bluetooth
    /// search channel, and the board firmware (version, update tutorial, update).
    /// </summary>
    public class Panel_Setting : AirPanel
    {
        private static readonly int[] AUTO_CHANGE_SECONDS = { 3, 6, 9, 12 };

        public SwitchButton _Btn_Sound;
        public SwitchButton _Btn_AwardMovie;
        public SwitchButton _Btn_RealTimeStats;
        public SwitchButton _Btn_AutoChange;
        public SwitchButton _Btn_SeparateBull;
        public SwitchButton _Btn_LED;
        public SwitchButton _Btn_Mattless;
        public SwitchButton _Btn_Hue;
        public UILabel _Lab_AutoChangeInterval;
        public UILabel _Lab_HueIp;
        public UILabel _Lab_BleChannel;
        public UILabel _Fmwvirsion;

        public override void OpenWith(object info)
        {
            base.OpenWith(info);
            Refresh();
            GM.LEDController.TapSetting();
        }

        public void Refresh()
        {
            _Btn_Sound.SetStatu(GM.Sound.SoundEnable);
            _Btn_AwardMovie.SetStatu(PrefsUtil.AwardMovieEnable);
            _Btn_RealTimeStats.SetStatu(PrefsUtil.RealTimeStatsEnable);
            _Btn_AutoChange.SetStatu(PrefsUtil.AutoChangeEnable);
            _Lab_AutoChangeInterval.text = PrefsUtil.AutoChangeInterval + "s";
            _Btn_SeparateBull.SetStatu(PrefsUtil.MSEPARATEBULLEnable);
            _Btn_LED.SetStatu(PrefsUtil.LEDSettingEnable);
            _Btn_Mattless.SetStatu(PrefsUtil.MattlessSettingEnable);
            _Lab_BleChannel.text = "ch" + PlayerPrefs.GetInt("BleSearchMode", 1);
            _Fmwvirsion.text = GBBleCore.Me.IsConnected && GBBleCore.Me.FirmwareVersion.Length > 0
                    ? GBBleCore.Me.FirmwareVersion
                    : GM.DBM.CheckLanguageData("NotConnect");
            RefreshHueSetting();
        }

        public void RefreshHueSetting()
        {
            _Btn_Hue.SetStatu(PrefsUtil.HueAutoConnect);
            _Lab_HueIp.text = PrefsUtil.HueIp;
        }

        public void OnSoundClick()
        {
            GM.Sound.SoundEnable = !GM.Sound.SoundEnable;
            if (!GM.Sound.SoundEnable)
            {
                GM.Sound.StopBGM();
            }
            _Btn_Sound.SetStatu(GM.Sound.SoundEnable);
        }

        public void OnAwardMovieClick()
        {
            PrefsUtil.AwardMovieEnable = !PrefsUtil.AwardMovieEnable;
            _Btn_AwardMovie.SetStatu(PrefsUtil.AwardMovieEnable);
        }

        public void OnRealTimeStatsClick()
        {
            PrefsUtil.RealTimeStatsEnable = !PrefsUtil.RealTimeStatsEnable;
            _Btn_RealTimeStats.SetStatu(PrefsUtil.RealTimeStatsEnable);
        }

        public void OnAutoChangeClick()
        {
            PrefsUtil.AutoChangeEnable = !PrefsUtil.AutoChangeEnable;
            _Btn_AutoChange.SetStatu(PrefsUtil.AutoChangeEnable);
        }

        /// <summary>
        /// Steps the automatic change delay through 3, 6, 9 and 12 seconds.
        /// </summary>
        public void OnAutoChangeIntervalClick()
        {
            int index = System.Array.IndexOf(AUTO_CHANGE_SECONDS, PrefsUtil.AutoChangeInterval);
            PrefsUtil.AutoChangeInterval = AUTO_CHANGE_SECONDS[(index + 1) % AUTO_CHANGE_SECONDS.Length];
            _Lab_AutoChangeInterval.text = PrefsUtil.AutoChangeInterval + "s";
        }

        public void OnSeparateBullClick()
        {
            PrefsUtil.MSEPARATEBULLEnable = !PrefsUtil.MSEPARATEBULLEnable;
            _Btn_SeparateBull.SetStatu(PrefsUtil.MSEPARATEBULLEnable);
        }

        /// <summary>
        /// Board LEDs; switching them off first puts the board's lights out.
        /// </summary>
        public void OnLEDClick()
        {
            if (PrefsUtil.LEDSettingEnable)
            {
                GM.LEDController.ResetLED();
                PrefsUtil.LEDSettingEnable = false;
            }
            else
            {
                PrefsUtil.LEDSettingEnable = true;
                GM.LEDController.TapSetting();
            }
            _Btn_LED.SetStatu(PrefsUtil.LEDSettingEnable);
        }

        /// <summary>
        /// Mat lights, which only boards from firmware GB3_VERSION_1CODE on have.
        /// </summary>
        public void OnMattlessClick()
        {
            if (!PrefsUtil.MattlessSettingEnable && GBBleCore.Me.FirmwareVersionCode < Conster.Setting.GB3_VERSION_1CODE)
            {
                GM.PM.Toast("NotConnect");
                return;
            }
            PrefsUtil.MattlessSettingEnable = !PrefsUtil.MattlessSettingEnable;
            _Btn_Mattless.SetStatu(PrefsUtil.MattlessSettingEnable);
        }

        /// <summary>
        /// Hue lamps follow the game when on: switching on looks for the bridge (the panel manager
        /// reports the result), switching off puts the lamps out.
        /// </summary>
        public void OnHueClick()
        {
            if (PrefsUtil.HueAutoConnect)
            {
                GM.HUE.LightOFFHue();
                PrefsUtil.HueAutoConnect = false;
            }
            else
            {
                PrefsUtil.HueAutoConnect = true;
                GM.PM.Loading(true);
                GM.HUE.Locate();
            }
            RefreshHueSetting();
        }

        public void OnHueSettingClick()
        {
            GM.PM.OpenPage<Panel_HueSetting>();
        }

        /// <summary>
        /// Steps the search channel 1 → 2 → 3 → 1; without a board the search restarts on it.
        /// </summary>
        public void OnBleChannelClick()
        {
            int mode = PlayerPrefs.GetInt("BleSearchMode", 1) % 3 + 1;
            PlayerPrefs.SetInt("BleSearchMode", mode);
            if (!GBBleCore.Me.IsConnected)
            {
                GBBleCore.Me.StopSearch();
                GBBleCore.Me.AnRockNotConnectingWork();
                GBBleCore.Me.StartSearch(mode);
            }
            _Lab_BleChannel.text = "ch" + mode;
        }

        public void OnDFUTutorialClick()
        {
            GM.PM.OpenPage<Panel_Gb3Check>();
        }

        /// <summary>
        /// Frees the board link for the firmware update and opens the update page.
        /// </summary>
        public void OnDFUUpdateClick()
        {
            GBBleCore.Me.UpdateMod = true;
            GBBleCore.Me.Disconnect();
            GM.PM.OpenPage<Panel_DFUUpdate>();
        }
    }
}
