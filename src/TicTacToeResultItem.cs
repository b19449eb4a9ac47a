/*
 * Fills one tic-tac-toe result row. Init does nothing; instead SetScore is called with the player
 * data, and the row's position in its grid plus one gives the player whose rank is read.
 */
using UnityEngine;
using DRAVOVIA.Game.UI;
using TeldaDor;
using DRAVOVIA.Game;
using DRAVOVIA.Game.TicTacToe;

    public class TicTacToeResultItem : BaseGameResultScoreItem
    {

        public UILabel ScoreLabel;
        public UILabel GameStatsLabel;

        public GameObject crownObject;

        TicTacToeGameController TicTacToeGtl {
            get{
				return GM.GJ.GameCtl.GetComponent<TicTacToeGameController>();
			}
            
        }

        void Start()
        {
        }

		public override void Init (DRAVOVIA.Game.GBPlayer player)
		{

		}

        public void SetScore(TicTacToePlayer player)
        {
            UIGrid ownGrid = GetComponentInParent<UIGrid>();
            int index = ownGrid.GetIndex(transform);

            ScoreLabel.text = player.Score.ToString();

            GameStatsLabel.text = string.Empty;

            // With only one player, just the score shows: there is no crown and no stats text.
            if (GM.GJ.PlayerCount == 1)
            {
                crownObject.SetActive(false);
                return;
            }

			ShowCrown(GM.GJ.GetPlayer(index + 1).GBResult.Rank);

			// Rank 0 is checked last, so DRAW replaces Line Complete.
			if (player.BingoWinner) {

			
				GameStatsLabel.text = "Line Complete";
			}

			if (GM.GJ.GetPlayer(index + 1).GBResult.Rank == 0) { // Draw
				
				GameStatsLabel.text = "DRAW";
			}


		}

        


        private void ShowCrown(int result)
        {
			if (result == 1) {
			
				crownObject.SetActive (true);		
			}
			else {

				crownObject.SetActive (false);			
			}
        }
    }
