/*
 * Medley result panel. OnEnable records the real time, and NextButtonClick forwards to the child
 * MedleyNextButton only after more than one second has passed.
 */
using UnityEngine;

using DRAVOVIA;
using DRAVOVIA.Game;

namespace DRAVOVIA.Game.UI{
public class Panel_MedleyGame_Result : Panel_Game_Result {

  float mOpenTime;
  
  void Start () {
    Init();
  }

	public override void Init(){
		base.Init ();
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
