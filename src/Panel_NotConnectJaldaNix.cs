/*
 * Panel shown when a connection fails. OpenWith sets a localized title and subtitle, and its three
 * buttons either search again, go to the Bluetooth setup scene, or stop trying.
 */
using UnityEngine;
using TeldaDor;

public class Panel_NotConnectJaldaNix : AirPanel
{

    public UILabel _TitleLabel;
    public UILabel _SubTitleLabel;
    public Color _NotConnectColor;
    public Color _NotFoundColor;

    void Start()
    {

    }

    /// <summary>
    /// info is used as a language key and must not be null; "NotConnectJaldaNix" gets the
    /// connect-retry subtitle and any other key the not-found one.
    /// </summary>
    public override void OpenWith(object info)
    {
        base.OpenWith(info);
        var key = info.ToString();
        _TitleLabel.text = TeldaDor.GM.DBM.CheckLanguageData(key);
        if(key.Equals("NotConnectJaldaNix")){
            _SubTitleLabel.text = TeldaDor.GM.DBM.CheckLanguageData("ConnectRetry");
            _SubTitleLabel.color = _NotConnectColor;
        }else{
            _SubTitleLabel.text = TeldaDor.GM.DBM.CheckLanguageData("NotFoundRetry");
            _SubTitleLabel.color = _NotFoundColor;
        }
    }

    /// <summary>
    /// Searches again with the saved search mode (1 when none is stored), adds one to
    /// TeldaDor.GM.PM._RetryCount, then closes the panel.
    /// </summary>
    public void RetryConnect()
    {
         GBBleCore.Me.StartSearch(PlayerPrefs.GetInt("BleSearchMode", 1));
        TeldaDor.GM.PM._RetryCount += 1;
        Close();
    }

    public void BluetoothNavigation()
    {
        // Music is stopped before the setup scene is loaded.
        TeldaDor.GM.Sound.StopBGM();
		TeldaDor.GM.PM.LoadScene(Conster.SceneName.BleSetup, true);
    }

    public void Later()
    {
        // The message is looked up first, but it is shown only while still not connected, together
        // with NotConnectingWork. The panel closes in both cases.
        var message = TeldaDor.GM.DBM.CheckLanguageData("StopSerchJaldaNix");
        if (!GBBleCore.Me.IsConnected)
        {
            GBBleCore.Me.NotConnectingWork();
            TeldaDor.GM.PM.OKDialog(message, "OK", 28);
        }
        Close();
    }
}
