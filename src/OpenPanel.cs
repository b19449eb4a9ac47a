/*
 * Swaps the visible panel: Open hides the current one, then stores and shows the given one.
 */
using UnityEngine;

public class OpenPanel : MonoBehaviour {

    public GameObject _CurrentPanel;

    void Start () {	
	}

    public void Open(GameObject panel)
    {
        _CurrentPanel.SetActive(false);
        _CurrentPanel = panel;
        _CurrentPanel.SetActive(true);
    }
}
