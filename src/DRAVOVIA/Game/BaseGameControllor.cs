/*
 * Drives one game through events. Start fixes three throws per turn, optionally injects fake
 * players, subscribes its handlers and initializes the GUI, and only then starts the game. Bull
 * hits add DBull or SBull awards for the current player, and a reversed round removes the same
 * awards key by key. The end of a turn or of the game records awards for the current round's keys.
 * The GUI controller is found by a scene search on first use and cached.
 */
using DRAVOVIA.Game.UI;
using TeldaDor;
using System.Collections.Generic;
using UnityEngine;

namespace DRAVOVIA.Game
{
    /// <summary>
    /// ゲームコントローラーベース
    /// </summary>
    public class BaseGameControllor : MonoBehaviour
    {
        /// <summary>
        /// Debug
        /// </summary>
        public bool _FakeTest;
        /// <summary>
        /// Used only when _FakeTest is true; a value of 0 or less adds no players.
        /// </summary>
        public int _FakePlayerCount = 1;
        private BaseGameGUIControllor mGuiManager;

        protected int mGameCode;

        public int GameCode
        {
            get { return mGameCode; }
        }

        protected virtual void Start()
        {
            GM.GJ.MaxThrow = 3;
            ReadyFakePlayers();
            GM.GJ.OnGameStart += OnGameStart;
            GM.GJ.OnGameOver += OnGameOver;
            GM.GJ.OnGameRestart += OnGameRestart;
            GM.GJ.OnBoardHit += OnBoardHit;
            GM.GJ.OnTurnFinish += OnTurnFinish;
            GM.GJ.OnRoundReverse += OnRoundReverse;
            GUI.Init();
            // Called last, after every handler is attached and the GUI is initialized.
            GM.GJ.StartGame();
        }

        protected virtual void OnGameStart()
        {
            GM.DBM.StartGame();
            // The start sound plays only in offline games, and restarts follow the same rule.
            if (!GM.GJ.OnlineGame)
            {
                GM.Sound.PlaySE(SE.Channel.GAME_START, true);
            }
        }

        protected virtual void OnGameRestart()
        {
            if (!GM.GJ.OnlineGame)
            {
                GM.Sound.PlaySE(SE.Channel.GAME_START, true);
            }
        }

        protected virtual void OnGameOver()
        {
            // Awards for the final round are recorded here before FinishGame is called.
            GUI.Award.RecordAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound));
            GM.DBM.FinishGame();
        }

        protected virtual void OnBoardHit(int round, int gThrow, string key)
        {
            // Only the two bull areas give awards here; any other area adds nothing.
            if (GM.GJ.GetAreaName(key) == GameJudge.DartsAreaNames.Double_Bull)
            {
                GUI.Award.AddAward(GM.GJ.CurrentPlayerIndex, BaseAwardControllor.AwardType.DBull);
            }
            else if (GM.GJ.GetAreaName(key) == GameJudge.DartsAreaNames.Single_Bull)
            {
                GUI.Award.AddAward(GM.GJ.CurrentPlayerIndex, BaseAwardControllor.AwardType.SBull);
            }
        }

        protected virtual void OnTurnFinish()
        {
            // Returns once the game is over, leaving the last round's recording to OnGameOver.
            if (GM.GJ.IsOver)
            {
                return;
            }
            GUI.Award.RecordAward(GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound));
        }

        protected virtual void OnRoundReverse(List<string> keys)
        {
            foreach (string key in keys)
            {
                // Null keys are skipped, and each remaining key undoes one bull award, mirroring
                // OnBoardHit.
                if (key != null)
                {
                    if (GM.GJ.GetAreaName(key) == GameJudge.DartsAreaNames.Double_Bull)
                    {
                        GUI.Award.RemoveAward(GM.GJ.CurrentPlayer, BaseAwardControllor.AwardType.DBull);
                    }
                    else if (GM.GJ.GetAreaName(key) == GameJudge.DartsAreaNames.Single_Bull)
                    {
                        GUI.Award.RemoveAward(GM.GJ.CurrentPlayer, BaseAwardControllor.AwardType.SBull);
                    }
                }
            }
        }

        public BaseGameGUIControllor GUI
        {
            get
            {
                // If no controller is in the scene, the field stays null and the search repeats on
                // the next access.
                if (mGuiManager == null)
                {
                    mGuiManager = FindObjectOfType(typeof(BaseGameGUIControllor)) as BaseGameGUIControllor;
                }
                return mGuiManager;
            }
        }

        protected virtual void ReadyFakePlayers()
        {
            if (!_FakeTest || _FakePlayerCount <= 0)
            {
                return;
            }

            List<GBPlayer> fakePlayers = new List<GBPlayer>();
            for (int i = 0; i < _FakePlayerCount; i++)
            {
                // With two fake players, the ids are "0090" and "0091" and the names are "fake
                // player0" and "fake player1".
                PlayerEntity playerEntity = new PlayerEntity("009" + i, "fake player" + i, null);
                GBPlayer fakePlayer = new GBPlayer(playerEntity);
                fakePlayers.Add(fakePlayer);
            }
            GM.GJ.ReadyPlayers(fakePlayers);
        }
    }

}
