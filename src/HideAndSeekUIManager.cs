/*
 * Draws the hide-and-seek board by pairing the window objects under WindowGrid, by position, with
 * the target array. Invalidate refreshes round scores, the player's total and the windows after
 * each throw, player change or reverse. A throw count of 0 means a new turn and rebuilds every
 * window, while other counts only update animal sprites. Cracks appear one per miss and are hidden
 * again at each new turn.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class HideAndSeekUIManager : UIManager {
	private const int MaxRoundCount = 10;
	private const int MaxRoundResult = 8;

	public Transform cracksTransform;
	public Transform playerChangeButtonTransform;
	private HideAndSeekWindow[] mWindowArray;

	public void Init(HideAndSeekTarget[] targetArray) {
		var grid =
			this.transform.Find("WindowGrid").GetComponent<UIGrid>();
		// Window order must match target order, because windows are looked up by target index.
		this.mWindowArray =
			grid.GetComponentsInChildren<HideAndSeekWindow>();
		foreach (var window in this.mWindowArray) {
			window.Init();
		}
		this.playerChangeButtonTransform.localPosition =
			new Vector3(390, -80, 0);

		RoundScoreContainer.instance.RoundCountText = "1/" + MaxRoundCount;
		this.CreateTargetsView(targetArray);
		this.HideCracks();
	}

	public override void ShowHowToPlayDialog() {
		HowToPlayDialog.instance.ShowHideAndSeek();
	}

	public void Invalidate(HideAndSeekGameInfo gameInfo, HideAndSeekTarget[] targetArray, HideAndSeekScore score) {
		this.ChangePlayer(gameInfo.CurrentPlayerNumber);
		this.SetRoundScoreContainer(score.RoundScoreArray, score.RoundHalfArray, gameInfo.CurrentRoundCount);
		this.SetPlayerScoreWindow(gameInfo.CurrentPlayerNumber, score.TotalScore);

		// The throw animation is hidden on the first dart.
		if (gameInfo.ThrewDartsCount == 1) {
			this.HideThrowDartsAnimation();
		}
		//new round need update animal sprite
		if (gameInfo.ThrewDartsCount == 0) {
			RoundScoreContainer.instance.RoundCountText =
				gameInfo.CurrentRoundCount + "/" + MaxRoundCount;
			this.CreateTargetsView(targetArray);
			RoundResultContainer.instance.ClearAllTest();
			// Rounds past 8 reuse slot 8, so in rounds 9 and 10 that slot is blanked.
			if (gameInfo.CurrentRoundCount > MaxRoundResult) {
				RoundScoreContainer.instance.SetRoundScoreText(
					MaxRoundResult, string.Empty, Color.white);
			} else {
				RoundScoreContainer.instance.SetRoundScoreText(
					gameInfo.CurrentRoundCount, string.Empty, Color.white);
			}
			this.HideCracks();
			PlayerChangeButton.instance.Hide();
			return;
		}

		this.UpdateAnimalSprites(targetArray);
	}

	private void UpdateAnimalSprites(HideAndSeekTarget[] targetArray) {
		for (int i = 0; i < this.mWindowArray.Length; i++) {
			var window = this.mWindowArray[i];
			var target = targetArray[i];
			window.SetAnimalSprite(target);
		}
	}

	private void SetRoundScoreContainer(int[] scoreArray, bool[] roundHalfArray, int currentRoundCount) {
		// Fills rounds 1 to the current one, so both arrays need at least currentRoundCount
		// entries. A half round shows HALF in blue instead of its score.
		for (int i = 0; i < currentRoundCount; i++) {
			var index = i + 1;
			var isHalf = roundHalfArray[i];
			if (isHalf) {
				RoundScoreContainer.instance.SetRoundScoreText(
					index, "HALF", Color.blue);
				continue;
			}

			var text = scoreArray[i].ToString();
			RoundScoreContainer.instance.SetRoundScoreText(
				index, text, Color.white);
		}
	}

	private void SetPlayerScoreWindow(int playerNumber, int totalScore) {
		PlayerScoreWindowGrid.instance.SetPlayerScoreText(playerNumber, totalScore.ToString());
	}

	private void CreateTargetsView(HideAndSeekTarget[] targetArray) {
		for (int i = 0; i < this.mWindowArray.Length; i++) {
			var window = this.mWindowArray[i];
			var target = targetArray[i];
			window.CreateWindow(target);
		}
	}

	private void HideCracks() {
		foreach (Transform crack in cracksTransform) {
			crack.gameObject.SetActive(false);
		}
	}

	public void BreakWindow(HideAndSeekTarget target, int score) {
		// target.Index is the window position the target manager set after shuffling.
		var window = this.mWindowArray[target.Index];
		window.Break(target.IsOpened, score);
	}

	public void OpenWindow(int index, int score) {
		var window = this.mWindowArray[index];
		window.Open(score);
	}

	public void SetRoundResultContainer(string areaKey, int threwCount) {
		RoundResultContainer
		   .instance.SetResultScore(threwCount, areaKey);
	}

	/// <summary>
	/// Activates the first hidden crack in child order; once all cracks are shown, nothing changes.
	/// </summary>
	public void ShowInActiveCrock() {
		foreach (Transform crack in cracksTransform) {
			if (!crack.gameObject.activeSelf) {
				crack.gameObject.SetActive(true);
				break;
			}
		}
	}
}
