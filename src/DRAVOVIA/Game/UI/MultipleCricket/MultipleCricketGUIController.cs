/*
 * Drives the screen, sound and LED feedback for a multiple-cricket darts game by reacting to
 * game-judge events: board hits, turn end, player and round changes, round reversal and game over.
 * For each round the target text comes from the game controller's GameTarget list at CurrentRound
 * - 1. SetMultipleTarget turns that text into highlighted board areas, a stored LED pattern and
 * the "THROW AT" label. LED target display is deferred through Unity's Invoke of "ShowLEDTarget",
 * and any pending call is cancelled before a new one is scheduled so only one stays queued.
 * mPlayerIndex and mRoundIndex keep the player and round shown before a change, so OnPlayerChange
 * can finish the outgoing player's boards before it switches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Game;
using DRAVOVIA.Game.UI;
using DRAVOVIA.Game.CricketCountUp;
using DRAVOVIA.Game.MultipleCricket;
using DRAVOVIA.Game.UI.CricketCountUp;
using DartsAreaNames = TeldaDor.GameJudge.DartsAreaNames;

namespace DRAVOVIA.Game.UI.MultipleCricket
{
	public class MultipleCricketGUIController : BaseGameGUIControllor
	{
		#region Inspector

		/// <summary>
		/// Set by SetMultipleTarget to "THROW\nAT " followed by the target text, e.g. "THROW\nAT
		/// 20".
		/// </summary>
		public UILabel	_ThrowAtLabel;

		/// <summary>
		/// 1-based index of the player the boards last showed. It is set to 1 in InitShow and moved
		/// to the current player only after OnPlayerChange has refreshed the outgoing player.
		/// OnRoundReverse uses it as mPlayerIndex - 1 into a zero-based list.
		/// </summary>
		private int			mPlayerIndex;
		/// <summary>
		/// Round the boards last showed, updated together with mPlayerIndex. OnRoundChange and
		/// OnPlayerChange read it before it is updated.
		/// </summary>
		private int			mRoundIndex;

		#endregion

		#region Inspector

		public MultipleCRCenterScore 		_CenterScore;
		public OnlineBoard					_TargetBoard;
		public UITexture					_BackGround;
		/// <summary>
		/// Tint for the target board and background after a miss; _DefaultColor is restored by
		/// ResetColor 0.3 s later.
		/// </summary>
		public Color						_MissColor;
		public Color						_DefaultColor;

		public GameObject					_BullHitAnimation;
		public GameObject					_TripleHitAnimation;
		public GameObject					_TargetHitAnimation;
		/// <summary>
		/// Only element 0 is used, as the parent for both triple and bull effects.
		/// </summary>
		public GameObject[]					_TripleAnimationSpawn;
		/// <summary>
		/// Last triple or bull effect. It is destroyed before a new one spawns, so at most one is
		/// alive at a time.
		/// </summary>
		private GameObject					mTripleEffect;
		public GameObject					_TargetAnimationSpawn;
		/// <summary>
		/// Last target-hit effect, replaced in the same way on each scoring hit.
		/// </summary>
		private GameObject					mTargetEffect;

		/// <summary>
		/// Looks up the controller on GM.GJ.GameCtl on first use and caches it; the lookup repeats
		/// only while the cache reads as null.
		/// </summary>
		private MultipleCricketGameController		_MultipleCricketGtl
		{
			get
			{
				if( mMultipleCricketGtl == null )
				{
					mMultipleCricketGtl = GM.GJ.GameCtl.GetComponent<MultipleCricketGameController>();
				}
				return mMultipleCricketGtl;
			}
		}
		private MultipleCricketGameController		mMultipleCricketGtl;
		#endregion

		#region proterties

		/// <summary>
		/// Casts the base ScoreBoard to the multiple-cricket board once and caches it, so
		/// RefreshScore can be called.
		/// </summary>
		private MultipleCricketScoreBoard		_ScoreBoard
		{
			get
			{
				if( mScoreBoard == null )
				{
					mScoreBoard = ScoreBoard.GetComponent<MultipleCricketScoreBoard>();
				}
				return mScoreBoard;
			}
		}
		private MultipleCricketScoreBoard		mScoreBoard;
		
		#endregion

		#region Lifecycle

		/// <summary>
		/// Resets the display for a fresh game: clears the target board, shows the current round's
		/// target, selects that round on the darts board and starts the indices at player 1, round
		/// 1. The center score shows "0" with the first-throw bonus.
		/// </summary>
		public void InitShow()
		{
			_TargetBoard.HideAllChild( _DefaultColor );
			_BackGround.color = _DefaultColor;

			SetMultipleTarget( _MultipleCricketGtl.GameTarget[ GM.GJ.CurrentRound - 1 ] );
			DartsBoard.GetComponentInChildren<MultipleCRDartsBoard>().SelectTarget( GM.GJ.CurrentRound );
		
			mPlayerIndex = 1;
			mRoundIndex = 1;
			ShowScore( "0", 1, false );
		}

		public override void Init()
		{
			base.Init();
			Award.GetComponentInChildren<CricketCountUpAwardController>().Reset();
		}

		/// <summary>
		/// ShowTarget is scheduled by name 1.5 s after start.
		/// </summary>
		public override void OnGameStart()
		{
			base.OnGameStart();
			PlayerBoard.Reset();
			ScoreBoard.Reset();
			StartBGM();
			Invoke( "ShowTarget", 1.5f );
		}

		/// <summary>
		/// Undoes what ShowResult did: re-enables the play boards, then hides and clears the result
		/// board before resetting the boards and music.
		/// </summary>
		public override void OnGameRestart()
		{
			base.OnGameRestart();
			NGUITools.SetActive( DartsBoard.gameObject, true );
			NGUITools.SetActive( PlayerBoard.gameObject, true );
			NGUITools.SetActive( ScoreBoard.gameObject, true );
			NGUITools.SetActive( ResultBoard.gameObject, false );
			ResultBoard.Clean();
			DartsBoard.Clean();
			ScoreBoard.Reset();
			PlayerBoard.Reset();

			StartBGM();
			Invoke("ShowTarget", 1.5f);
		}

		private void StartBGM()
		{
			GM.Sound.PlayBGM( BGM.Channel.MultipleCR );
		}

		private void StopBGM()
		{
			GM.Sound.StopBGM();
		}
		#endregion


		#region Game function
		/// <summary>
		/// The key argument is only passed to the base class. It is then replaced by the
		/// controller's hit-area key, which drives every refresh, effect and animation below.
		/// </summary>
		public override void OnBoardHit( int round, int gThrow, string key )
		{
			base.OnBoardHit(round, gThrow, key);

			// Read before the boards refresh and shown on the player board for this hit.
			int originalScore = _MultipleCricketGtl.GetPlayerScore(GM.GJ.CurrentPlayerIndex);

			key = _MultipleCricketGtl.GetHitArea_CricketCountUp(round, gThrow);
			ScoreBoard.Refresh( round, GM.GJ.CurrentPlayer );
			_ScoreBoard.RefreshScore( round, _MultipleCricketGtl.GetCricketCountUpGBPlayer(GM.GJ.CurrentPlayerIndex), key );
			PlayerBoard.Refresh( GM.GJ.CurrentPlayerIndex, originalScore.ToString() );
			PlayMultipleCR_Effect( key );
			ShowScore( _MultipleCricketGtl.GetScore, gThrow, true );

			// A dart whose text contains "BULL" selects the bull effect when the throw is not a
			// triple.
			if( GM.GJ.GetDart( key ).Contains("BULL") == true )
			{
				TargetHitAnimation( true );
			}
			else
			{
				TargetHitAnimation(false);
			}

			// After throws 1 and 2 the LED target comes back 1.5 s later, and a newer hit restarts
			// the timer. After the third throw, OnTurnFinish takes over scheduling.
			if( gThrow < 3 )
			{
				if( this.IsInvoking( "ShowLEDTarget" ) == true )
				{
					CancelInvoke("ShowLEDTarget");
				}
				Invoke( "ShowLEDTarget", 1.5f );
			}
		}

		/// <summary>
		/// Sets the award controller's player and round, then ShowAward reports through gainAward
		/// whether an award plays. With an award, the BGM is muted and restored 7 s later, the
		/// change-player object appears after 1 s and the LED target returns after 8.5 s. Without
		/// one, these happen at 0 s and 1.5 s. If the game is over, the change-player object is
		/// hidden again.
		/// </summary>
		public override void OnTurnFinish ()
		{
			bool gainAward = false;

			PlayerBoard.Refresh( mPlayerIndex, _MultipleCricketGtl.GetPlayerScore( mPlayerIndex ).ToString() );
			Award.GetComponentInChildren<CricketCountUpAwardController>().mPlayerIndex = GM.GJ.CurrentPlayerIndex;
			Award.GetComponentInChildren<CricketCountUpAwardController>().mRoundIndex = GM.GJ.CurrentRound;
			Award.ShowAward( GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out gainAward);
			_ScoreBoard.RefreshScore( GM.GJ.CurrentRound, _MultipleCricketGtl.GetCricketCountUpGBPlayer(GM.GJ.CurrentPlayerIndex), string.Empty);

			if( IsInvoking ("ShowLEDTarget") == true )
			{
				CancelInvoke("ShowLEDTarget");
			}

			if( gainAward == true )
			{
				GM.Sound.BGMVolumeChange( 0f );
				Invoke( "VolumeUp", 7f );
				ShowChangePlayerObjec( 1f );
				Invoke( "ShowLEDTarget", 8.5f );
			}
			else
			{
				ShowChangePlayerObjec(0.0f);
				Invoke( "ShowLEDTarget", 1.5f);
			}

			if( GM.GJ.IsOver == true )
				HideChangePlayerObject();
		}

		private void VolumeUp()
		{
			GM.Sound.BGMVolumeChange( 1f );
		}

		/// <summary>
		/// Cancels a pending VolumeUp and restores the volume at once, so hiding an award early
		/// cannot leave the BGM muted.
		/// </summary>
		public override void HideAnimation()
		{
			if( IsInvoking("VolumeUp") == true )
			{
				CancelInvoke( "VolumeUp" );
			}
			VolumeUp();
			base.HideAnimation();
		}

		/// <summary>
		/// The order of steps matters. The player and score boards are first refreshed for the
		/// outgoing player, using the old mPlayerIndex and mRoundIndex. The indices then move to
		/// the current player, and the boards, center score and darts board are redone for them.
		/// The LED target waits 3 s for the change-player board.
		/// </summary>
		public override void OnPlayerChange()
		{
			base.OnPlayerChange ();
			SetMultipleTarget( _MultipleCricketGtl.GameTarget[ GM.GJ.CurrentRound - 1 ] );
			PlayerBoard.Refresh( mPlayerIndex, _MultipleCricketGtl.GetPlayerScore( mPlayerIndex ).ToString() );
			_ScoreBoard.RefreshScore( mRoundIndex, _MultipleCricketGtl.GetCricketCountUpGBPlayer( mPlayerIndex ), string.Empty );

			mPlayerIndex = GM.GJ.CurrentPlayerIndex;
			mRoundIndex = GM.GJ.CurrentRound;
			GBPlayer	player = GM.GJ.CurrentPlayer;

			ShowScore( "0", 1, false );
			
			PlayerBoard.ActivePlayer( GM.GJ.CurrentPlayerIndex );
			PlayerBoard.Refresh( mPlayerIndex, _MultipleCricketGtl.GetPlayerScore( mPlayerIndex ).ToString() );
			DartsBoard.Clean();
			_ScoreBoard.RefreshScore( GM.GJ.CurrentRound, _MultipleCricketGtl.GetCricketCountUpGBPlayer( GM.GJ.CurrentPlayerIndex ), string.Empty );
			PlayerChangeBoard.ShowUp( player );

			if( this.IsInvoking( "ShowLEDTarget" ) == true )
			{
				CancelInvoke("ShowLEDTarget");
			}
			Invoke( "ShowLEDTarget", 3f);
		}

		/// <summary>
		/// The score board is refreshed with mRoundIndex, which still holds the round recorded at
		/// the last player change.
		/// </summary>
		public override void OnRoundChange()
		{	
			base.OnRoundChange();
			DartsBoard.GetComponentInChildren<MultipleCRDartsBoard>().SelectTarget( GM.GJ.CurrentRound );
			RoundChangeBoard.ShowUp( GM.GJ.CurrentRound, GM.GJ.FinalRound );
			_ScoreBoard.RefreshScore( mRoundIndex, _MultipleCricketGtl.GetCricketCountUpGBPlayer( GM.GJ.CurrentPlayerIndex ), string.Empty );
		}

		/// <summary>
		/// Shows the score from GetReverseScore for the current round, read from the zero-based
		/// player list. For example, mPlayerIndex 2 reads element 1. It then rolls back the award
		/// and clears the darts board.
		/// </summary>
		public override void OnRoundReverse( List<string> keys )
		{
			base.OnRoundReverse( keys );
			SetMultipleTarget( _MultipleCricketGtl.GameTarget[ GM.GJ.CurrentRound - 1 ] );
			int playerscore = _MultipleCricketGtl.multipleCricketGBplayer[ mPlayerIndex - 1 ].GetReverseScore( GM.GJ.CurrentRound );
			ShowScore( "0", 1, false );
			Award.ReverseAward( GM.GJ.CurrentPlayer, GM.GJ.CurrentRound );
			DartsBoard.Clean();
			PlayerBoard.Refresh( GM.GJ.CurrentPlayerIndex, playerscore.ToString() );
			_ScoreBoard.RefreshScore( GM.GJ.CurrentRound, _MultipleCricketGtl.GetCricketCountUpGBPlayer( GM.GJ.CurrentPlayerIndex ), string.Empty );
		}

		/// <summary>
		/// Chooses the timing of the finish animation and the result screen from the award state.
		/// </summary>
		public override void OnGameOver()
		{
			base.OnGameOver ();
			HideChangePlayerObject();
			bool gainAward = false;
			Award.CheckAward( GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out gainAward);
			// When fewer than three darts were thrown this turn, the end-of-game award check also
			// runs. Its result goes into mPlayCountAward, which can select the middle timing
			// below.
			if( _MultipleCricketGtl.ThrowCount < 3 )
			{
				Award.CheckAward( GM.GJ.CurrentPlayer.GetKeys(GM.GJ.CurrentRound), out gainAward);
				Award.GetComponentInChildren<CricketCountUpAwardController>().mPlayCountAward = _MultipleCricketGtl.GameEndAwardCheck( GM.GJ.CurrentPlayerIndex, GM.GJ.CurrentRound );
				_ScoreBoard.RefreshScore( mRoundIndex, _MultipleCricketGtl.GetCricketCountUpGBPlayer( GM.GJ.CurrentPlayerIndex ), string.Empty );
			}

			if( IsInvoking ("ShowLEDTarget") == true )
			{
				CancelInvoke("ShowLEDTarget");
			}

			// An award that was gained or is playing gives a finish animation at 7 s and the
			// result at 14 s. A count award alone gives 3 s and 10 s; otherwise 0 s and 7 s.
			if( gainAward == true || Award.IsPlaying() == true )
			{
				Invoke( "ShowFinishAnimation", 7f );
				Invoke( "ShowResult", 7f + 7f );
			}
			else if( Award.GetComponentInChildren<CricketCountUpAwardController>().mPlayCountAward == true )
			{
				Invoke( "ShowFinishAnimation", 3f );
				Invoke( "ShowResult", 3f + 7f );
			}
			else
			{
				Invoke( "ShowFinishAnimation", 0);
				Invoke( "ShowResult", 7f );
			}
		}

		/// <summary>
		/// Clears IsOver, hides the play boards, ranks the players and shows the result board. Each
		/// result row is then filled, and the result is uploaded last.
		/// </summary>
		public override void ShowResult()
		{
			GM.GJ.IsOver = false;
			GM.Sound.PlaySE( SE.Channel.GAME_FINISH, true );
			NGUITools.SetActive( DartsBoard.gameObject, false );
			NGUITools.SetActive( PlayerBoard.gameObject, false );
			NGUITools.SetActive( ScoreBoard.gameObject, false );
			GM.GJ.GameCtl.GetComponentInChildren<MultipleCricketGameController>().CalculateRank();
			NGUITools.SetActive( ResultBoard.gameObject, true);
			ResultBoard.Refresh();
			List<Transform> result = ResultBoard._Score_Grid.GetChildList();
			// Row i - 1 of the grid receives player i's data, so the first row shows player 1. The
			// row count comes from the grid's children.
			for( int i = 1 ; i <= result.Count ; i++ )
			{
				CricketCountUpResultScoreItem resultScoreBoard = result[ i - 1 ].GetComponent<CricketCountUpResultScoreItem>();
				resultScoreBoard.SetScore( _MultipleCricketGtl.GetCricketCountUpGBPlayer( i ), true );
			}

			PlayerChangeBoard.CloseDown();
			HideOptionMenu();	
			HideCenterScore();
			HideChangePlayerObject();
			GM.NM.GameNet.UploadResult();
		}

		/// <summary>
		/// Shows the award for the given player's keys in the given round and returns whether one
		/// was gained.
		/// </summary>
		public bool CheckAward(int index, int round)
		{
			bool gainAward = false;
			Award.GetComponentInChildren<CricketCountUpAwardController>().mPlayerIndex = index;
			Award.GetComponentInChildren<CricketCountUpAwardController>().mRoundIndex = round;
			Award.ShowAward( GM.GJ.GetPlayer(index).GetKeys(round), out gainAward);
			return gainAward;
		}

		/// <summary>
		/// The BGM stops before the base finish animation runs.
		/// </summary>
		public override void ShowFinishAnimation()
		{
			StopBGM();
			base.ShowFinishAnimation();
		}

		/// <summary>
		/// LED pattern written by SetMultipleTarget and read later by ShowLEDTarget. The target
		/// must therefore be set before the delayed LED call fires.
		/// </summary>
		private string LEDmark;

		/// <summary>
		/// Bonus values per throw shown on the center score: rounds 4 and 8 use the two arrays
		/// below, and every other round uses {1, 2, 3}.
		/// </summary>
		private int[] mBonusarray = new int[] { 1, 2, 3 };
		private int[] mR4bonusarray = new int[] { 2, 4, 6 };
		private int[] mR8bonusarray = new int[] { 3, 6, 9 };

		/// <summary>
		/// Maps the target text to four board areas (two singles, the double, the triple), an LED
		/// pattern and a side for the center score. A text that matches no case leaves four default
		/// enum values and the reset LED pattern.
		/// </summary>
		public void SetMultipleTarget( string Target )
		{
			// Set for 19, 16, 8, 9, 11, 12 and 14, which moves the center score to x = 173 instead
			// of -173.
			bool	movepos = false;
			string aimtarget = "THROW\nAT ";

			// Reset before the switch so a target without its own pattern, such as BULL, does not
			// keep the previous target's pattern.
			LEDmark = "0000000000000000000000000000000000000000";
			DartsAreaNames[] areaNames = new DartsAreaNames[ 4 ];
			switch( Target )
			{
			case "20":
				areaNames = new DartsAreaNames[4] { DartsAreaNames.SingleTwenty_1,
					DartsAreaNames.SingleTwenty_2,
					DartsAreaNames.DoubleTwenty,
					DartsAreaNames.TripleTwenty };
				LEDmark = "0000000000000000000000000000000000000005";
										break;
			case "19":
				movepos = true;
				areaNames = new DartsAreaNames[4] { DartsAreaNames.SingleNineteen_1,
					DartsAreaNames.SingleNineteen_2,
					DartsAreaNames.DoubleNineteen,
					DartsAreaNames.TripleNineteen };
				LEDmark = "0000000000000000000000000000000000000500";
										break;
			case "18":
				areaNames = new DartsAreaNames[4] { DartsAreaNames.SingleEighteen_1,
					DartsAreaNames.SingleEighteen_2,
					DartsAreaNames.DoubleEighteen,
					DartsAreaNames.TripleEighteen };
				LEDmark = "0000000000000000000000000000000000050000";
										break;
			case "17":
				areaNames = new DartsAreaNames[4] { DartsAreaNames.SingleSeventeen_1,
					DartsAreaNames.SingleSeventeen_2,
					DartsAreaNames.DoubleSeventeen,
					DartsAreaNames.TripleSeventeen };
				LEDmark = "0000000000000000000000000000000005000000";
										break;
			case "16":
				movepos = true;
				areaNames = new DartsAreaNames[4] { DartsAreaNames.SingleSixteen_1,
					DartsAreaNames.SingleSixteen_2,
					DartsAreaNames.DoubleSixteen,
					DartsAreaNames.TripleSixteen };
				LEDmark = "0000000000000000000000000000000500000000";
										break;
			case "15":
				areaNames = new DartsAreaNames[4] { DartsAreaNames.SingleFifteen_1,
					DartsAreaNames.SingleFifteen_2,
					DartsAreaNames.DoubleFifteen,
					DartsAreaNames.TripleFifteen };
				LEDmark = "0000000000000000000000000000050000000000";
										break;
			// Single and double bull each appear twice to keep the length at four, so targets[3]
			// is the double bull in triple-out mode.
			case "BULL":
				areaNames = new DartsAreaNames[4] { DartsAreaNames.Single_Bull,
					DartsAreaNames.Single_Bull,
					DartsAreaNames.Double_Bull,
					DartsAreaNames.Double_Bull };
										break;
			case "8":
				movepos = true;
				areaNames = new DartsAreaNames[4] { DartsAreaNames.SingleEight_1,
					DartsAreaNames.SingleEight_2,
					DartsAreaNames.DoubleEight,
					DartsAreaNames.TripleEight };
				LEDmark = "0000000000000005000000000000000000000000";
										break;
			case "9":
				movepos = true;
				areaNames = new DartsAreaNames[4] { DartsAreaNames.SingleNine_1,
					DartsAreaNames.SingleNine_2,
					DartsAreaNames.DoubleNine,
					DartsAreaNames.TripleNine };
				LEDmark = "0000000000000000050000000000000000000000";
										break;
			case "10":
				areaNames = new DartsAreaNames[4] { DartsAreaNames.SingleTen_1,
					DartsAreaNames.SingleTen_2,
					DartsAreaNames.DoubleTen,
					DartsAreaNames.TripleTen };
				LEDmark = "0000000000000000000500000000000000000000";
										break;
			case "11":
				movepos = true;
				areaNames = new DartsAreaNames[4] { DartsAreaNames.SingleEleven_1,
					DartsAreaNames.SingleEleven_2,
					DartsAreaNames.DoubleEleven,
					DartsAreaNames.TripleEleven };
				LEDmark = "0000000000000000000005000000000000000000";
										break;
			case "12":
				movepos = true;
				areaNames = new DartsAreaNames[4] { DartsAreaNames.SingleTwelve_1,
					DartsAreaNames.SingleTwelve_2,
					DartsAreaNames.DoubleTwelve,
					DartsAreaNames.TripleTwelve };
				LEDmark = "0000000000000000000000050000000000000000";
										break;
			case "13":
				areaNames = new DartsAreaNames[4] { DartsAreaNames.SingleThirteen_1,
					DartsAreaNames.SingleThirteen_2,
					DartsAreaNames.DoubleThirteen,
					DartsAreaNames.TripleThirteen };
				LEDmark = "0000000000000000000000000500000000000000";
										break;
			case "14":
				movepos = true;
				areaNames = new DartsAreaNames[4] { DartsAreaNames.SingleFourteen_1,
					DartsAreaNames.SingleFourteen_2,
					DartsAreaNames.DoubleFourteen,
					DartsAreaNames.TripleFourteen };
				LEDmark = "0000000000000000000000000005000000000000";
				break;
			}
			aimtarget += Target;
			ShowTarget( areaNames );
			MoveCenterScore( movepos );
			_ThrowAtLabel.text = aimtarget;
		}

		/// <summary>
		/// Clears the board, then in TRIPLEOUT mode highlights only element 3 (the triple, or the
		/// double bull); otherwise it highlights all four areas.
		/// </summary>
		private void ShowTarget( DartsAreaNames[] targets )
		{
			_TargetBoard.HideAllChild( _DefaultColor );
			_BackGround.color = _DefaultColor;
			if( _MultipleCricketGtl.TRIPLEOUT == true )
			{
				_TargetBoard.ShowTragetArea( targets[ 3 ] );
			}
			else
			{
				foreach( DartsAreaNames a in targets )
				{
					_TargetBoard.ShowTragetArea( a );
				}
			}
		}

		/// <summary>
		/// Returns early once the game is over, so a delayed call cannot light the target after the
		/// end.
		/// </summary>
		private void ShowLEDTarget()
		{
			if( GM.GJ.IsOver == true )
				return;

			string codetarget = LEDmark;
			GM.LEDController.LightUpTarget( codetarget );
		}

		/// <summary>
		/// For throws 1 to 3 the round picks the bonus array, and the index passed is zero-based.
		/// For example, round 4, throw 2 uses index 1 of {2, 4, 6}. Higher throw numbers skip the
		/// bonus and only show the score.
		/// </summary>
		private void ShowScore( string score, int gThrow, bool hitboard = false )
		{
			if( gThrow <= 3 )
			{
				int[] bonusarray = mBonusarray;
				if( GM.GJ.CurrentRound == 4 )
				{
					bonusarray = mR4bonusarray;
				}
				else if( GM.GJ.CurrentRound == 8 )
				{
					bonusarray = mR8bonusarray;
				}
				_CenterScore.ShowBonus( bonusarray , gThrow - 1, hitboard );
			}
			_CenterScore.ShowGetScore( score, Color.white );
		}

		public void MoveCenterScore( bool positionRight )
		{
			if( positionRight == true )
			{
				_CenterScore.gameObject.transform.localPosition = new Vector3( 173f, 44f, 0f );
			}
			else
			{
				_CenterScore.gameObject.transform.localPosition = new Vector3( -173f, 44f, 0f );
			}
		}

		/// <summary>
		/// A miss tints the board and background, restarts the 0.3 s color reset and returns
		/// without effects. Otherwise the color is reset and the target effect replaced. A triple
		/// area then spawns the triple effect, taking precedence over a bull.
		/// </summary>
		public void TargetHitAnimation( bool bullhit = false )
		{
			if( _MultipleCricketGtl.IsHitMissArea == true )
			{
				_TargetBoard.ChangeColor( _MissColor );
				_BackGround.color = _MissColor;
				
				if( IsInvoking("ResetColor") == true )
				{
					CancelInvoke("ResetColor");
				}
				Invoke ("ResetColor", 0.3f);
				return;
			}

			ResetColor();

			if( mTargetEffect != null )
			{
				Destroy( mTargetEffect );
			}

			mTargetEffect = NGUITools.AddChild( _TargetAnimationSpawn, _TargetHitAnimation );

			if( _MultipleCricketGtl.IsHitTripleArea == true )
			{
				if( mTripleEffect != null )
				{
					Destroy( mTripleEffect );
				}
				mTripleEffect = NGUITools.AddChild( _TripleAnimationSpawn[0], _TripleHitAnimation );
			}
			else if( bullhit == true )
			{
				if( mTripleEffect != null )
				{
					Destroy( mTripleEffect );
				}
				mTripleEffect = NGUITools.AddChild( _TripleAnimationSpawn[0], _BullHitAnimation );
			}


		}

		private void ResetColor()
		{
			_TargetBoard.ChangeColor( _DefaultColor );
			_BackGround.color = _DefaultColor;
		}

		/// <summary>
		/// Chooses the sound and LED call from the dart text. "OUT" contains a T, so it has to be
		/// tested before the Contains("T") triple check, or it would be treated as a triple.
		/// </summary>
		private void PlayMultipleCR_Effect( string key )
		{
			if( GM.GJ.GetDart(key).Equals("OUT") == true )
			{
				GM.Sound.PlaySE( SE.Channel.MultipleCR_Miss, true );
				GM.LEDController.OUTBoard();
			}
			else if( GM.GJ.GetDart(key).Equals("-") == true )
			{
				GM.Sound.PlaySE( SE.Channel.MultipleCR_Miss, true );
				GM.LEDController.MultipleMissHit();
			}
			else if( GM.GJ.GetDart(key).Equals("D-BULL") == true )
			{
				GM.Sound.PlaySE( SE.Channel.MultipleCR_Triple, true );
				GM.LEDController.TargetHit(key, "00007D", "00CC7D", GM.GJ.CurrentPlayerIndex );
			}
			else if( GM.GJ.GetDart(key).Equals("S-BULL") == true )
			{
				GM.Sound.PlaySE( SE.Channel.MultipleCR_Triple, true );
				GM.LEDController.TargetHit(key, "00007D", "00CC7D", GM.GJ.CurrentPlayerIndex );
			}
			else if( GM.GJ.GetDart(key).Contains("T") == true )
			{
				GM.Sound.PlaySE( SE.Channel.MultipleCR_Triple, true );
				GM.LEDController.MultipleTripleHit();
			}
			else
			{
				GM.Sound.PlaySE( SE.Channel.MultipleCR_SingleDouble, true );
				GM.LEDController.MultipleSingleHit();
			}
		}
		#endregion
	}


}
