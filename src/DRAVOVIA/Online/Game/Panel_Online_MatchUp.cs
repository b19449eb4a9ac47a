/*
 * Shows the match-up screen before an online game starts. Start marks the game as online, plays
 * the match-up sound, sets the title from the game mode and fills both player items, then
 * schedules StartOnlineGame after a delay. For non-practice games it registers for the
 * "game.win.num.back" reply and requests the win record against the rival. That reply is handled
 * by game_win_num_back_Callback, which stores both win counts and slides the two labels into view.
 * StartOnlineGame hands control to the online game controller's GUI and closes this panel.
 */
using static Conster;

using LitJson;

using TeldaDor;
using static TeldaDor.GameJudge;

using UnityEngine;

namespace DRAVOVIA.Online.Game {
    public class Panel_Online_MatchUp : AirPanel
    {
        public OnlinePlayerVSItem[] _PlayerItems;
		public UILabel _lab_Title;
		public UILabel[] winCount;
		/// <summary>
		/// Horizontal local offset for the win-count labels: the first label moves to minus this
		/// value and the second to plus this value.
		/// </summary>
		public int _Showposition=268;
		
        void Start ()
        {
            GM.GJ.OnlineGame = true;
            GM.Sound.PlaySE(SE.Channel.Online_MatchUp, true);
			if (!GM.GJ.IsOnlinePractice)
			{
				// The rival id is whichever of players 1 and 2 is not the local user: player 1's
				// id is used unless it matches the local id, in which case player 2's is used.
				string dranetecId = GM.GJ.GetPlayer(1).PlayerEntiy.dranetecId;
				if (GM.GJ.GetPlayer(1).PlayerEntiy.dranetecId.Equals(GM.DBM.DranetecId))
				{
					dranetecId = GM.GJ.GetPlayer(2).PlayerEntiy.dranetecId;
				}
				if (!GM.GJ.IsOnlinePractice)
				{
					GM.NM.OnlineNet.Reg_Callback("game.win.num.back", base.gameObject, true);
					GM.NM.OnlineNet.GetWinRecord(dranetecId, (int)GM.GJ.OnlineGameIndex);
				}
			}
			if (GM.GJ.IsOnline01)
			{
				// With no stored "ZeroOneScore" the default is 701, and any value other than 501
				// or 301 also shows the 701 title.
				int configur = GM.GJ.GetConfigur<int>("ZeroOneScore", 701);
				if (configur == 501)
				{
					_lab_Title.text = "01 GAME 501";
				}
				else if (configur == 301)
				{
					_lab_Title.text = "01 GAME 301";
				}
				else
				{
					_lab_Title.text = "01 GAME 701";
				}
			}
			else if (GM.GJ.IsOnlineCR)
			{
				_lab_Title.text = "STANDARD CR.";
			}
			else if (GM.GJ.IsOnlinePractice)
			{
				// Game ids outside 103–106 leave the title label as it was.
				switch (GM.DBM.CurrentGameId)
				{
				case 103:
					_lab_Title.text = "COUNT UP";
					break;
				case 104:
					_lab_Title.text = "CR.COUNT UP";
					break;
				case 105:
					_lab_Title.text = "HALF IT";
					break;
				case 106:
					_lab_Title.text = "SHOOT FORCE";
					break;
				}
			}
			_PlayerItems[0].Init(GM.GJ.GetPlayer(1).PlayerEntiy);
			_PlayerItems[1].Init(GM.GJ.GetPlayer(2).PlayerEntiy);
            GM.NM.OnlineNet.MakeGameRecord(0);
			// If the video connection is not logged in yet, video is initialised when either side
			// has a camera open, and the game waits 7 seconds instead of 4.
			if (!GM.NM.OnlineVideoNet.Logined)
			{
				if (GM.NM.OnlineNet.IsCameraOpened || GM.NM.OnlineNet.Rival.IsCameraOpened)
				{
					GM.NM.OnlineVideoNet.Init();
				}
				Invoke("StartOnlineGame", 7f);
			}
			else
			{
				Invoke("StartOnlineGame", 4f);
			}
			GM.LEDController.MatchUp();
		}

		private void game_win_num_back_Callback(JsonData data)
		{

			// The server reports counts from the local player's view, so selfWinNum goes to
			// whichever player slot holds the local user and rivalWinNum to the other.
			if (GM.GJ.GetPlayer(1).PlayerEntiy.dranetecId.Equals(GM.DBM.CurrentPlayer.dranetecId))
			{
				GM.GJ.GetPlayer(1).WinCount = (int)data["data"]["selfWinNum"];
				GM.GJ.GetPlayer(2).WinCount = (int)data["data"]["rivalWinNum"];
			}
			else
			{
				GM.GJ.GetPlayer(2).WinCount =  (int)data["data"]["selfWinNum"];
				GM.GJ.GetPlayer(1).WinCount =  (int)data["data"]["rivalWinNum"];
			}
			ShowWinCountLabel(GM.GJ.GetPlayer(1).WinCount,GM.GJ.GetPlayer(2).WinCount);
		}
		
		//显示战绩
		public void ShowWinCountLabel(int p1,int p2)
		{
			
			// The labels are updated only when exactly two are assigned, the first for player 1
			// and the second for player 2.
			if(winCount.Length==2)
			{
				for(var i=0;i<2;i++)
				{
					float pos=0;
					if(i==0)
					{
						winCount[i].text=p1.ToString()+"wins";
						// With the default of 268, player 1's label moves to local x = -268 and
						// player 2's to x = 268, each after a 2.5 s delay and over 0.5 s.
						pos=(_Showposition)*-1;
					}
					else
					{
						winCount[i].text=p2.ToString()+"wins";
						pos=_Showposition;
					}
					GameObject g=winCount[i].gameObject;
					iTween.MoveTo(g,iTween.Hash("delay",2.5f,"x",pos,"time",0.5f,"easetype",iTween.EaseType.easeOutBack,"islocal",true));
				}
			}
		}
		
        private void StartOnlineGame()
        {
            GM.GJ.GameCtl.GetComponent<Online_GameControllor>().GUIController.GameOn();
            Close();
        }
    }
}
