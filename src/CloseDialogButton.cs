/*
 * On click, uses SendMessage to call Dismiss on the parent GameObject's components.
 */
using UnityEngine;

public class CloseDialogButton : MonoBehaviour {

	void OnClick() {		
		transform.parent.SendMessage("Dismiss");
	}

   
}
