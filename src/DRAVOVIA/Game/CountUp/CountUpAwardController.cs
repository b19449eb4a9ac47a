/*
 * Award controller for the count-up game that adds a low-ton check to the normal award controller.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldaDor;

namespace DRAVOVIA.Game.CountUp
{
	/// <summary>
	/// カウントアップ系の素ののゲームで使用するアワードのコントローラー
	/// </summary>
	public class CountUpAwardController : NomalAwardControllor
	{
		public bool ChangeLowton;
		protected override void Start()
		{
			base.Start();
		}
		
		/// <summary>
		/// ロートンアワード
		/// </summary>
		public void SetLowTonAward(int playerIndex, int roundCount, bool flag)
		{
			if (flag == false)
			{
				return;
			}
			
			// Reads the keys the player hit in that round. The award is added only when the flag
			// is set, LowTon accepts these keys and the inherited _Use_LowTon switch is on.
			List<string> pointWordList = TeldaDor.GM.GJ.GetPlayer(playerIndex).GetKeys(roundCount);
			
			if (LowTon(pointWordList) == true && _Use_LowTon == true)
			{
				AddAward(playerIndex, BaseAwardControllor.AwardType.LowTon);
				Log.i("add Lowton");
			}
		}
	}
}
