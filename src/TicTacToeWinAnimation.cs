/*
 * Shows the winner. Start hides the winner panel, and Invoke shows it one second later;
 * PlayerDataSet fills in the name and portrait.
 */
using UnityEngine;
using TeldaDor.NGUI;
using TeldaDor;

using DRAVOVIA.Game.UI;

public class TicTacToeWinAnimation : MonoBehaviour {

			public URLTexture _Portrait;
			public GameObject _WinPlayer;
			public Texture2D[]		_DefaultPortraits;
			public UILabel _Name;

		void Start ()
		{
		Log.i("open start");
		_WinPlayer.SetActive(false);
		Invoke("OpenPlayer",1f);
		}
		
		public void PlayerDataSet(PlayerEntity info)
		{
		     Log.i("open PlayerDataSet");
			 _Name.text = info.nickname;

			if (!string.IsNullOrEmpty(info.imagePass))
			
			{
				
			_Portrait.LoadPic(info.imagePass);
			}
			else
			if (!GM.GJ.GameCtl._FakeTest)
			{
				
				// The default portrait index starts from the current player index and is replaced
				// by entryPlayerId outside animal games.
				int playerIndex = GM.GJ.CurrentPlayerIndex;
				
				if (!GM.GJ.AnimalGame)
				{ 
					
					playerIndex = info.entryPlayerId;                             
				}
				
				_Portrait.LoadPic(_DefaultPortraits[playerIndex]);
			}

		}

		public void OpenPlayer()
		{
		_WinPlayer.SetActive(true);
		}
			
}
