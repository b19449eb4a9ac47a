/*
 * Picks the scene for the current game mode 0.1 s after start: the online scene, ZeroOneOnline,
 * one of four online practice scenes, or CROnline.
 */
using TeldaDor;
using UnityEngine;

public class Panel_Load : AirPanel
{
	private void Start () {
        if (GM.GJ.OnlineGameIndex == GameJudge.OnlineGameCode.ONLINE_GAMECODE_OUT) {
            Invoke("LoadOnline", 0.1f);
        } else {
            Invoke("LoadGame", 0.1f);
        }
	}

    void LoadOnline(){
        GM.PM.LoadScene(Conster.SceneName.Online, false);
    }

    void LoadGame(){
        if (GM.GJ.IsOnline01) {
            GM.PM.LoadScene(Conster.SceneName.ZeroOneOnline, true);
        } else if (GM.GJ.IsOnlinePractice){
            // Game ids 103 to 106 each map to one practice scene; any other id loads nothing here.
            switch (GM.DBM.CurrentGameId) {
                case 103:
                    GM.PM.LoadScene(Conster.SceneName.CountUpOnline, true);
                    break;
                case 104:
                    GM.PM.LoadScene(Conster.SceneName.CricketCountUpOnline, true);
                    break;
                case 105:
                    GM.PM.LoadScene(Conster.SceneName.HalfItOnline, true);
                    break;
                case 106:
                    GM.PM.LoadScene(Conster.SceneName.ShootforceOnline, true);
                    break;
              
            }
        } else {
            GM.PM.LoadScene(Conster.SceneName.CROnline, true);
        }
    }
}
