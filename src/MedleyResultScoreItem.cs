/*
 * One leg row. Init writes the leg label (leg 2 gives "2LEG") and the PPR text, and uses result as
 * the sprite name.
 */
using UnityEngine;

public class MedleyResultScoreItem : MonoBehaviour {
  public UILabel LegLabel;
  public UILabel PPRLabel;
  public UISprite reultSprite;
	// Use this for initialization
	void Start () {
		
	}

  public void Init(int leg,string ppr,string result){
    LegLabel.text = leg.ToString() + "LEG";
    PPRLabel.text = ppr;
    reultSprite.spriteName = result;
    reultSprite.MakePixelPerfect();
  }
}
