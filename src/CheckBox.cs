/*
 * Exposes the value of the UIToggle on the same GameObject as read-only IsChecked.
 */
using UnityEngine;

public class CheckBox : MonoBehaviour {

  public bool IsChecked {
    get {
      UIToggle toggle = GetComponent<UIToggle>();
      return toggle.value;
    }
  }

  
}
