/*
 * Only when the screen is exactly 960 pixels wide, Awake sets the header's bottom anchor offset to
 * -60 and the footer's top anchor offset to 60.
 */
using UnityEngine;

public class BlackLinePanel : MonoBehaviour {
  public UITexture headerTexture;
  public UITexture footerTexture;
  // Use this for initialization
  void Awake () {
    int width = Screen.width;
    if(width == 960){
      headerTexture.bottomAnchor.absolute = -60;
      footerTexture.topAnchor.absolute = 60;
    }
	}
}
