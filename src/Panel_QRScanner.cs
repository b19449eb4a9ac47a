/*
 * Scans QR codes to open web links or to confirm a login for another session. Start hooks the scan
 * event and registers a lasting status handler. A non-URL scan is sent to the server, and a reply
 * of 1 stops scanning and confirms the login. Confirmation then polls the status every two seconds
 * until the server reports 3, which shows a toast and closes the panel into the UI scene.
 */
using UnityEngine;
using static Conster;
using static TeldaDor.GM;
using TeldaDor;
using LitJson;
using System;
using System.Collections;


public class Panel_QRScanner : AirPanel
{
    private QRCodeDecodeController e_qrController;
    private string mQRCode;

    public AirPanel _Panel_Confirm;

    private void Start()
    {
        e_qrController = GetComponent<QRCodeDecodeController>();
        e_qrController.onQRScanFinished += qrScanFinished;

        GM.NM.UserNet.Reg_GetQRStatus((JsonData data) =>
        {
            GM.PM.Loading(false);
            int ok = (int)data["status"];

            // Only status 3 is acted on; any other status leaves the polling running.
            if (ok == 3)
            {
                GM.PM.Toast("Logined success!");
                Close();
            }
        }, false);
    }

    private void qrScanFinished(string dataText)
    {
        Log.i("finish!");

        if (Utility.CheckIsUrlFormat(dataText))
        {
            if (!dataText.Contains("http://") && !dataText.Contains("https://"))
            {
                dataText = "http://" + dataText;
            }
            Application.OpenURL(dataText);
        }
        else
        {
            // The scanned code is kept because ConfirmLogin and the status polling both send it
            // later.
            mQRCode = dataText;
            GM.NM.UserNet.Reg_ScanQR((JsonData data) =>
            {
                GM.NM.UserNet.UnReg_ScanQR();
                int ok = (int)data["ret"];
                // Reply 0 and 2 only show a toast, and any other value is ignored.
                switch (ok)
                {
                    case 0:
                        GM.PM.Toast("not found player data");
                        break;
                    case 1:
                        Stop();
                        ConfirmLogin();
                        break;
                    case 2:
                        GM.PM.Toast("qr code scan by other!");
                        break;

                }
            }, false);
            GM.NM.UserNet.ScanQR(dataText);
        }

    }

    public void ConfirmLogin()
    {
        GM.NM.UserNet.Reg_ConfirmQRLogin((JsonData data) =>
        {
            GM.NM.UserNet.UnReg_ConfirmQRLogin();
            GM.PM.Loading(true);
            StartCoroutine(WaittingForMessage());
        }, false);
        GM.NM.UserNet.ConfirmQRLogin(mQRCode);
    }

    /// <summary>
    /// Each poll's reply goes to the status handler registered in Start. Stop ends the loop through
    /// StopAllCoroutines.
    /// </summary>
    private IEnumerator WaittingForMessage()
    {
        while (enabled)
        {
            yield return new WaitForSeconds(2.0f);
            GM.NM.UserNet.GetQRStatus(mQRCode);
        }
    }

    private void OnDisable()
    {
        e_qrController.StopWork();
    }

    public void Stop()
    {
        e_qrController.onQRScanFinished -= qrScanFinished;
        StopAllCoroutines();
        e_qrController.StopWork();
    }

    /// <summary>
    /// Close stops scanning and polling and then loads the UI scene, without calling base.Close.
    /// </summary>
    public override void Close()
    {
        Stop();
        GM.PM.LoadScene(SceneName.UI);
    }
}
