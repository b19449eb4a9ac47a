/*
 * Error dialog for result uploads: PopUp localizes the given summary into the label and opens the
 * dialog. Retry calls GM.NM.GameNet.UploadResult and Cancel calls CancelUpload, and both then
 * close the dialog.
 */
using UnityEngine;
using DRAVOVIA.NET;
using TeldaDor;
namespace DRAVOVIA.Game.UI
{
    public class DialogError_Result : AirPanel
    {
        public UILocalize _Lab_Summry;

        public void PopUp(string summry)
        {
            _Lab_Summry.Localize(summry);
            Open();
        }

        public void OnRetryClicked()
        {
            GM.NM.GameNet.UploadResult();
            Close();
        }

        public void OnCancelClicked()
        {
            GM.NM.GameNet.CancelUpload();
            Close();
        }
    }
}
