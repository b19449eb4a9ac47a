/*
 * Fills one result-screen row for a player: score, MPR, award cells and the winner crown. SetScore
 * works out which player the row belongs to from its own position in the parent UIGrid and reads
 * that player's award counts from the award GUI. It stores each name and count by award id through
 * AddAward, then ShowAward adds one cell per stored id, in id order.
 */
using System.Collections.Generic;
using UnityEngine;
using DRAVOVIA.Game;
using TeldaDor;

namespace DRAVOVIA.Game.UI.CricketCountUp
{
    /// <summary>
    /// 積分板項目.
    /// </summary>
    public class CricketCountUpResultScoreItem : BaseGameResultScoreItem
    {
        /// <summary>
        ///  分數
        /// </summary>
        public UILabel scoreLabel;

        /// <summary>
        ///  MPR
        /// </summary>
        public UILabel pprLabel;

        /// <summary>
        /// 10秒內完成/花費最少回合數達成獲獎
        /// </summary>
        public UIGrid awardGrid;

		/// <summary>
		/// 獎牌前置
		/// </summary>
		public GameObject awardCellPrefab;

		/// <summary>
		/// 皇冠物件
		/// </summary>
		public GameObject crownObject;

		/// <summary>
		/// Indexed by award id. A null name means the award was not recorded, and ShowAward skips
		/// it.
		/// </summary>
		private string[] awardNameArray = new string[16];
		private string[] awardCountArray = new string[16];

		/// <summary>
		/// Display names by award id; index 0 holds a placeholder.
		/// </summary>
		private static string[] awardNameType = new string[] {
			"-", "3 IN THE BLACK" , "TON80" , "3 IN A BED", "WHITE HORSE", "HAT TRICK",
			"HIGH TON", "LOW TON", "D BULL", "S BULL", "9COUNT", "8COUNT", "7COUNT", "6COUNT", "5COUNT"
		
		};


        void Start()
        {

        }


        public override void Init(GBPlayer player)
        {
            //承襲後引敷
        }

        public void SetScore(CricketCountUpGBPlayer player, bool showmpr = true)
        {
            UIGrid parenGrid = this.GetComponentInParent<UIGrid>();
            // The row's zero-based grid index plus 1 gives the player number, so row 0 shows
            // player 1.
            int idx = parenGrid.GetIndex(this.transform);

            scoreLabel.text = player.Score.ToString();

            // Hiding only sets the label's alpha to 0; its text is still written.
            if (showmpr == false)
            {
                pprLabel.alpha = 0;
            }
            pprLabel.text = player.MPRPersent.ToString("F");
            // A NaN MPR, for example from 0 divided by 0, formats as "NaN" and is shown as 0.00
            // instead.
            if (pprLabel.text == "NaN")
            {
                pprLabel.text = "0.00";
            }
			Dictionary<int, int> countDictionary = GM.GJ.GameCtl.GUI.Award.GetAllAwardCounts(idx + 1);

			foreach (KeyValuePair<int, int> entry in countDictionary)
			{
				AddAward(entry.Key, entry.Value); //新增獲得獎項數量
			}
			ShowAward(); //顯示獲得的獎牌

			awardGrid.Reposition();//Reposition the grid of generated awards.


            //如果為單人遊戲,不顯示皇冠

            if (GM.GJ.PlayerCount == 1)
            {
                crownObject.SetActive(false);
            }
            else
            {
                ShowCrown(GM.GJ.GetPlayer(idx + 1).GBResult.Rank);
                
            }
            
        }

		private void AddAward(int award, int count)
		{
			// Award ids 8 and 9 ("D BULL" and "S BULL" in awardNameType) and zero counts are left
			// out.
			if (award == 9 || award == 8 || count == 0) { return; }
			awardNameArray[award] = awardNameType[award].ToString();
			awardCountArray[award] = count.ToString();
		}

		private void ShowAward()
		{
			for (int i = 0; i < 16; i++)
			{
				if (awardNameArray[i] == null)
				{
					continue;
				}
				GameObject awardCell = NGUITools.AddChild(awardGrid.gameObject, awardCellPrefab);
				ResultAwardCell cell = awardCell.GetComponent<ResultAwardCell>();
				Log.i("award" + awardNameArray[i] + "count" + awardCountArray[i]);
				cell.Title = awardNameArray[i];
				cell.Score = awardCountArray[i];
			}
		}

		private void ShowCrown(int result)
        {
            // Only rank 1 shows the crown; single-player games hide it before this is called.
            if (result == 1)
            {
                crownObject.SetActive(true);
            }
            else
            {
                crownObject.SetActive(false);
            }
		} 		
	}
}
