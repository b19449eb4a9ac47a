/*
 * Tracks each player's remaining lives, starting at eight, and mirrors them in one OnirenLifeGrid
 * per player. OnInitialize must run before any event or call, since it creates mLifeCountArray and
 * the grids that the other members index by player number. DecrementLife records a failed target,
 * ranks a player who runs out and ends the game when needed. ResetRoundEvent gives one life back
 * when OnirenRoundReverseManager reports a decrease. The helpers below find the next or previous
 * player who still has lives.
 */
using UnityEngine;

/// <summary>
/// おにれんのライフ表示を管理するクラス
/// </summary>
public class OnirenLifeManager : MonoSingleton<OnirenLifeManager>
{
	private const int DefaultLifeCount = 8; 
	public GameObject onirenLifeGridPrefab;

	OnirenLifeGrid[] mOnirenLifeGridArray;

	int[] mLifeCountArray;

	void OnEnable ()
	{
		// Both events share one handler, so each of them that is raised after a decrease restores
		// one life.
		OnirenRoundReverseManager.resetRoundEvent += ResetRoundEvent;
		OnirenSceneManager.reverseRoundEvent += ResetRoundEvent;
	}

	void OnDisable ()
	{
		OnirenRoundReverseManager.resetRoundEvent -= ResetRoundEvent;
		OnirenSceneManager.reverseRoundEvent -= ResetRoundEvent;
	}

	public override void OnInitialize ()
	{
		SetLifeCountArray ();

		SetGridWidth ();

		mOnirenLifeGridArray = new OnirenLifeGrid[GBB.player_num];
		for (int i=0; i < GBB.player_num; i++) {
			GameObject gridObject = NGUITools.AddChild (gameObject, onirenLifeGridPrefab);
			mOnirenLifeGridArray [i] = gridObject.GetComponent<OnirenLifeGrid> ();
		}
		ChangeActivePlayer ();
	}

	private void ResetRoundEvent ()
	{
		if (OnirenRoundReverseManager.instance.IsDecreasedLife) {
			int index = OnirenSceneManager.instance.CurrentPlayerNumber;
			mLifeCountArray [index]++;
			int incrementalLifeCount = mLifeCountArray[index];
			mOnirenLifeGridArray[index].SetLife(incrementalLifeCount);
		}
		ChangeActivePlayer ();
	}
	
	public void DecrementLife ()
	{
		Log.i ("DecrementLife");

		int index = OnirenSceneManager.instance.CurrentPlayerNumber;
		string areaName = OnirenTargetManager.instance.CurrentTargetAreaName;
		OnirenScoreManager.instance.AddFailedTarget (index, areaName);
		
		mLifeCountArray [index]--;
		
		int tempLifeCount = mLifeCountArray [index];
		Log.i("残りライフカウントは"+tempLifeCount);
		
		mOnirenLifeGridArray [index].SetLife (tempLifeCount);

		OnirenRoundReverseManager.instance.DecreaseLife ();
		
		if (tempLifeCount > 0) {
			return;
		}

		Log.i("num "+GBB.player_num);

		if (GBB.player_num == 1) {
			OnirenSceneManager.instance.Gameover ();
			return;
		}
		
		// The rank is the number of players still holding lives, plus one: with four players and
		// two others left, the player who just ran out is ranked 3.
		GBB.player_info [index].result_order = ActivePlayerCount + 1;
		Log.i("私の順位は"+GBB.player_info [index].result_order+"位");

		Log.i("残り人数は"+ActivePlayerCount+"人");

		if (ActivePlayerCount > 0) {
			return;
		}
		// 残りのライフ数がすべて0の場合
		int Playerindex = index;
		// When nobody is left, the player who just ran out is given rank 1 before the game ends.
		GBB.player_info [Playerindex].result_order = 1;
		OnirenSceneManager.instance.Gameover ();
		Log.i("ゲームオーバー");
	}
	
	private void SetGridWidth ()
	{
		var grid = GetComponent<UIGrid> ();
		// With one player the grid keeps its existing width; counts above four also leave it
		// unchanged.
		switch (GBB.player_num) {
		case 1:
			break;
		case 2:
			grid.cellWidth = 350f;
			break;
		case 3:
			grid.cellWidth = 380f;
			break;
		case 4:
			grid.cellWidth = 280f;
			break;
		}
	}
	
	public void ChangeActivePlayer ()
	{
		for(int i = 0; i < mOnirenLifeGridArray.Length; i++) {
			var grid = mOnirenLifeGridArray[i];
			if(i == OnirenSceneManager.instance.CurrentPlayerNumber) {
				grid.Show();
			}else {
				grid.GrayOut();
			}
		}
	}
	
	public int ActivePlayerCount {
		get {
			int count = 0;
			foreach(int lifeCount in mLifeCountArray) {
				if(lifeCount != 0) {
					count++;
				}
			}
			return count;
		}
	}

	public int NextActivePlayerNumber (int currentActivePlayer)
	{
		if(ActivePlayerCount < 1) {
			return -1;
		}

		// Example: with lives [0, 5, 0] and current 1, the scan checks 2, wraps to 0 and then
		// returns 1, the current player itself.
		int i = currentActivePlayer + 1;
		while (true) {
			if(i >= mLifeCountArray.Length) {
				i = 0;
				continue;
			}

			int lifeCount = mLifeCountArray [i];

			if (lifeCount > 0) {
				return i;
			}
			i++;
		}
	}

	public int PreviousPlayerNumber (int currentActivePlayer)
	{
		// Scans backward, wrapping around, to the nearest player with lives; it returns
		// currentActivePlayer itself when only that player has lives.
		int i = currentActivePlayer - 1;
		while (true) {
			if(i < 0) {
				i = mLifeCountArray.Length - 1;
				continue;
			}

			int lifeCount = mLifeCountArray [i];

			if (lifeCount > 0) {
				return i;
			}
			i--;
		}
	}

	public void FinishAllRound ()
	{
		// Every player who still holds lives is ranked first.
		for (int i = 0; i < mLifeCountArray.Length; i++) {
			int lifeCount = mLifeCountArray [i];
			if (lifeCount > 0) {
				GBB.player_info [i].result_order = 1;
			}
		}
	}

	public bool HasNextPlayer (int currentActivePlayer)
	{
		// Looks only at higher player numbers and does not wrap, unlike NextActivePlayerNumber.
		for (int i = currentActivePlayer + 1; i < mLifeCountArray.Length; i++) {
			int lifeCount = mLifeCountArray [i];
			if (lifeCount > 0) {
				return true;
			}
		}
		return false;
	}

	private void SetLifeCountArray ()
	{
		mLifeCountArray = new int[GBB.player_num];
		for (int i = 0; i < mLifeCountArray.Length; i++) {
            mLifeCountArray [i] = DefaultLifeCount;
		}
	}
}
