/*
 * Shows the labels of the darts thrown in a turn on the normal board panel. Offline games and
 * online practice always use the _Darts labels. Other online games switch between the _Default and
 * _Premium groups by PrefsUtil.RealTimeStatsEnable, and GetDart returns the label from _Darts or
 * _Pre_Darts to match. Clean resets every label, and Refresh writes one dart's text and colour
 * according to its area.
 */
namespace DRAVOVIA.Game.UI.Nomal
{
    using System;
    using UnityEngine;
    using static TeldaDor.GameJudge;
    using TeldaDor;
    using DRAVOVIA;

	/// <summary>
	/// 【ノーマル】ダーツボード
	/// </summary>
	public class Panel_Game_Dartsboard : BaseGameDartsboard
    {
		[SerializeField]
		public GameObject[] _Darts;

        [SerializeField]
        public GameObject[] _Pre_Darts;

        public GameObject _Default;
        public GameObject _Premium;
        public bool ActiveFlag;

        /// <summary>
        /// index is 1-based: GetDart reads element index-1, so dart 1 is element 0.
        /// </summary>
        private void SetDart(int index, Color co, string dart)
		{
			GetDart(index).GetComponent<UILabel>().color = co;
			GetDart(index).GetComponent<UILabel>().text = dart;
		}

		public override void Init()
		{
			// Clean runs first so the labels are reset even when the method returns early for
			// offline play; the group switch below happens only in online games that are not
			// practice.
			Clean();
			//オンラインではない
			if (!GM.GJ.OnlineGame || GM.GJ.IsOnlinePractice)
			{
				//文句なし
				return;
			}
			_Default.SetActive(false);
			_Premium.SetActive(false);

            if (!PrefsUtil.RealTimeStatsEnable)
			{
				//default
				_Default.SetActive(true);
			}
			else
			{
				//premium
				_Premium.SetActive(true);
			}
		}

		public override GameObject GetDart(int index)
		{
			if (!GM.GJ.OnlineGame || GM.GJ.IsOnlinePractice)
			{
				//文句なし
				return _Darts[index-1].gameObject;
			}
            if (!PrefsUtil.RealTimeStatsEnable)
			{
				//default
				return _Darts[index-1].gameObject;
			}
			else
			{
				//premium
				return _Pre_Darts[index-1].gameObject;
			}
		}

		public override void Clean()
		{
			if (!GM.GJ.OnlineGame || GM.GJ.IsOnlinePractice)
			{
				//文句なし
				for (int i = 1; i <= _Darts.Length; i++)
				{
					SetDart(i, Color.white, "-----" + i + "-----");
				}
				return;
			}

            // Default labels show a placeholder with their number, for example -----2----- for
            // dart 2, while premium labels are emptied.
            if (!PrefsUtil.RealTimeStatsEnable)
			{
				//default
				for (int i = 1; i <= _Darts.Length; i++)
				{
					SetDart(i, Color.white, "-----" + i + "-----");
				}
			}
			else
			{
				//premium
				for (int i = 1; i <= _Pre_Darts.Length; i++)
				{
					SetDart(i, Color.white, string.Empty);
				}
			}
		}

        public override void Refresh(int index, string key)
        {
            Color co = Color.white;
			string dart = GM.GJ.GetDart(key);
			// Colours by area: yellow for single bull, blue for double bull, white for singles and
			// -, green for doubles, and red for trebles and OUT.
			if (GM.GJ.GBDartsAreaDic[key] == DartsAreaNames.Single_Bull)
			{
				co = Color.yellow;
                // With real-time stats on and ActiveFlag set, bulls are shortened to SB and DB,
                // and a lone - is shown as the full-width mark ー.
                if (PrefsUtil.RealTimeStatsEnable && ActiveFlag)
				{
					dart = "SB";
				}
			}
			else if (GM.GJ.GBDartsAreaDic[key] == DartsAreaNames.Double_Bull)
			{
				co = Color.blue;
                if (PrefsUtil.RealTimeStatsEnable && ActiveFlag)
				{
					dart = "DB";
				}
			}
            else if (dart.Contains("S") || dart.Contains("-"))
            {
                if (PrefsUtil.RealTimeStatsEnable && ActiveFlag && dart == "-")
                {
                    dart = "ー";
                }
                co = Color.white;
            }
			else if (dart.Contains("D"))
			{
				co = Color.green;
			}
            else if (dart.Contains("T"))
			{
				co = Color.red;
			}
            else if (dart == "OUT")
            {
                co = Color.red;
            }

            SetDart(index, co, dart);
        }
    }
}
