/*
 * Guides a firmware update of the connected device through tutorial pages and a DFU process. Start
 * wires the buttons by platform and calls Reset, which closes every tutorial page and, through
 * Ready, opens the platform's first page. The pages lead to StartFirmwareUpdate, which hands
 * OnDfuInfo_Callback to GBDfuCore and calls its Ready. The callback then advances the process,
 * calling Search on FILE_READY and StartUpload on DEVICE_FOUND, and it drives the progress bar.
 * Failures show the retry grid, retries skip the tutorial pages, and OnDisable clears UpdateMod
 * and stops the DFU listener.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Main.UI;
using static Conster;

public class Panel_DFUUpdate : AirPanel
{
    public UILabel _LabInfo;
    public UISprite _Progress;
    public UISprite _Progressbg;
    public UIButton _BtnRetry;
    public UIButton _BtnClose;
    public UIButton _BtniOSnextpage;
    public UIButton _BtnRainbowCheckPage_Yes;

    public UILabel _LabComptext;

    public GameObject _Retrygrid;
    public AirPanel[] TutrialPage;
    /// <summary>
    /// TutrialPage and _ShowUI each need at least six entries and _PreviewMovie at least two,
    /// because those indexes are used below.
    /// </summary>
    public MediaPlayerCtrl[] _PreviewMovie;
    public GameObject[] _ShowUI;

    IEnumerator labeldelaytimer;
    private int mRetryCount;

    void Start()
    {
        EventDelegate.Add(_BtnRetry.onClick, OnRetryClick);
        // AppQuit does not quit the app; it opens TutrialPage[4].
        EventDelegate.Add(_BtnClose.onClick, AppQuit);
        EventDelegate.Add(_BtniOSnextpage.onClick, AppQuit);
        mRetryCount = 0;

        if (MoMoUtils.AndroidPlatform)
        {
            _PreviewMovie[0].GetComponent<UITexture>().flip = UIBasicSprite.Flip.Nothing;
            _PreviewMovie[1].GetComponent<UITexture>().flip = UIBasicSprite.Flip.Nothing;
            // On Android the yes button leads to the reboot popup; on iOS it leads to iOSSuccess.
            EventDelegate.Add(_BtnRainbowCheckPage_Yes.onClick, RebootAppPupup);
        }
        else
        {
            EventDelegate.Add(_BtnRainbowCheckPage_Yes.onClick, iOSSuccess);
        }
        Reset();
    }

    private void Reset()
    {
        // Only Reset and Start clear the retry count; Ready(true) does not, so failures add up
        // across retries.
        mRetryCount = 0;
        GM.PM.DeleteConnectingUI();
        foreach (var item in TutrialPage)
        {
            item.Close();
        }
        Ready();
    }

    void OnDisable()
    {
        GBBleCore.Me.UpdateMod = false;
        MonoSingleton<GBDfuCore>.instance.StopDFUListener();
    }

    private void Ready(bool retry = false)
    {
        _Retrygrid.SetActive(false);
        _BtnClose.gameObject.SetActive(false);
        _LabComptext.gameObject.SetActive(false);
        _BtniOSnextpage.gameObject.SetActive(false);
        _Progress.fillAmount = 0;
        _Progressbg.alpha = 0;
        // UpdateMod stays true from here until OnDisable sets it to false.
        GBBleCore.Me.UpdateMod = true;

        if (!retry)
        {
            if (MoMoUtils.AndroidPlatform)
            {
                TutrialPage[0].Open();
            }
            else
            {
                TutrialPage[1].Open();
            }
        }
        else
        {
            // A retry goes straight to the DFU start without showing the tutorial pages.
            OnStartCLick();
        }
    }

    private void OnRetryClick()
    {
        Ready(true);
    }

    /// <summary>
    /// 「了解してフォワード」クリック
    /// </summary>
    public void NextPage()
    {
        foreach (var item in TutrialPage)
        {
            item.Close();
        }
        OpenNextPage();
    }
    /// <summary>
    /// 「了解してフォワード」タップ後
    /// </summary>
    private void OpenNextPage()
    {
        if (MoMoUtils.AndroidPlatform)
        {
            LastPage();
        }
        else
        {
            // On iOS the next step reopens TutrialPage[0] with _ShowUI[4] shown, while Android
            // goes to LastPage.
            _ShowUI[4].SetActive(true);
            TutrialPage[0].Open();
        }
    }

    /// <summary>
    /// 「我慢してください～」
    /// </summary>
    public void LastPage()
    {
        foreach (var item in TutrialPage)
        {
            item.Close();
        }
        TutrialPage[2].Open();

        foreach (var item in _ShowUI)
        {
            item.SetActive(false);
        }
        DestroyCorutine();
        // The enumerator is stored so that DestroyCorutine can stop it, because StopCoroutine
        // needs the same instance that was started.
        labeldelaytimer = LabeltextChange();
        StartCoroutine(labeldelaytimer);
    }

    public void iOSSuccess()
    {
        foreach (var item in TutrialPage)
        {
            item.Close();
        }
        _ShowUI[5].SetActive(false);
        // The end button in _ShowUI[5] is hidden now and shown again by ShowAppEndBtn after 5
        // seconds.
        Invoke("ShowAppEndBtn", 5f);
        TutrialPage[3].Open();
    }

    private IEnumerator LabeltextChange()
    {
        _ShowUI[0].SetActive(true);
        // _ShowUI[1] appears 6 seconds after [0], and [2] and [3] appear 2 seconds later, 8
        // seconds after the start.
        yield return new WaitForSeconds(6f);
        _ShowUI[1].SetActive(true);
        yield return new WaitForSeconds(2f);
        _ShowUI[2].SetActive(true);
        _ShowUI[3].SetActive(true);
    }

    /// <summary>
    /// インターネットが切れて起動完了になった場合のために
    /// 一応処理しときます
    /// </summary>
    private void DestroyCorutine()
    {
        if (labeldelaytimer != null)
        {
            StopCoroutine(labeldelaytimer);
            labeldelaytimer = null;
        }
    }

    // アップデート開始
    public void StartFirmwareUpdate()
    {
        DestroyCorutine();
        OnStartCLick();
    }

    private void OnStartCLick()
    {
        foreach (var item in TutrialPage)
        {
            item.Close();
        }
        // Assignment replaces any earlier callback, so repeated starts do not stack handlers.
        MonoSingleton<GBDfuCore>.instance.OnDfuInfo_Callback = OnDfuInfo_Callback;
        MonoSingleton<GBDfuCore>.instance.Ready();
    }

    private void OnDfuInfo_Callback(GBDfuCore.DFUTag tag, string message)
    {
        switch (tag)
        {
            case GBDfuCore.DFUTag.NO_DEVICE:
                _LabInfo.text = GM.DBM.CheckLanguageData("MNoDevice");
                ShowRetry();
                break;
            case GBDfuCore.DFUTag.DEVICE_FOUND:
                _LabInfo.text = GM.DBM.CheckLanguageData("fmwfouned");
                MonoSingleton<GBDfuCore>.instance.StartUpload();
                break;
            case GBDfuCore.DFUTag.FILE_READY:
                _LabInfo.text = GM.DBM.CheckLanguageData("fmwready");
                MonoSingleton<GBDfuCore>.instance.Search();
                break;
            case GBDfuCore.DFUTag.CONNECTING:
                _LabInfo.text = GM.DBM.CheckLanguageData("MBluetoothTutorialConnectBoard");
                break;
            case GBDfuCore.DFUTag.CONNECTED:
                _LabInfo.text = GM.DBM.CheckLanguageData("ConnectedDialogDescription");
                break;
            case GBDfuCore.DFUTag.DISCONNECTING:
                break;
            case GBDfuCore.DFUTag.DISCONNECTED:
                break;
            case GBDfuCore.DFUTag.ABORTED:
                _LabInfo.text = GM.DBM.CheckLanguageData("fmwupdatefailed");
                ShowRetry();
                _Progress.fillAmount = 0;
                _Progressbg.alpha = 0;
                break;
            case GBDfuCore.DFUTag.COMPLETED:
                _LabInfo.text = GM.DBM.CheckLanguageData("fmwCompTtl");
                // After completion, Panel_Setting's firmware version label is set to the
                // not-connected text.
                GM.PM.GetPage<Panel_Setting>()._Fmwvirsion.text = GM.DBM.CheckLanguageData("NotConnect");
                if (MoMoUtils.AndroidPlatform)
                {
                    _BtnClose.gameObject.SetActive(true);
                    _LabComptext.gameObject.SetActive(true);
                }
                else
                {
                    _BtniOSnextpage.gameObject.SetActive(true);
                }
                break;
            case GBDfuCore.DFUTag.STARTED:
                _LabInfo.text = GM.DBM.CheckLanguageData("fmwUpdateStart");
                break;
            case GBDfuCore.DFUTag.STARTING:
                _LabInfo.text = GM.DBM.CheckLanguageData("fmwUpdateStart");
                break;
            case GBDfuCore.DFUTag.ERROR:
                _LabInfo.text = GM.DBM.CheckLanguageData("fmwerror");
                _Progress.fillAmount = 0;
                _Progressbg.alpha = 0;
                ShowRetry();
                Log.e("error message:" + message);
                break;
            case GBDfuCore.DFUTag.PROGRESS:
                _LabInfo.text = "" + message + "%";
                // The message is a whole percent: "42" gives a fill of 0.42.
                _Progress.fillAmount = (int.Parse(message) * 0.01f);
                _Progressbg.alpha = 1;
                break;
            default:
                break;
        }
    }

    private void ShowNextGrid()
    {
    }

    private void ShowAppEndBtn()
    {
        _ShowUI[5].SetActive(true);
    }

    private void ShowRetry()
    {
        mRetryCount++;
        _Retrygrid.SetActive(true);

        // The dialog appears on the third failure and on every failure after it, because the count
        // is not reset here.
        if (mRetryCount >= 3)
        {
            GM.PM.OKDialog("DFUUpdateFailedRetry", "OK", 28);
        }
    }

    public void AppQuit()
    {
        foreach (var item in TutrialPage)
        {
            item.Close();
        }
        TutrialPage[4].Open();
    }

    public void Updatefailedbtn()
    {
        // Reset and Close are passed as the dialog's two callbacks; Reset clears the retry count
        // and reopens the platform's first tutorial page.
        GM.PM.ShowTipDialog("GB3LEDUpdatefailed", "OK", "MCancel", Reset, Close);
    }

    /// <summary>
    /// 再起動ポップアップを表示する
    /// </summary>
    public void RebootAppPupup()
    {
        foreach (var item in TutrialPage)
        {
            item.Close();
        }
        TutrialPage[5].Open();
    }
}
