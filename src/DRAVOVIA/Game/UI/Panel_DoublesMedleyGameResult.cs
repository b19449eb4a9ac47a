/*
 * Extends the doubles result panel for medley play. Refresh logs each TeamRank entry, triggers the
 * LED rainbow, and sets FirstTeamWin on the child MedleyNextButton when TeamRank[0] is First.
 * OnEnable records the real time, and NextButtonClick forwards only after more than one second has
 * passed, so taps made while the panel opens are ignored.
 */
using UnityEngine;
using TeldaDor;

using DRAVOVIA;
using DRAVOVIA.Game;

namespace DRAVOVIA.Game.UI{
public class Panel_DoublesMedleyGameResult : Panel_DoublesGameResult {

  float     mOpenTime;
  void Start () {
    Init();
  }

	public override void Init(){
		base.Init ();
   
	}

	public override void Refresh (){
		base.Refresh ();
    foreach (int item in TeamRank) {
      Log.e("rank:" + item);
    }
    //Rainbow
		GM.LEDController.RainbowColorChange();
    if(TeamRank[0] == (int)DartsConst.Rank.First){
      GetComponentInChildren<MedleyNextButton>().FirstTeamWin = true;
    }else{
      GetComponentInChildren<MedleyNextButton>().FirstTeamWin = false;
    }
    
	}

  protected override void OnEnable(){
    base.OnEnable ();
    mOpenTime = Time.realtimeSinceStartup;
  }

  public void NextButtonClick(){
    if(Time.realtimeSinceStartup - mOpenTime > 1f){
      GetComponentInChildren<MedleyNextButton>().OnNextButton();
    }
  }

}
}
