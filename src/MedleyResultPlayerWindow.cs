/*
 * Fills one player card on the medley result screen. The card's index in the parent UIGrid maps to
 * player index+1 in GM.GJ, which supplies the rank badge, the name labels and the portrait. The
 * portrait is loaded twice. First it uses the default portrait if the path contains default.png,
 * otherwise the path itself. Then SetPlayerTexture loads from the path, or, if the path is empty,
 * from defautPlayerSpriteArray by entryPlayerId.
 */
using UnityEngine;
using TeldaDor;
using TeldaDor.NGUI;
public class MedleyResultPlayerWindow : MonoBehaviour {
	public Texture2D[] defautPlayerSpriteArray;
	public UILabel playerNameLabel;
	public UI2DSprite animalsprite;
	public UISprite rankSprite;
  public GameObject[] items;
	public URLTexture player_Sprite;

	// Use this for initialization
	void Start () {
		UIGrid uigrid = this.GetComponentInParent<UIGrid> ();
		int index = uigrid.GetIndex (this.transform);
    SetRankLabel (GM.GJ.GetPlayer(index+1).Rank);
		//順位
    if(index == 1){
      items[0].gameObject.transform.position = items[1].gameObject.transform.position;
      items[1].gameObject.transform.localPosition = new Vector3(-76,0,0);
    }
    //名前
    int id = GM.GJ.GetPlayer(index+1).PlayerEntiy.entryPlayerId;
		SetNameLabel (GM.GJ.GetPlayer(index+1).PlayerEntiy.nickname);
    animalsprite.gameObject.SetActive(false);
    this.GetComponentInChildren<UILabel>().text = GM.GJ.GetPlayer(index+1).PlayerEntiy.nickname;
    if(GM.GJ.GetPlayer(index+1).PlayerEntiy.imagePass.Contains("default.png")){
      player_Sprite.LoadPic(GM.DBM.DefaultPortrait);
    }else{
      player_Sprite.LoadPic(GM.GJ.GetPlayer(index+1).PlayerEntiy.imagePass , false , -1);
    }

		//画像
    SetPlayerTexture (id, index);
	}

	void SetPlayerTexture(int userId,int index){
		if (!string.IsNullOrEmpty (GM.GJ.GetPlayer (index+1).PlayerEntiy.imagePass)) {
			player_Sprite.LoadPic (GM.GJ.GetPlayer (index+1).PlayerEntiy.imagePass, false, -1);
		} else {
			// userId is entryPlayerId, so it must fall inside defautPlayerSpriteArray.
			player_Sprite.LoadPic(defautPlayerSpriteArray[userId]);
		}
	}
  void SetNameLabel(string name){
    playerNameLabel.text = name;
  }
  void SetRankLabel(int rank){
    // With a single player no rank badge is shown.
    if(GBB.player_num == 1){
      rankSprite.gameObject.SetActive(false);
      return;
    }
    // Ranks First to Fourth map to sprite names; any other value hides the badge.
    switch(rank){
      case (int)DartsConst.Rank.First:
        rankSprite.spriteName = "win";
        break;
      case (int)DartsConst.Rank.Second:
        rankSprite.spriteName = "second";
        break;
      case (int)DartsConst.Rank.Third:
        rankSprite.spriteName = "third";
        break;
      case (int)DartsConst.Rank.Fourth:
        rankSprite.spriteName = "fourth";
        break;
      default:
        rankSprite.gameObject.SetActive(false);
        break;
    }
    rankSprite.MakePixelPerfect();
  }
}
