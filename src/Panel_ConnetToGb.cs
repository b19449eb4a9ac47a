/*
 * Shows the searching screen during a Bluetooth connection and times out after about 21 seconds.
 * Open resets the count, raises _Open_Connect and starts Counting, and Update rewrites the labels
 * every frame. Panel_BluetoothConnectTutorial reads _Open_Connect so it can stop Counting when a
 * connection arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TeldaDor;
using static Conster;

public class Panel_ConnetToGb : AirPanel
{
    public GameObject _Panel_ConnectSuccess;
    public GameObject _Panel_ConnectFail;
    public GameObject _Panel_Contact;
    public UILabel _label_Ch;
    public UILabel _label_ConnectStats;
    public UILabel _label_title;

    private int mTimeCount;
    private int mtimer = 20;

    public bool _Open_Connect;
    string txt = string.Empty;

    void Start()
    {
        _Open_Connect = false;
    }
    protected override void Update()
    {
        base.Update();
        if (MoMoUtils.iOSPlatform)
        {
            _label_Ch.text = string.Empty;
            _label_ConnectStats.text = GM.DBM.CheckLanguageData("MBluetoothTutorialConnectBoard");
        }
        else
        {
            _label_Ch.text = GM.DBM.CheckLanguageData("MBuletoothTutorialConnectCH") + ":ch" + PlayerPrefs.GetInt("BleSearchMode", 1);
            _label_ConnectStats.text = GM.DBM.CheckLanguageData("SearchingJaldaNix");
        }
        // The title's language key comes from PlayerPrefs, so other screens can change it while
        // this panel is showing.
        txt = PlayerPrefs.GetString("CONNECTING_TIMER_TITLE", "SearchingJaldaNix");
        var tit = txt;
        _label_title.text = GM.DBM.CheckLanguageData(tit);
    }

    public override void Open()
    {
        base.Open();
        mTimeCount = 0;
        _Open_Connect = true;
        StartCoroutine(Counting());
    }

    public IEnumerator Counting()
    {
        // The wait is one initial second plus mtimer one-second steps, so with mtimer at 20 the
        // jump comes after about 21 seconds.
        yield return new WaitForSeconds(1);
        while (mTimeCount < mtimer)
        {
            yield return new WaitForSeconds(1);
            mTimeCount++;
        }

        // Search mode 3 always goes to the contact panel; otherwise Android goes to the fail panel
        // and iOS goes to contact.
        if (PlayerPrefs.GetInt("BleSearchMode", 1) == 3)
        {
            Jump(_Panel_Contact);
        }
        else if (MoMoUtils.AndroidPlatform)
        {
            Jump(_Panel_ConnectFail);
        }
        else if (MoMoUtils.iOSPlatform)
        {
            Jump(_Panel_Contact);
        }
    }
}
