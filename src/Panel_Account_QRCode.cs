/*
 * Shows a login QR code and polls its status. Open registers a status handler and requests a code.
 * The code handler encodes the code into a texture, and once encoding finishes a coroutine asks
 * for the status every 2 seconds while the component is enabled. Status 2 triggers a QR login with
 * the stored code and closes the panel, and OnDisable unregisters both handlers and stops polling.
 */
using System.Collections;
using DRAVOVIA.PlayerSelect.UI;
using LitJson;
using TeldaDor;
using UnityEngine;

public class Panel_Account_QRCode : TeldaDor.AirPanel
{
    public UITexture _Tex_QR;
    public UILabel _Lab_Tip;

    private string mQRCode;
    private QRCodeEncodeController e_qrController;
    public override void Open()
    {
        base.Open();
        e_qrController = GetComponent<QRCodeEncodeController>();
        e_qrController.onQREncodeFinished += qrEncodeFinished;
        GM.NM.UserNet.Reg_GetQRStatus(delegate(JsonData data) {
            // Status 1 only updates the tip text; other values are ignored.
            switch ((int)data["status"])
            {
                case 1:
                    _Lab_Tip.text = "scanning!";
                    break;
                case 2:
                    _Lab_Tip.text = "ready to login!";
                    GM.NM.GuestNet.LoginQR(mQRCode);
                    Close();
                    break;
            }
        },false);
        GenQRCode();
    }

    private void OnDisable()
    {
        GM.NM.UserNet.UnReg_GetQR(null);
        GM.NM.UserNet.UnReg_GetQRStatus(null);
        StopAllCoroutines();
    }

    public void GenQRCode()
    {
        // The reply handler is registered before GetQR is called. mQRCode set here is reused for
        // status polling and for the login.
        GM.NM.UserNet.Reg_GetQR(delegate(JsonData data) {
            mQRCode = data["qrcode"].ToString();
            e_qrController.Encode(mQRCode);
        },false);
        GM.NM.UserNet.GetQR();
    }

    void qrEncodeFinished(Texture2D tex)
    {
        if (tex != null && tex!= null)
        {
            _Tex_QR.mainTexture = tex;
            Log.i("gen finish");
            StartCoroutine(WaittingForMessage());
        }
        else
        {
            GM.PM.Toast("sorry, generate qr code failed!");
        }
    }

    IEnumerator WaittingForMessage()
    {
        // enabled is rechecked only after each 2 s wait; OnDisable also stops this loop.
        while(enabled)
        {
            yield return new WaitForSeconds(2f);
            GM.NM.UserNet.GetQRStatus(mQRCode);
        }
    }

    public void OnInputIdClick()
    {
        GM.PM.GetPage<Panel_Guest_Login>().Open();
        Close();
    }
}
