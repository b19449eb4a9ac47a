/*
 * Builds the row of per-player score windows when the singleton initializes. The window prefab and
 * grid cell width depend on match mode and player count. The row then slides in from below and
 * player 1 is marked active. Later calls reach a window by its 1-based player number through the
 * grid's child order.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class PlayerScoreWindowGrid : MonoSingleton<PlayerScoreWindowGrid> {

	public GameObject thmbnailPlayerScoreWindow;
	public GameObject playerScoreWindow;
	public GameObject onePlayerScoreWindow;
	private UIGrid mGrid;

	// Use this for initialization
	public override void OnInitialize () {
		var sceneName = SceneManager.GetActiveScene().name;
		mGrid = GetComponent<UIGrid>();

		transform.localPosition = new Vector3(0f,-250f,0f);
		if(sceneName == CommonConstants.SceneName.ZeroOne.ToString() || sceneName == CommonConstants.SceneName.StandardCricket.ToString()){
			transform.localPosition = new Vector3(0f,-293f,0f);
		}

		// Match mode makes two full windows with 472-wide cells whatever the player count. One
		// player gets the dedicated window. Otherwise there is one window per player, using
		// thumbnails from three players up.
		if(TeldaDor.GM.DBM.gameInfo.isMatchMode){
			CreateMatchModeWindow();
		}else if(GBB.player_num == 1){
			CreateOnePlayerWindow();			
		}else{
			CreateSingleModeWindow();
		}

		iTween.MoveFrom(
			this.gameObject,
			iTween.Hash(
				"y", -400,
				"time", 0.2f,
				"islocal", true,
				"easetype", iTween.EaseType.easeOutBack
			)
		);

		if(GBB.player_num > 0){
			SetActivePlayer(1);
		}
	}

	private void CreateMatchModeWindow()
	{
		mGrid.cellWidth = 472;
		for (int i = 0; i < 2; i++) {
			NGUITools.AddChild (this.gameObject, playerScoreWindow);
		}
	}

	private void CreateOnePlayerWindow()
	{
		NGUITools.AddChild(this.gameObject, onePlayerScoreWindow);
	}

	private void CreateSingleModeWindow()
	{
		SetCellWidth();
		GameObject propertyWindow = null;
		if(GBB.player_num >= 3){
			propertyWindow = thmbnailPlayerScoreWindow;
		}else{
			propertyWindow = playerScoreWindow;
		}

		for (var i = 0; i < GBB.player_num; i++) {
			NGUITools.AddChild(this.gameObject, propertyWindow);
		}
	}

	public void SetPlayerScoreText(int playerNumber, string text)
	{
		var grid = GetComponent<UIGrid>();

		// Converts the 1-based player number to a child index; it must match a window that was
		// created.
		int playerIndex = playerNumber-1;
		var widget = grid.GetChild(playerIndex);

		var script = widget.GetComponent<PlayerScoreWindowBase>();
			
		script.Score = text;
	}

	public void PlayFrameOutAnimation()
	{
		iTween.MoveTo(
			this.gameObject,
			iTween.Hash(
				"y", -400,
				"time", 0.2f,
				"islocal", true,
				"easetype", iTween.EaseType.easeInBack
			)
		);
	}

	public void SetActivePlayer(int playerNumber)
	{
		UIManager.instance.StopCountToAutoChangePlayer();
		// Match mode with four or more players is handled by FourMenMatchModeManager, and these
		// grid windows are left as they are.
		if(TeldaDor.GM.DBM.gameInfo.isMatchMode && GBB.player_num >= 4){
			FourMenMatchModeManager.instance.SetActivePlayer(playerNumber);
			return;
		}
		List<Transform> list = mGrid.GetChildList ();
		// Every window's turn flag is cleared before one is set, so exactly one window shows the
		// turn.
		foreach (var item in list) {
			item.GetComponent<PlayerScoreWindowBase>().PlayerTurn = false;
		}

		var widget = mGrid.GetChild(playerNumber - 1);
		widget.GetComponent<PlayerScoreWindowBase>().PlayerTurn = true;

	}

	private void SetCellWidth(){
		// Player counts other than 2, 3 or 4 keep the grid's existing cell width.
		switch(GBB.player_num){
		case 2:
			mGrid.cellWidth = 600;
			break;
		case 3:
			mGrid.cellWidth = 380;
			break;
		case 4:
			mGrid.cellWidth = 280;	
			break;
		default:
			break;
		}
	}
}
