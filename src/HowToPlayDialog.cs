/*
 * Rule-explanation dialog. OnInitialize anchors the Fence prefab to the dialog, adds a copy as a
 * child and starts the dialog hidden. Each Show method opens the dialog at 86% scale and runs
 * LoadFile with a fixed game key. LoadFile turns the loading indicator on, has _Panel_Rules open
 * that game's rules, and turns the indicator off after 0.1 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TeldaDor;

using DRAVOVIA        ;
using DRAVOVIA.Main.UI.Rule;

public class HowToPlayDialog : Dialog<HowToPlayDialog> {

	public UITexture          	howToPlayTexture;  
  public Panel_New_Rules      _Panel_Rules;
  

	public override void OnInitialize() {
		var fence = Resources.Load<GameObject> ("Prefabs/GUI/Fence");
  		// The anchor is set on the loaded prefab before AddChild makes the copy that sits under
  		// the dialog.
  		fence.GetComponent<UIWidget> ().SetAnchor (gameObject, 0, 0, 0, 0);
		NGUITools.AddChild (gameObject, fence);
		gameObject.SetActive(false);
	}

	public void Open(){
    gameObject.SetActive(true);
    gameObject.transform.localScale = new Vector3(0.86f,0.86f,1);
	}

	public void Close(){
    	gameObject.SetActive(false);
	}

  /// <summary>
  /// Must run as a coroutine, as the Show methods do, or the loading indicator is never turned off.
  /// </summary>
  public IEnumerator LoadFile(string gameName){
    GM.PM.Loading(true);
    _Panel_Rules.OpenWith(gameName);
    yield return new WaitForSeconds(0.1f);
    GM.PM.Loading(false);
  }

  public void ShowCutThroat(){
    Open();
    StartCoroutine(LoadFile("CutThroatCricket"));
  }

  public void ShowHiddenStandardCricket(){
    Open();
    StartCoroutine(LoadFile("HiddenCricket"));
  }

  public void ShowHiddenCutThroat(){
    Open();
    StartCoroutine(LoadFile("HiddenCutThroat"));
  }

  public void ShowOniren(){
    Open();
    StartCoroutine(LoadFile("ONIREN"));
  }

  public void ShowTwoLine(){
    Open();
    StartCoroutine(LoadFile("TwoLine"));
  }

  public void ShowHideAndSeek(){
    Open();
    StartCoroutine(LoadFile("HideAndSeek"));
  }

  public void ShowBeyondTop(){
    Open();
    StartCoroutine(LoadFile("BeyondTop"));
  }
  
}
