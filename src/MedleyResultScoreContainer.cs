/*
 * Shows one player's per-leg PPR, result sprites and win stars, using the grid index to pick
 * player index+1. It keeps only its own star row, logs the lists, then clears PPRList, ResultList
 * and WinCount, so a second Start would find empty data.
 */
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Game;

public class MedleyResultScoreContainer : MonoBehaviour {
  public GameObject[] ResultItem;
  public GameObject[] Stars;
	// Use this for initialization
	void Start () {
    UIGrid uigrid = this.GetComponentInParent<UIGrid> ();
		int index = uigrid.GetIndex (this.transform);
    GBPlayer player = GM.GJ.GetPlayer(index + 1);
    // ResultItem needs at least as many entries as PPRList, and ResultList must be at least as
    // long as PPRList.
    for (int i = 0; i < player.PPRList.Count; i++) {
      ResultItem[i].SetActive(true);
      ResultItem[i].GetComponent<MedleyResultScoreItem>().Init(i+1,player.PPRList[i],player.ResultList[i]);
    }
    if(index == 0){
      Stars[1].SetActive(false);
    }else{
      Stars[0].SetActive(false);
    }
    Stars[index].GetComponentInChildren<MedleyStars>().StarUpdate(player.WinCount);
    //Debug
    Log.w("Leadername" + player.PlayerEntiy.nickname);
    foreach (string item in player.PPRList) {
      Log.e("gameppr:" + item);
    }
    foreach (string item in player.ResultList) {
      Log.e("gameresult:" + item);
    }
    Log.e("teamWincount:" + player.WinCount);
    //Init
    player.PPRList.Clear();
    player.ResultList.Clear();
    player.WinCount = 0;
  }
}
