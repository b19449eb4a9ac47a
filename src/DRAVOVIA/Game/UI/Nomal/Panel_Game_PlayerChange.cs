/*
 * Runs the two-step player-change notice with Invoke timers. ShowUp pauses the game and shows the
 * remove-darts object with a sound and a scale-in, hides it after 1 second and resumes the game
 * after 2. Separately, it shows the throw-darts object after 2 seconds, and that object hides
 * itself 2 seconds later. Nothing is shown once GM.GJ.IsOver is true, and Init and CloseDown hide
 * both objects.
 */
namespace DRAVOVIA.Game.UI.Nomal
{
	using UnityEngine;
	using TeldaDor;

	/// <summary>
	/// 【ノーマル】プレイヤー交代窓
	/// </summary>
	public class Panel_Game_PlayerChange : BaseGamePlayerChangeboard
	{
		public GameObject _RemoveDartsObject;
		public GameObject _ThrowDartsObject;
		public UILabel _Lab_PlayerName;


		void Start()
		{
		}

		public override void Init()
		{
			HideRemoveDartsObject();
			HideThrowDartsObject();
		}

		public override void ShowUp(GBPlayer player)
		{
            if(GM.GJ.IsOver)
            {
                return;
            }
			
			ShowRemoveDartsObject();
			HideThrowDartsObject();
			_Lab_PlayerName.text = player.PlayerEntiy.nickname;
			// Invoke looks methods up by their name string, so renaming ShowThrowDartsObject,
			// HideRemoveDartsObject, ResumeGame or HideThrowDartsObject stops these timers without
			// a compile error.
			Invoke("ShowThrowDartsObject", 2);
		}

		public override void CloseDown()
		{
			HideRemoveDartsObject();
			HideThrowDartsObject();
		}

		void ShowRemoveDartsObject()
		{
			// Stays paused until the ResumeGame invoke below fires two seconds later.
			GM.GJ.PauseGame();
            // The listed games play the same channel with false as the flag; all other games pass
            // true.
            if (GM.DBM.gameInfo.game == GameInfo.Game.SPIDER_GAME
                || GM.DBM.gameInfo.game == GameInfo.Game.PIRATES
                || GM.DBM.gameInfo.game == GameInfo.Game.HIDE_AND_SEEK
                || GM.DBM.gameInfo.game == GameInfo.Game.SHOOT_FORCE
                || GM.DBM.gameInfo.game == GameInfo.Game.MULTIPLE_CRICKET
                || GM.DBM.gameInfo.game == GameInfo.Game.TREASUER_HUNT
                || GM.DBM.gameInfo.game == GameInfo.Game.TICTACTOE
                || GM.DBM.gameInfo.game == GameInfo.Game.FUN_MISSION)
            {
                GM.Sound.PlaySE(SE.Channel.PLAYER_CHANGE_BUTTON_1, false);
            }
            else
            {
                GM.Sound.PlaySE(SE.Channel.PLAYER_CHANGE_BUTTON_1, true);
            }
			NGUITools.SetActive(_RemoveDartsObject, true);

			iTween.ScaleFrom(_RemoveDartsObject,
							 iTween.Hash(
					"scale", new Vector3(0.8f, 0.8f, 0.8f),
					"time", 0.8f,
					"easetype", iTween.EaseType.linear
					));

			// A pending hide is cancelled before a new one is scheduled, so a quick second player
			// change keeps the object up for a full second.
			if (IsInvoking("HideRemoveDartsObject")) {
				CancelInvoke("HideRemoveDartsObject");
			}
			Invoke("HideRemoveDartsObject", 1);
			Invoke("ResumeGame", 2);
		}

		public void HideRemoveDartsObject()
		{
			NGUITools.SetActive(_RemoveDartsObject, false);
		}

		public void ResumeGame() {
			GM.GJ.ResumeGame();
		}

		void ShowThrowDartsObject()
		{
            // Checked again because the game may have ended during the two seconds since ShowUp.
            if (GM.GJ.IsOver)
            {
                HideThrowDartsObject();
                return;
            }
			NGUITools.SetActive(_ThrowDartsObject, true);

            GM.Sound.PlaySE(SE.Channel.PLAYER_CHANGE_BUTTON_2, true);

			iTween.ScaleFrom(_ThrowDartsObject, iTween.Hash(
				"scale", new Vector3(0.8f, 0.8f, 0.8f),
				"time", 0.1f,
				"easetype", iTween.EaseType.linear
			));

			if (IsInvoking("HideThrowDartsObject")) {
				CancelInvoke("HideThrowDartsObject");
			}
			Invoke("HideThrowDartsObject", 2);
		}

		public void HideThrowDartsObject()
		{
			// Cancels its own pending invoke, so no scheduled hide is left after a direct call.
			if (IsInvoking("HideThrowDartsObject"))
				CancelInvoke("HideThrowDartsObject");
			NGUITools.SetActive(_ThrowDartsObject, false);
		}
	}
}
