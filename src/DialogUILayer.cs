/*
 * Message overlay that shows text by activating its own GameObject and hides itself on a
 * background click. onDialogClick only logs.
 */
using UnityEngine;
using UnityEngine.UI;


public class DialogUILayer : MonoBehaviour
{
    public GameObject PanelDialog;

    public Text Msg;

    // Use this for initialization
    void Start () {
        // Registered in Start, which Unity runs only once this object has first been active.
        EventListener.Get(this.gameObject).onClick = this.onBgClick;
    }
	
    public void showMessage(string msg){
        this.gameObject.SetActive(true);
        Msg.text = msg;
    }

    public void onBgClick(GameObject go){
        Log.i("onBgClick");
        this.gameObject.SetActive(false);
    }

    public void onDialogClick(GameObject go){
        Log.i("onDialogClick"); 
    }
}
