/*
 * Adds two score container copies to this grid, sets a 575-pixel cell width and repositions; the
 * game name is only logged.
 */
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Game;
public class MedleyResultScoreContainerGrid : MonoBehaviour {
  public GameObject resultScoreContanierPrefab;
  // Use this for initialization
  void Start () {
    GameObject prefab = null;
    Log.i(GM.DBM.gameInfo.game);
    prefab = resultScoreContanierPrefab;
    for (int i = 0; i < 2; i++) {
      NGUITools.AddChild (this.gameObject,prefab);
    }
    UIGrid uigrid = GetComponent<UIGrid>();
    uigrid.cellWidth = 575;
    uigrid.Reposition();
  }
}
