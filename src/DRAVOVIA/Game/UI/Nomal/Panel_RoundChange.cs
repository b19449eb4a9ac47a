/*
 * Shows a "ROUND n" banner when play moves to a new round. ShowUp picks the sound and sets the
 * text, and a 1 s Invoke then calls RealShow. RealShow activates the label and background, may
 * play the sound, and uses iTween to slide the label in from the left and out to the right. When
 * the exit move completes it calls CloseDown, which hides both and resets the position. Nothing is
 * shown once the game is over.
 */
using UnityEngine;

namespace DRAVOVIA.Game.UI.Nomal {
	/** 判定各自輪次正確後，轉換玩家時要顯示的 */
	public class Panel_RoundChange : BaseGameRoundChangeboard {
		public UILabel _Lab_Round;
		public UITexture _Tex_Bg;
		private SE.Channel RoundSE;

		// Use this for initialization
		void Start () {
			
		}

		public override void Init() {
			CloseDown();
		}

		public override void ShowUp(int round, bool finalRound) {
			if( TeldaDor.GM.GJ.IsOver ) {
				return;
			}

			if( finalRound ) {
				// The channel is stored in a field because RealShow runs later through Invoke,
				// which passes no arguments.
				RoundSE = SE.Channel.FINAL_ROUND;
			} else {
				RoundSE = SE.Channel.ROUND_DISPLAY;
			}

			_Lab_Round.text = "ROUND " + round;

			//遊戲中的回合秀出來的時間, 因為animator的時間數值不明了, 因此先把時間改成1秒
			Invoke("RealShow", 1f);
		}

		void RealShow() {
			_Lab_Round.gameObject.SetActive(true);
			_Tex_Bg.gameObject.SetActive(true);

			// 沒有主題音樂的遊戲才播放回合音效
			if (TeldaDor.GM.DBM.GetNativeThemeId(1) == 0) {
				TeldaDor.GM.Sound.PlaySE(RoundSE, true);
			}else if (!SetThemeGame()) {
				TeldaDor.GM.Sound.PlaySE(RoundSE, true);
			}

			iTween.MoveFrom(_Lab_Round.gameObject, iTween.Hash("x", -1000, "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.linear));
			// The exit starts 1 s after the call and the entry takes 0.2 s, so the label rests for
			// about 0.8 s before its 0.2 s exit.
			iTween.MoveTo(_Lab_Round.gameObject, iTween.Hash("x", 1000, "islocal", true, "delay", 1f, "time", 0.2f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "CloseDown"));
		}

		public override void CloseDown() {
			_Lab_Round.gameObject.SetActive(false);
			_Tex_Bg.gameObject.SetActive(false);
			// Resetting the local position restores the centre that MoveFrom uses as the end point
			// of the next entry.
			_Lab_Round.transform.localPosition = Vector3.zero;
		}

		private bool SetThemeGame() {
			// Returns false for the listed games, which makes RealShow play the round sound for
			// them.
			if (TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.SPIDER_GAME
			    || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.PIRATES
			    || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.SHOOT_FORCE
			    || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.MULTIPLE_CRICKET
			    || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.TREASUER_HUNT
			    || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.ROTATION
			    || TeldaDor.GM.DBM.gameInfo.game == GameInfo.Game.FUN_MISSION ){
				return false;
			}
			return true;
		}
	}
	
}
