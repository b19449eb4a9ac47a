/*
 * Permission-error panel whose Close picks the next step from the ok flag. Only OKBtn sets that
 * flag.
 */
using UnityEngine;
using TeldaDor;

public class Panel_PermissionError : AirPanel
{
    public UILabel _TitleLabel;
    public GameObject _Laterbtn;
    bool ok;
    void Start()
    {

    }

    public override void OpenWith(object info)
    {
        base.OpenWith(info);
        Log.i("show Panel_PermissionError");
        var key = info.ToString();
        // Resets on every open, so an OK from an earlier opening does not carry over.
        ok = false;
        _TitleLabel.text = TeldaDor.GM.DBM.CheckLanguageData(key);
        // The Later button is hidden only for the "Check3BluetoothPermission" key.
        _Laterbtn.SetActive(!key.Equals("Check3BluetoothPermission"));
    }

    public void OKBtn()
    {

        ok = true;
        Close();
    }

    public override void Close ()
    {
        // The permission check and a new search run only when the Later button is visible and OK
        // was pressed. Any other close, including OK while Later is hidden, runs
        // NotConnectingWork.
        if (_Laterbtn.activeSelf && ok)
        {
            GBBleCore.Me.CheckPermission();
            GBBleCore.Me.StartSearch(PlayerPrefs.GetInt("BleSearchMode", 1));
        }else
        {
            GBBleCore.Me.NotConnectingWork();
        }
       
        base.Close();
    }
}
