/*
 * Singleton button that hides itself on initialization and whenever DartsManager raises
 * changePlayerEvent. A click asks DartsManager to change player, and Show brings the button back.
 */
using UnityEngine;

public class PlayerChangeButton : MonoSingleton<PlayerChangeButton> {

  void OnEnable()
  {
    DartsManager.changePlayerEvent += ChangePlayerEvent;
  }
  
  /// <summary>
  /// Hide deactivates the object, which removes the subscription, so the event is heard only while
  /// the button is shown.
  /// </summary>
  void OnDisable()
  {
    DartsManager.changePlayerEvent -= ChangePlayerEvent;
  }

  public override void OnInitialize()
  {
    transform.localPosition = new Vector3 (300, -115, 0.0f);
    GetComponent<UISprite>().depth = 6;
    GetComponent<UIButton>().onClick = null;
    Hide();
  }
 
  void ChangePlayerEvent(){
    Hide();
  }
  void OnClick() {

    MonoSingleton<DartsManager>.instance.ChangePlayer ();
    
  }
  public void Show(){
    gameObject.SetActive(true);
  }

  public void Hide(){
    gameObject.SetActive(false);
  }
}
