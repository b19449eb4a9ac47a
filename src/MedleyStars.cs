/*
 * Draws medley win stars. StarUpdate first resets four star frames, then fills the first winCount
 * of them with the Star sprite.
 */
using UnityEngine;

public class MedleyStars : MonoBehaviour {
  public UISprite[] Stars;
	// Use this for initialization
	void Start () {
		
	}

  private void Init(){
    for (int i = 0; i < 4; i++) {
      Stars[i].gameObject.SetActive(true);
      Stars[i].spriteName = "StarFrame";
    }
    // 3LEG MEDLEY leaves two stars visible, 5LEG MEDLEY three, and any other set name all four.
    switch(MonoSingleton<MedleyManager>.instance.legSetName){
      case "3LEG MEDLEY":
        Stars[2].gameObject.SetActive(false);
        Stars[3].gameObject.SetActive(false);
        break;
      case "5LEG MEDLEY":
        Stars[3].gameObject.SetActive(false);
        break;
    }
  }

  public void StarUpdate(int winCount){
    Init();
    for (int i = 0; i < winCount; i++) {
      Stars[i].spriteName = "Star";
    }
  }
}
