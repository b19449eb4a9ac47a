/*
 * Upload error dialog. Show activates it, logs the cause and localizes it into the CauseLabel
 * child through the Cause setter. Retry calls GameNet.UploadResult again, and Cancel calls
 * CancelUpload and then hides the dialog.
 */
using UnityEngine;
using TeldaDor;

public class ErrorDialog : MonoBehaviour {
  public string Cause{
    set{
      transform.Find("CauseLabel").GetComponent<UILocalize>().Localize(value);
    }
  }
  public GameObject causelabel;
  public void Show(string errorcause){
    gameObject.SetActive(true);
    Log.i(errorcause);
    Cause = errorcause;
  }
  public void OnRetryButtonClicked(){
    Log.i("Server Send Retry");
    GM.NM.GameNet.UploadResult();
  }

  public void OnCanselButtonClicked(){
    GM.NM.GameNet.CancelUpload();
    gameObject.SetActive(false);
  }


}
