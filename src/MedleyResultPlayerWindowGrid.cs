/*
 * Builds the two windows of the medley result grid in Awake. In VS mode it moves the grid and
 * gathers teams A and B. It then gives each doubles prefab its team and a rank. Team A gets rank 1
 * unless player 1 has fewer wins than player 2: wins 1 and 2 give {2,1}, while a tie keeps {1,2}.
 * Otherwise it adds two plain result windows.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Game;

public class MedleyResultPlayerWindowGrid : MonoBehaviour {

	public GameObject resultPlayerWindowPrefab;
  public GameObject[] doublesPlayerWindowPrefub;
  // Use this for initialization
  void Awake () {
    if(GM.GJ.IsVSMod){
      transform.localPosition = new Vector3(50f,-245f,0f);
      List<List<GBPlayer>> teamList = new List<List<GBPlayer>>();
      teamList.Add(GM.GJ.GetTeam(GBPlayer.TeamTagEnum.A));
      teamList.Add(GM.GJ.GetTeam(GBPlayer.TeamTagEnum.B));
      int[] rankList = new int[2]{1,2};
      if(GM.GJ.GetPlayer(1).WinCount < GM.GJ.GetPlayer(2).WinCount){
        rankList[0] = 2;
        rankList[1] = 1;
      }
      for (int i = 0; i < 2; i++) {
        GameObject window = NGUITools.AddChild (gameObject,doublesPlayerWindowPrefub[i]);
 				window.GetComponent<DoublesGameResultPlayerItem>().Init(teamList[i],rankList[i]);

			}
    }else{
      for (int i = 0; i < 2; i++) {
        GameObject window = NGUITools.AddChild (this.gameObject, resultPlayerWindowPrefab);
      }
    }
  }
}
