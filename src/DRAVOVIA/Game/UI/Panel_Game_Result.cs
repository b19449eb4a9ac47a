/*
 * Fills the end-of-game result board. Init hides the board. Refresh picks a background by player
 * count and sets the title to the game name. It then triggers the LED rainbow and creates one
 * player item per player, with layouts chosen as on the in-game board. Finally it adds one score
 * container per player and marks both grids for repositioning. Player numbers are 1-based
 * throughout to match GetPlayer.
 */
using UnityEngine;
using TeldaDor;

namespace DRAVOVIA.Game.UI
{
	public class Panel_Game_Result : BaseGameResultboard {

		public Panel_Game_Result() {
		}
		
		void Start() {

		}

		public override void Init() {
			// NGUITools.SetActive deactivates the board object together with its children.
			NGUITools.SetActive(gameObject, false);
		}

		public override void Refresh() {
			int count = TeldaDor.GM.GJ.PlayerCount;
			// _Bgs is indexed by count-1, so it needs a texture for each player count: 1 player
			// uses _Bgs[0] and 4 players use _Bgs[3].
			_Bg.mainTexture = _Bgs[count-1];
			_Title.text = TeldaDor.GM.DBM.gameInfo.gameName;
			
			TeldaDor.GM.LEDController.RainbowColorChange();

			// Match mode always uses the two-player widths and the left and right prefabs.
			if( TeldaDor.GM.GJ.IsMatchMod ) {
				UpdateScoreGrid(_Width_Double_Score);
				UpdatePlayerGrid(_Width_Double_Player);
				CreateMatchModePlayers();
			} else {
				switch ( count ) {
				case 1:
					UpdateScoreGrid(_Width_Single_Score);
					UpdatePlayerGrid(_Width_Single_Player);
					CreateSinglePlayer();
					break;
				case 2:
					UpdateScoreGrid(_Width_Double_Score);
					UpdatePlayerGrid(_Width_Double_Player);
					CreateDoublePlayer();
					break;
				case 3:
					UpdateScoreGrid(_Width_Three_Score);
					UpdatePlayerGrid(_Width_Three_Player);
					CreateMorePlayer();
					break;
				// Four or more players share the four-player widths, and CreateMorePlayer still
				// adds one item per player.
				default:
					UpdateScoreGrid(_Width_Four_Score);
					UpdatePlayerGrid(_Width_Four_Player);
					CreateMorePlayer();
					break;
				}
			}

			// Score containers are added for players 1 to count in every mode, including match
			// mode, separately from the player items built above.
			for( int i=1; i<=count; i++ ) {
				BaseGameResultScoreItem item = NGUITools.AddChild(_Score_Grid.gameObject, _Pre_ScoreContainer).GetComponent<BaseGameResultScoreItem>();
				item.Init(TeldaDor.GM.GJ.GetPlayer(i));
			}

			ShowDrawObject();

			// Both grids lay out their new children on their next update.
			_Score_Grid.repositionNow = true;
			_Playr_Grid.repositionNow = true;
		}

		public void NextDialogAlphaActiveChange() {
			// Setting alpha to 1 shows _NextDialog and 0 hides it, without changing whether its
			// object is active.
			_NextDialog.GetComponent<UIPanel>().alpha = 1.0f;
		}

		public void NextDialogAlphaDisActiveChange() {
			_NextDialog.GetComponent<UIPanel>().alpha = 0.0f;
		}
		
		/** 平手時要開啟的東西 */
		private void ShowDrawObject() {
			if( TeldaDor.GM.GJ.PlayerCount > 1 ) {
				int drawCount = 0;
				for( int i=1; i<=TeldaDor.GM.GJ.PlayerCount; i++ ) {
					if( TeldaDor.GM.GJ.GetPlayer(i).GBResult.Rank == 0 ) {
						drawCount++;
					}
				}
				if( drawCount == TeldaDor.GM.GJ.PlayerCount ) {
				}
			}
		}

		private void CreateSinglePlayer() {
			GameResultPlayerItem item = NGUITools.AddChild(_Playr_Grid.gameObject, _Pre_Player_Single).GetComponent<GameResultPlayerItem>();
			// Only the single and double layouts give player 1 its own prefab; CreateMorePlayer
			// uses _Pre_Player_3More for every player.
			item.Init(TeldaDor.GM.GJ.GetPlayer(1));
		}

		private void CreateMatchModePlayers() {
			GameResultPlayerItem leftPlayer = NGUITools.AddChild(_Playr_Grid.gameObject, _Pre_Player_Double_Left).GetComponent<GameResultPlayerItem>();
			leftPlayer.Init(TeldaDor.GM.GJ.GetPlayer(1));

			GameResultPlayerItem rightPlayer = NGUITools.AddChild(_Playr_Grid.gameObject, _Pre_Player_Double_Right).GetComponent<GameResultPlayerItem>();
			rightPlayer.Init(TeldaDor.GM.GJ.GetPlayer(2));
		}

		private void CreateDoublePlayer() {
			GameResultPlayerItem leftPlayer = NGUITools.AddChild(_Playr_Grid.gameObject, _Pre_Player_Double_Left).GetComponent<GameResultPlayerItem>();
			leftPlayer.Init(TeldaDor.GM.GJ.GetPlayer(1));

			GameResultPlayerItem rightPlayer = NGUITools.AddChild(_Playr_Grid.gameObject, _Pre_Player_Double_Right).GetComponent<GameResultPlayerItem>();
			rightPlayer.Init(TeldaDor.GM.GJ.GetPlayer(2));
		}

		private void CreateMorePlayer() {
			int playerCount = TeldaDor.GM.GJ.PlayerCount;

			for( int i=1; i<=playerCount; i++ ) {
				GameResultPlayerItem item = NGUITools.AddChild(_Playr_Grid.gameObject, _Pre_Player_3More).GetComponent<GameResultPlayerItem>();
				item.Init(TeldaDor.GM.GJ.GetPlayer(i));
			}
		}
	}
}
