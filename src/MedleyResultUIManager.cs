using UnityEngine;
using DRAVOVIA.NET;
using TeldaDor;

/// <summary>
/// Result screen controller; on start it ends the game, registers the upload callback, then uploads
/// each player's result.
/// </summary>
public class MedleyResultUIManager : MonoBehaviour {
  public Texture[] _Inners;
  public UITexture _InnerBg;
  public MedleyNextDialog nextDialog;
  public ErrorDialog errorDialog;
  public UILabel _MedleyResultTitle;
  void Start () {
    
    GM.DBM.FinishGame();
    GM.Sound.PlaySE(SE.Channel.GAME_FINISH,true);
    GM.NM.GameNet.Reg_UploadMedleyResult(OnMedleyGameResultUploadCallback, true);
    // Game id 603 is the default for any set name other than the 3-leg (601) and 5-leg (602)
    // medleys, which also get the "7" title.
    int game_id = 603;
    string titleName = GM.DBM.CheckLanguageData("LEG") + " " + GM.DBM.CheckLanguageData("Medley");
    switch(MonoSingleton<MedleyManager>.instance.legSetName){
      case "3LEG MEDLEY":
        game_id = 601;
        _MedleyResultTitle.text = "3"  + titleName;
        break;
      case "5LEG MEDLEY":
        game_id = 602;
        _MedleyResultTitle.text = "5" + titleName;
        break;
      default:
        _MedleyResultTitle.text ="7" + titleName;
        break;
    }
    // Each player is sent the other player's id: player 1 receives player 2's dranetecId and player 2
    // receives player 1's.
    string[] id = new string[2];
    id[0] = GM.GJ.GetPlayer(2).PlayerEntiy.dranetecId;
    id[1] = GM.GJ.GetPlayer(1).PlayerEntiy.dranetecId;
    for (int i = 1; i <= GM.GJ.PlayerCount; i++) {
      // Players with an empty dranetecId are skipped. The id array holds two entries, so more than two
      // players would overrun it.
      if(GM.GJ.GetPlayer(i).PlayerEntiy.dranetecId == string.Empty)continue;
      GM.NM.GameNet.UploadMedleyResult(GM.GJ.GetPlayer(i).PlayerEntiy.dranetecId,game_id,id[i-1],"0",0);
    }
  }
  /// <summary>
  /// After a successful upload the pending upload is cancelled; failure is only logged.
  /// </summary>
  private void OnMedleyGameResultUploadCallback(bool success){
    if(success){
      Log.w("data callback Medley successfull");
      GM.NM.GameNet.CancelUpload();
    }else{
      Log.w("data callback medley failed");
    }
  }

  /// <summary>
  /// Unregisters the callback so it cannot fire after this screen is gone.
  /// </summary>
  void OnDisable(){
    GM.NM.GameNet.UnReg_UploadMedleyResult(OnMedleyGameResultUploadCallback);
    GM.NM.GameNet.CancelUpload();
  }

  public void OnNextButtonClicked(){
    nextDialog.Show();
  }
}
