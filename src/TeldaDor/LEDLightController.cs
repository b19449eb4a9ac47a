/*
 * Turns game, menu and social events into fixed-format hex command strings and pairs most of them
 * with a call to TeldaDor.GM.HUE.LightUp. Each public event method picks an index into the shared
 * HueColor palette and a string from a per-effect table, or builds one with CreateLEDCode. It then
 * sends the string through LightUpGameAction, which appends a two-character mattress flag, checks
 * settings and the connection, and writes bytes through GBBleCore. Two coroutine fields hold
 * delayed work: a background re-light after a delay, and a reset six seconds after an endless
 * flash. Any later send cancels a pending reset. Some follow-up effects are scheduled by method
 * name with Invoke and CancelInvoke, so those names must stay in step with the method names.
 */
using UnityEngine;
using System.Collections;
using static TeldaDor.GM;

namespace TeldaDor
{
	public class LEDLightController : MonoBehaviour
	{
		#region action code variable

		/// <summary>
		/// Canned award commands, each 30 hex characters, indexed by the award index passed to
		/// LightUpAward. Only indexes 0 to 6 exist.
		/// </summary>
		readonly string[] AwardArray = new string[]
		{
			"110000FF00FFFF0000000A00050200", "12FF66000000000000003701050500", "0C0000000000000000000000050000",
			"0F0000000000000000000300050300", "0C0000000000000000000000050000", "100000000000000000001900050200",
			"0F0000000000000000000240030300"
		};


		/// <summary>
		/// Maps a board number to the target byte used in hit commands: entry n-1 belongs to number
		/// n. For example, number 1 gives "1C" and number 20 gives "19".
		/// </summary>
		string[] TargetNumberArray = new string[20]
		{
			"1C", "31", "37", "22", "16", "28", "01", "07", "10", "2B", "0A", "13", "25", "0D", "2E", "04", "34", "1F", "3A", "19"
		};

		/// <summary>
		/// Shared eight-entry palette of six-hex-digit colour strings. Most index parameters in
		/// this class (0 to 7) select from this array, and the per-effect code tables are laid out
		/// in the same index order.
		/// </summary>
		string[] HueColor = new string[8]
		{
			"7D7D7D", "7D0000", "7D3200", "7D7D00",
			"007D00", "00007D", "7D007D", "7D0D4A"
		};
		#endregion
		#region Coroutine
		/// <summary>
		/// Holds the pending reset coroutine started by StartEndFlashAction. It is null when no
		/// reset is pending, and LightUpGameAction stops it and clears it on every send.
		/// </summary>
		IEnumerator mEndFlashAction;
		/// <summary>
		/// Holds the delayed background coroutine started by LightUpBackGround. It is cleared when
		/// that coroutine fires its effect or when DestroyWaitBackGroundAction stops it.
		/// </summary>
		IEnumerator mBackGroundHueAction;
		#endregion

		#region MonoBehaviour CallBacks

		void Start()
		{
		}

		#endregion

		#region private method

		/// <summary>
		/// Concatenates the fields in a fixed order: action, three colours, start, direction,
		/// speed, count, timer. With two-character fields and six-character colours, the result is
		/// 30 characters. Callers pass arguments by position, so the seventh argument is speed, not
		/// count or timer.
		/// </summary>
		private string CreateLEDCode(string action, string color1, string color2 = "000000", string color3 = "000000", string start = "00",
			string direction = "00", string speed = "00", string count = "00", string timer = "00")
		{
			string sendCode = action + color1 + color2 + color3 + start + direction + speed + count + timer;
			return sendCode;
		}

		/// <summary>
		/// Sends award effect number index, optionally with a delayed background re-light for
		/// playerIndex. An index outside 0 to 6 throws at the first log line, before any light is
		/// sent.
		/// </summary>
		public void LightUpAward(int index, int playerIndex, bool useback = true)
		{
			Log.w("Award:" + AwardArray[index]);
			Log.w("Awardlength:" + AwardArray[index].Length);
			// The background re-light waits 8 seconds, so it runs after the award effect rather
			// than overwriting it at once.
			if (useback) { LightUpBackGround(8, playerIndex); }
			switch (index)
			{
				case 0:
					LightUpGameAction(AwardArray[index]);
					ColorChangeHue("00007D", "00667D", 2, 1.0f, 0.0f);
					break;
				case 1:
					LightUpGameAction(AwardArray[index]);
					FlashActionHue(HueColor[2], 5, 0.5f);
					break;
				case 2:
				case 4:
				case 5:
				case 6:
					LightUpGameAction(AwardArray[index]);
					break;
				// Award 3 never sends AwardArray[3]; it runs the three-line rainbow effect
				// instead.
				case 3:
					ThreeLineRainbowLoop();
					break;
			}
		}

		/// <summary>
		/// 攻撃アクションを伝える
		/// </summary>
		/// <param name="code">Code.</param>
		public void LightUpGameAction(string code, bool notuseMattless = false)
		{
			// Appends "01" or "00" from the mattress setting, so a 30-character code goes out as
			// 32 characters. LightUpTarget passes notuseMattless = true to send its 40-character
			// board map without this suffix.
			if (!notuseMattless)
			{
				if (PrefsUtil.MattlessSettingEnable)
				{
					code += "01";
				}
				else
				{
					code += "00";
				}

			}
			// The flag is appended before these checks, but nothing is written when LEDs are
			// disabled in settings or when the stored connection flag is 0.
			if (!PrefsUtil.LEDSettingEnable)
			{
				return;
			}
			// A missing "GB3_CONNECTING" preference reads as 0, so nothing is sent until that key
			// is set to a non-zero value.
			if (PlayerPrefs.GetInt("GB3_CONNECTING", 0) == 0)
			{
				Log.w("not connect SendCode:" + code);
				return;
			}

			Log.w("SendCode:" + code);
			Log.w("SendCodelength:" + code.Length);
			// Every accepted send cancels the pending six-second reset. EndlessAllFlash relies on
			// this order by sending first and then starting the reset.
			DestroyEndFlashAction();
			// The live connection state is checked as well as the stored flag. If the stored flag
			// is set but the link is down, the pending reset is still cancelled even though no
			// bytes are written.
			if (GBBleCore.Me.IsConnected)
			{
				GBBleCore.Me.WriteData(Utils.HexToByte(code));
			}

		}

		/// <summary>
		/// マットレスのコードを動きが条件ぶん送ってくれるコード
		/// </summary>
		/// <returns>The code send.</returns>
		/// <param name="SendCode">Send code.</param>
		IEnumerator MattlessCodeSend(string SendCode)
		{
			// Waits 0.02 s, then sends only while the mattress setting is enabled.
			yield return new WaitForSeconds(0.02f);
			if (PrefsUtil.MattlessSettingEnable)
			{
				LightUpGameAction(SendCode);
			}
		}

		/// <summary>
		/// マットレスのコードを設定に応じて送信するコード
		/// </summary>
		/// <param name="sendCode">Mattlessへ送るコード</param>
		void LightUpMattless(string sendCode)
		{
			// Mattress-only commands are dropped when the setting is off. When it is on,
			// LightUpGameAction appends "01" to them.
			if (PrefsUtil.MattlessSettingEnable)
			{
				LightUpGameAction(sendCode);
			}
		}
		#endregion

		#region other method


		/// <summary>
		/// ダーツの盤面を発光させるLEDを制御する
		/// </summary>
		/// <param name="key">盤面</param>
		public void TargetHit(string key,string Color1,string Color2,int playerIndex)
		{
			// Handles one dart result. Misses and "Close" pick a miss effect by game mode. Bulls
			// and "OUT@" fire fixed effects. Singles, doubles and triples build a 30-character hit
			// command from the segment number and the two colours passed in. Each path ends with a
			// delayed background re-light for playerIndex, except the paths where an award is
			// already playing.
			string sendCode = string.Empty;
			string mattlessCode = string.Empty;
			string actioncode = "26";
			string mattlessActionCode = "36";
			string target = "01";
			string start = "00";
			string color3 = "000000";
			// 20 in hexadecimal, upper-cased, gives "14".
			string timer = System.Convert.ToString(20, 16).ToUpper();
			string timer2 = "0A";
			string count = "00";
			string count2 = "00";
			string count3 = "00";
			float delay = 1.1f;
			// Online games choose between the cricket and practice miss effects. Offline games
			// switch on the current game type, and any type not listed falls back to the practice
			// miss.
			if (key.Equals("MISS@") || key.Equals("Close"))
			{
				//light miss
				if (GJ.OnlineGame)
				{
					if (GJ.IsOnlineCR)
					{
						CRMissAction();
					}
					else
					{
						PracticeMissAction();
					}
				}
				else
				{
					switch (DBM.gameInfo.game)
					{
						case GameInfo.Game.CUT_THORAT:
						case GameInfo.Game.HIDDEN_CRICKET:
						case GameInfo.Game.HIDDEN_CUT_THORAT:
						case GameInfo.Game.STANDARD_CRICKET:
						case GameInfo.Game.ANIMAL:
						case GameInfo.Game.ROTATION:
							CRMissAction();
							break;
						case GameInfo.Game.PIRATES:
							PiratesMissHit();
							break;
						case GameInfo.Game.HIDE_AND_SEEK:
							HideAndSeekMissHit();
							break;
						default:
							PracticeMissAction();
							break;
					}
				}

				//中止でない
				if (GJ.GameCtl != null && GJ.GameCtl.GUI.Award.IsPlaying()) { return; }
				// If an award animation is playing, the method returns before the background
				// re-light, so the award lights are not replaced after 1.1 s.
				LightUpBackGround(delay, playerIndex);

				return;
			}
			else
			{
				// GJ.GetDart turns the raw key into a dart label. The bull checks come first
				// because "D-BULL" and "S-BULL" also contain the letters tested further down.
				string dart = GJ.GetDart(key);
				//DBデュアルとるそれSBとDBに直す;
				if (dart.Equals("D-BULL"))
				{
					// Bull paths return at once, so they never reach the award-playing check used
					// by the normal hit path.
					int SingleOutOpenCount = 7;
					CrossWave(SingleOutOpenCount);
					FlashActionHue("7D0D4A",3,0.1f);
					LightUpBackGround(delay, playerIndex);
					return;
				}
				if (dart.Equals("S-BULL"))
				{
					FireWork(1);
					FlashActionHue("7D0000",3,0.1f);
					LightUpBackGround(delay, playerIndex);
					return;
				}
				// This test uses the raw key rather than the dart label.
				if (key.Equals("OUT@"))
				{
					OUTBoard();
					LightUpBackGround(delay, playerIndex);
					return;
				}

				//通常描画処理
				if (dart.Contains("S"))
				{
					//Single
					actioncode = "01";
					// Drops the one-letter prefix and parses the rest. For example, "S20" gives
					// 20, TargetNumberArray[19] is "19", and the single action code is "01". A
					// number outside 1 to 20 throws here.
					int target_number = int.Parse(dart.Remove(0, 1));
					target = TargetNumberArray[target_number - 1];
					// Singles pair the device code with a single hue cut-in. Doubles and triples
					// use a two- or three-colour flash instead.
					CutInKeepCutOutHue(Color1, 1, 1f);

				}
				else if (dart.Contains("D"))
				{
					//Double
					actioncode = "02";
					int target_number = int.Parse(dart.Remove(0, 1));
					target = TargetNumberArray[target_number - 1];
					mattlessActionCode = "33";
					FlashActionHue(Color1, 2, 0.1f);
					// count2 and the "33" action affect only mattlessCode. The code that is sent
					// uses count and count3.
					count2 = "02";
				}
				else if (dart.Contains("T"))
				{
					//  Triple
					actioncode = "03";
					int target_number = int.Parse(dart.Remove(0, 1));
					target = TargetNumberArray[target_number - 1];
					FlashActionHue(Color1, 3, 0.1f);
					// A triple fills the third colour slot with Color1, where singles and doubles
					// send "000000".
					color3 = Color1;
					count2 = "03";
				}
				// Worked example for "S20": "01" + Color1 (6) + Color2 (6) + "000000" + "19" +
				// "00" + "14" + "00" + "00" gives 30 characters. LightUpGameAction then appends
				// the mattress flag.
				sendCode = actioncode + Color1 + Color2 + color3 + target + start + timer + count + count3;
				mattlessCode = mattlessActionCode + Color1 + Color2 + color3 + target + start + timer2 + count2 + count3;
				Log.w("HitCode:" + sendCode);
				Log.w("HitCode.length:" + sendCode.Length);
				//中止でない
				if (GJ.GameCtl != null && GJ.GameCtl.GUI.Award.IsPlaying()) { return; }
				// The background re-light is scheduled before the hit is sent, and it only takes
				// effect 1.1 s later.
				LightUpBackGround(delay, playerIndex);
				LightUpGameAction(sendCode);
			}
		}

		//ゲームスタートした時の光
		public void GameStart()
		{
			// Cancels the purple idle loop that TapPlayerSelect schedules, so it cannot fire after
			// the game has started.
			if (IsInvoking("EndlessPurple"))
			{
				CancelInvoke("EndlessPurple");
			}
			int ColorIndex = 0;
			switch (DBM.gameInfo.game)
			{
				case GameInfo.Game.BEYOND_TOP:
				case GameInfo.Game.TWO_LINE_BATTLE:
				case GameInfo.Game.HIDE_AND_SEEK:
				case GameInfo.Game.FUN_MISSION:
				case GameInfo.Game.HYPER_BULL:
				case GameInfo.Game.TREASUER_HUNT:
				case GameInfo.Game.TICTACTOE:
					ColorIndex = 7;
					break;
				case GameInfo.Game.GAME_301:
				case GameInfo.Game.GAME_501:
				case GameInfo.Game.GAME_701:
				case GameInfo.Game.GAME_901:
				case GameInfo.Game.GAME_1101:
				case GameInfo.Game.GAME_1501:
					ColorIndex = 1;
					break;
				case GameInfo.Game.STANDARD_CRICKET:
				case GameInfo.Game.CUT_THORAT:
				case GameInfo.Game.HIDDEN_CRICKET:
				case GameInfo.Game.HIDDEN_CUT_THORAT:
					ColorIndex = 4;
					break;
				case GameInfo.Game.ANIMAL:
					// Animal games choose a colour by comparing the localised game name. The
					// cricket-style variant gets index 4, and the others get index 1.
					if (DBM.gameInfo.gameName.Equals(DBM.CheckLanguageData("AnimalButtleCricket"))) { ColorIndex = 4; }
					else
					{ ColorIndex = 1; }

					break;
				default:
					ColorIndex = 5;
					break;
			}
			// The default case gives index 5. For example, GAME_501 gives index 1, so both the
			// loop command and the hue use HueColor[1].
			OneColorLoopAction(ColorIndex);
			CutInFadeOutHue(HueColor[ColorIndex], 1, 5, 0.0f, 0);

			LightUpBackGround(1.1f, 1);
		}

		public void OnlineGameStart()
		{
			int ColorIndex = 0;
			// Exactly one online flag selects the colour. If none is set, ColorIndex stays 0.
			if (GJ.IsOnline01) { ColorIndex = 1; }
			else if (GJ.IsOnlineCR) { ColorIndex = 4; }
			else if (GJ.IsOnlinePractice) { ColorIndex = 5; }
			OneColorLoopAction(ColorIndex);
			FlashActionHue(HueColor[ColorIndex], 5, 0.1f);
			LightUpBackGround(1.1f, 1);
		}

		//ゲーム終了したときの光
		public void GameEnd()
		{
			// Stops any pending background re-light first; otherwise it could fire after the end
			// effect and replace it.
			DestroyWaitBackGroundAction();
			OneColorLoopAction(3);
			CutInFadeOutHue(HueColor[3], 1000, 1000, 0.0f, 125);
		}

		/// <summary>
		/// ゲーム設定ボタンを押した時の光
		/// </summary>
		public void OptionTap()
		{
			//設定画面の光
			TapGameSetting();
		}

		//OUTした時の光
		public void OUTBoard()
		{
			// Sends the index-6 fade-out to the board and a matching one-shot hue cut.
			AllLightFadeOut(6);
			CutInFadeOutHue(HueColor[6], 1, 0.1f, 0);
		}
		/// <summary>
		/// 00.
		/// </summary>
		public void Bust()
		{
			// Bust and SpiderBust both send XWave entry 5. They differ only in the hue call: one
			// colour flash here, a three-colour flash in SpiderBust.
			XWave(5);
			FlashHue ("007D7D", 4, 0.1f);
		}
		/// <summary>
		/// 00.
		/// </summary>
		public void SpiderBust()
		{
			XWave(5);
			ThreeColorFlashActionHue("007D7D","007D7D","007D7D",4,0.1f);
		}
		/// <summary>
		/// 05.
		/// </summary>
		private void CRMissAction()
		{
			// By position: action "17", two colours, a blank third colour, start "00", direction
			// "00", speed "1E". Count and timer take their "00" defaults, giving a 30-character
			// code. PracticeMissAction differs only in its first colour.
			string sendcode = CreateLEDCode("17", "000800", "010000", "000000", "00", "00", "1E");
			LightUpGameAction(sendcode);
		}
		/// <summary>
		/// 05.
		/// </summary>
		private void PracticeMissAction()
		{
			string sendcode = CreateLEDCode("17", "000008", "010000", "000000", "00", "00", "1E");
			LightUpGameAction(sendcode);
		}

		/// <summary>
		/// 06.
		/// </summary>
		/// <param name="ColorIndex">Color index.</param>
		public void MarkCount(int ColorIndex)
		{
			// A fast board fade in the player colour together with a one-second hue cut of the
			// same palette entry.
			AllLightFastFadeOut(ColorIndex);
			CutInCutOutHue(HueColor[ColorIndex], 1, 1f);
		}
		/// <summary>
		/// 07.
		/// </summary>
		public void Half()
		{
			Windmill(6);
			FlashHue(HueColor[6], 5, 0.1f);
		}
		/// <summary>
		/// 08.
		/// </summary>
		public void ThreeLineRainbowLoop()
		{
			// Sends the index-0 three-line loop together with a six-group, three-colour hue flash
			// built from palette entries 1 to 3.
			ThreeLineLoopAction(0);
			ThreeColorFlashActionHue(HueColor[1], HueColor[2], HueColor[3], 5, 0.1f);
		}


		/// <summary>
		/// 09.
		/// </summary>
		public void OneLineRainbowLoop()
		{
			OneColorLoopAction(0);     
		}
		/// <summary>
		/// 09.
		/// </summary>
		public void RotationContinue()
		{
			OneColorLoopAction(4);
			FlashActionHue(HueColor[4], 3, 0.1f);
		}
		/// <summary>
		/// 09.
		/// </summary>
		public void ClearAction()
		{
			// Uses table entry 0; entries 1 to 3, 6 and 7 of HalfTurnAction hold the short string
			// "0000".
			HalfTurnAction(0);
		}

		/// <summary>
		/// 10.
		/// </summary>
		public void FailedAction()
		{
			AllRunAction(5);
			FlashHue("007D7D", 1, 0.1f);
		}

		/// <summary>
		/// Cut throat 1055
		/// </summary>
		public void MultipleSingleHit()
		{
			HalfUp(5);
			CutInCutOutHue(HueColor[5], 1, 1f);
		}
		/// <summary>
		/// Cut throat 10
		/// </summary>
		public void MultipleTripleHit()
		{
			ThreeWayWindmill(5);
			FlashActionHue(HueColor[5], 3, 0.1f);
		}
		public void MultipleMissHit()
		{

			AllLightFadeOut(1);
			CutInKeepCutOutHue(HueColor[1], 1, 1f);
		}
		public void PiratesMissHit()
		{
			HalfDown(2);
			ThreeColorFlashActionHue(HueColor[2], "007D7D", "007D7D", 3, 0.1f);
		}

		/// <summary>
		///13
		/// </summary>
		public void DestroyPirates()
		{
			OneColorLoopAction(1);
			FlashActionHue(HueColor[1], 5, 0.1f);
		}

		/// <summary>
		///13
		/// </summary>
		public void ChanseMode()
		{
			OneColorLoopAction(3);
			FlashActionHue(HueColor[3], 5, 0.1f);
		}

		/// <summary>
		///14
		/// </summary>
		public void ArrangeSuccess()
		{
			CrossWave(1);
			ThreeColorFlashActionHue(HueColor[1], HueColor[2],HueColor[1], 1000, 0.1f);
		}
		/// <summary>
		///15
		/// </summary>
		public void Clear()
		{
			HalfUp(7);
			FlashActionHue(HueColor[7], 3, 0.1f);
		}
		/// <summary>
		///15
		/// </summary>
		public void NotClear()
		{
			HalfDown(6);
			CutInKeepCutOutHue(HueColor[6], 1, 1f);
		}
		/// <summary>
		///16
		/// </summary>
		public void HideAndSeekMissHit()
		{

			// Sends the same command as CRMissAction, plus a default-length hue cut in
			// HueColor[1].
			string sendcode = CreateLEDCode("17", "000800", "010000", "000000", "00", "00", "1E");
			LightUpGameAction(sendcode);
			CutInCutOutHue(HueColor[1]);
		}
		/// <summary>
		///17
		/// </summary>
		public void HideAndSeekFindAnimal()
		{
			CrossWave(7);
			//星光らせとく
			FlashActionHue(HueColor[7], 4, 0.1f);
		}

		/// <summary>
		/// 17
		/// </summary>
		public void HideAndSeekNotFindAnimal()
		{
			CrossWave(6);
			CutInKeepCutOutHue(HueColor[6], 1, 1f);
		}
		/// <summary>
		///18
		/// </summary>
		public void HideAndSeekFindAngryAnimal()
		{
			AllRunAction(1);
			FlashHue(HueColor[1], 4, 0.1f);
		}

		public void HideAndSeekMiss()
		{
			HalfDown(6);
			FadeInFadeOutHue(HueColor[6], 3);
		}

		/// <summary>
		/// index selects both the side-wave table entry and the hue flash colour. In that table,
		/// entries 0, 2 and 3 are the short string "0000".
		/// </summary>
		public void OnelineComplete(int index)
		{
			SideWaveTwoHalfLine(index);
			FlashActionHue(HueColor[index],4,0.1f);
		}

		/// <summary>
		///18
		/// </summary>
		public void ShowMission()
		{
			Windmill(7);
			CutInFadeOutHue(HueColor[7],1,3);
		}

		//終盤の光
		public void TimerColorChange(int playerIndex)
		{
			// A zero delay starts the background re-light on the next coroutine step rather than
			// after the usual 1.1 s.
			LightUpBackGround(0, playerIndex);
		}

		//盾アイテムを使用した時
		public void GetShildItem()
		{
			// Reuses the DestroyPirates effect.
			DestroyPirates();
		}

		//フルパワーアイテムを使用した時
		public void GetSwordItem()
		{
			HalfUp(1);
			FlashActionHue(HueColor[1], 3, 0.1f);
		}

		//骸骨アイテムを使用した時
		public void BullSkull()
		{
			HalfDown(5);
			CutInKeepCutOutHue(HueColor[5], 1, 1f);
		}
		//コードが売ってきたらチェンジする
		public void ChanagePlayer()
		{
			// Forwards to the overload with the current player index from GJ.
			ChanagePlayer(GJ.CurrentPlayerIndex);
		}

		public void DoublesChangePlayer()
		{
			// Alternates two colours for players 1 and 3 versus 2 and 4. Any other index keeps p1
			// = p2 = 0, the first palette entry.
			string Code = "0";
			int p1 = 0;
			int p2 = 0;
			// In FUN_MISSION the hue alternates between the two fixed colours, and the code sent
			// is the initial "0" string followed by the mattress flag. No background re-light is
			// scheduled.
			if (DBM.gameInfo.game == GameInfo.Game.FUN_MISSION)
			{
				string bright = "7D1B53";
				string dark = "09D7DF";
				switch (GJ.CurrentPlayerIndex)
				{
					case 1:
					case 3:
						bright = "09D7DF";
						dark = "7D1B53";
						break;
					case 2:
					case 4:
						bright = "7D1B53";
						dark = "09D7DF";
						break;
				}
				ColorChangeHue(bright, dark, 1, 1.0f);
				LightUpGameAction(Code);
				return;
			}

			// Outside FUN_MISSION, odd players get HueColor[4] then HueColor[1], and even players
			// get the reverse.
			switch (GJ.CurrentPlayerIndex)
			{
				case 1:
				case 3:
					p1 = 4;
					p2 = 1;
					break;
				case 2:
				case 4:
					p1 = 1;
					p2 = 4;
					break;
			}

			//PLAYERRED
			Code = CreateLEDCode("11", HueColor[p1], HueColor[p2], "000000", "10", "00", "05");
			// The hue colour change uses the same pair as the device code. The background re-light
			// follows after 2.1 s so it does not cut the change short.
			ColorChangeHue(HueColor[p1], HueColor[p2], 1, 1.0f);
			LightUpGameAction(Code);
			LightUpBackGround(2.1f, GJ.CurrentPlayerIndex);



		}

		/// <summary>
		/// Picks two palette colours for player index and sends an action-"11" code with start "10"
		/// and speed "05". For example, with three players, player 1 gets HueColor[5] and
		/// HueColor[1]. CreateLEDCode makes that "11" + two colours + "000000" + "10000500" + "00",
		/// 30 characters.
		/// </summary>
		public void ChanagePlayer(int index)
		{
			string Code = "0";
			int p1 = 1, p2 = 1;
			if (DBM.gameInfo.game == GameInfo.Game.FUN_MISSION)
			{
				string bright = "7D1B53";
				string dark = "7D1B53";

				// In single-player FUN_MISSION both colours stay the same fixed value. With more
				// players they alternate by odd or even index.
				if (GJ.PlayerCount != 1)
				{
					switch (index)
					{
						case 1:
						case 3:
							bright = "09D7DF";
							dark = "7D1B53";
							break;
						case 2:
						case 4:
							bright = "7D1B53";
							dark = "09D7DF";
							break;
					}
				}
				Code = CreateLEDCode("11", bright, dark, "000000", "10", "00", "05");
				ColorChangeHue(bright, dark, 1, 1.0f);
				LightUpGameAction(Code);
				return;

			}
			// With one player, p1 and p2 stay 1. An index outside 1 to 4 also keeps both at 1.
			if (GJ.PlayerCount != 1)
			{
				switch (index)
				{
					case 1:
						if (GJ.PlayerCount == 2)
						{
							p1 = 4;
							p2 = 1;
						}
						else if (GJ.PlayerCount == 3)
						{
							p1 = 5;
							p2 = 1;
						}
						else
						{
							p1 = 3;
							p2 = 1;
						}

						break;
					case 2:
						p1 = 1; p2 = 4;
						break;
					case 3:
						p1 = 4; p2 = 5;
						break;
					case 4:
						p1 = 5; p2 = 3;
						break;
				}
			}
			//PLAYERRED

			Code = CreateLEDCode("11", HueColor[p1], HueColor[p2], "000000", "10", "00", "05");
			// Hue and device receive the same colour pair, and the background re-light for index
			// follows 2.1 s later.
			ColorChangeHue(HueColor[p1], HueColor[p2], 1, 1.0f);
			LightUpGameAction(Code);
			LightUpBackGround(2.1f, index);



		}

		public void LightUpTarget(string str)
		{
			// Sends the raw string without the mattress suffix.
			LightUpGameAction(str, true);
		}

		public void LightUpArrangeTarget(string target)
		{

			string BLled = string.Empty;
			// Strips a leading "D" or "T", then builds a 40-character map with one "00" or "02"
			// pair per number from 1 to 20. For example, "T5" gives "02" in the fifth pair. Only
			// these two prefixes are removed, so any other input must parse as an integer.
			if (target.Contains("D") || target.Contains("T"))
			{
				target = target.Remove(0, 1);
			}
			int Target_num = int.Parse(target);
			// A number outside 1 to 20 parses without error and yields all "00" pairs.
			for (int i = 1; i <= 20; i++)
			{
				string SetText = "00";
				if (Target_num == i)
				{
					SetText = "02";
				}
				BLled += SetText;
			}
			LightUpTarget(BLled);
		}

		/// <summary>
		/// 終盤要素
		/// </summary>
		/// <param name="delay">Delay.</param>
		public void LightUpBackGround(float delay, int currentplayernumber)
		{
			// Player 0 returns before anything is cancelled, so an existing pending background
			// stays scheduled.
			var index = 1;
			if (currentplayernumber == 0) { return; }

			var CodeList = new string[8] { "white", "330000", "orange", "yellow", "003300", "000033", "purple", "50072E" };
			if (DBM.gameInfo.game == GameInfo.Game.FUN_MISSION)
			{
				switch (currentplayernumber)
				{
					case 1:
					case 3:
						index = 1;
						break;
					case 2:
					case 4:
						index = 5;
						break;
				}
			}
			// Players 1 to 4 map to indexes 1, 4, 5 and 3. Any other non-zero player keeps index
			// 1. The index selects both the CodeList entry and the mattress colour passed on.
			switch (currentplayernumber)
			{
				case 1:
					index = 1;
					break;
				case 2:
					index = 4;
					break;
				case 3:
					index = 5;
					break;
				case 4:
					index = 3;
					break;
			}
			// Only one background coroutine is kept. A new request replaces the old one, so the
			// last caller's delay and colour win.
			DestroyWaitBackGroundAction();
			mBackGroundHueAction = BackGroundLightUp(CodeList[index], delay, index);
			StartCoroutine(mBackGroundHueAction);
		}

		void DestroyWaitBackGroundAction()
		{
			if (mBackGroundHueAction == null)
			{
				return;
			}
			StopCoroutine(mBackGroundHueAction);
			mBackGroundHueAction = null;
		}

		/// <summary>
		/// After the delay, the hue fade and the endless mattress fade start only when no award is
		/// playing. Without a game controller, they start only when the UI game-end flag is not
		/// set.
		/// </summary>
		IEnumerator BackGroundLightUp(string code, float delay, int colorIndex)
		{
			yield return new WaitForSeconds(delay);
			if (GJ.GameCtl != null)
			{
				if (!GJ.GameCtl.GUI.Award.IsPlaying())
				{
					CutInFadeOutHue(code, 1000, 1000, 0.0f, 125);
					// The field is cleared before the mattress coroutine starts, so
					// DestroyWaitBackGroundAction no longer sees this finished coroutine as
					// pending.
					mBackGroundHueAction = null;
					StartCoroutine(MattlessEndlessFadeInOut(colorIndex));
				}
			}
			else
			{
				//ゲーム終了時のLEDバグ回避
				if (!UIManager.instance.GameEndFlag)
				{
					CutInFadeOutHue(code, 1000, 1000, 0.0f, 125);
					mBackGroundHueAction = null;
					StartCoroutine(MattlessEndlessFadeInOut(colorIndex));
				}
			}
		}

		//プレイヤーを選択する場面
		public void TapPlayerSelect(int mIndex)
		{
			// Negative indexes return early. Indexes above 5 skip the switch but still reschedule
			// the idle loop.
			if (mIndex < 0) { return; }
			switch (mIndex)
			{
				case 0:
					AllLightUpBoard(1);
					CutInCutOutHue("7D0000", 1, 1f);
					break;
				case 1:
					AllLightUpBoard(4);
					CutInCutOutHue("007D00", 1, 1f);
					break;
				case 2:
					AllLightUpBoard(5);
					CutInCutOutHue("00007D", 1, 1f);
					break;
				case 3:
					AllLightUpBoard(3);
					CutInCutOutHue("7D7D00", 1, 1f);
					break;
				case 4:
					AllLightUpFadeOut_SelectColor("33CC7D", string.Empty, 255);
					break;
				case 5:
					AllLightUpFadeOut_SelectColor(HueColor[6], string.Empty, 255);

					break;
			}

			if (IsInvoking("EndlessPurple"))
			{
				CancelInvoke("EndlessPurple");
			}
			// Restarts the one-second timer for the purple idle loop, so repeated taps do not
			// stack several pending calls.
			Invoke("EndlessPurple", 1);
		}

		public void SelectGame(int mIndex, bool activeinvoke = true)
		{
			// The string names the idle method to run one second later. It must match a method
			// name exactly, because Invoke looks methods up by name. An index outside 0 to 5 keeps
			// "EndlessRed".
			string function = "EndlessRed";
			switch (mIndex)
			{
				case 0:
					function = "EndlessRed";
					AllLightUpBoard(1);
					CutInCutOutHue("7D0000", 1, .1f, 0, 180);

					break;
				case 1:
					function = "EndlessGreen";
					AllLightUpBoard(4);
					CutInCutOutHue("007D00", 1, .1f, 0, 180);
					break;
				case 2:
					function = "EndlessBlue";
					AllLightUpBoard(5);
					CutInCutOutHue("00007D", 1, .1f, 0, 180);
					break;
				case 3:
					function = "EndlessYellow";
					AllLightUpBoard(3);
					CutInCutOutHue("7D7D00", 1, .1f, 0, 180);
					break;
				case 4:
					function = "EndlessPink";
					AllLightUpBoard(7);
					CutInCutOutHue("FF00B6", 1, .1f, 0, 180);
					break;
				case 5:
					function = "EndlessPurple";
					AllLightUpBoard(6);
					CutInCutOutHue("7D007D", 1, .1f, 0, 180);
					break;

			}


			// Passing activeinvoke = false shows the selection light without scheduling an idle
			// loop.
			if (!activeinvoke) { return; }
			if (IsInvoking(function))
			{
				CancelInvoke(function);
			}
			Invoke(function, 1);
		}




		//以下エンドレス
		public void EndlessRed()
		{
			// Each Endless method pairs the matching EndlessAllLightFadeInOut table entry with a
			// long hue fade (count 1000, keep 1000, brightness 125).
			EndlessAllLightFadeInOut(1);
			string code = "7D0000";
			CutInFadeOutHue(code, 1000, 1000, 0.0f, 125);

		}
		public void EndlessGreen()
		{
			EndlessAllLightFadeInOut(4);
			string code = "007D00";
			CutInFadeOutHue(code, 1000, 1000, 0.0f, 125);

		}

		public void EndlessPurple()
		{
			EndlessAllLightFadeInOut(6);
			string code = "7D007D";
			CutInFadeOutHue(code, 1000, 1000, 0.0f, 125);

		}

		public void EndlessYellow()
		{
			EndlessAllLightFadeInOut(3);
			string code = "7D7D00";
			CutInFadeOutHue(code, 1000, 1000, 0.0f, 125);

		}

		public void EndlessBlue()
		{
			EndlessAllLightFadeInOut(5);
			string code = "00007D";
			CutInFadeOutHue(code, 1000, 1000, 0.0f, 125);
		}

		public void EndlessPink()
		{
			EndlessAllLightFadeInOut(7);
			string code = "FF00B6";
			CutInFadeOutHue(code, 1000, 1000, 0.0f, 125);
		}

		public void EndlessOrange()
		{
			EndlessAllLightFadeInOut(2);
			string code = "7D9C00";
			CutInFadeOutHue(code, 1000, 1000, 0.0f, 125);
		}

		//メニュー画面の光
		public void TapSetting() { AllLightFadeOut(2); CutInFadeOutHue("7D9C00", 1,0.1f,0, 0); }

		/// <summary>
		/// 設定画面タップ時の光
		/// </summary>
		public void TapGameSetting() { string blue = "00007D"; string color = "33CC7D"; AllLightUpFadeOut_SelectColor(blue, color); }

		//新着メール
		public void ReciveMessage() { EndlessAllFlash(4); FlashHue(HueColor[4], 30, 0.1f); }

		//リセット
		public void ResetLED()
		{
			// Only the EndlessPurple and InvokeRainbow schedules are cancelled here, and then the
			// all-zero reset command is sent with the mattress flag.
			if (IsInvoking("EndlessPurple"))
			{
				Log.w("endless active");
				CancelInvoke("EndlessPurple");
			}
			if (IsInvoking("InvokeRainbow"))
			{
				CancelInvoke("InvokeRainbow");
			}
			LightUpGameAction("010000000000000000000000000000");
		}

		#endregion

		#region 終盤要素リセット

		/// <summary>
		/// タイマー使用時　点滅後リセットメソッド破棄
		/// </summary>
		void DestroyEndFlashAction()
		{
			// Stopping and nulling the field together keeps the "null means nothing pending" rule
			// that StartEndFlashAction and LightUpGameAction depend on.
			if (mEndFlashAction == null)
			{
				return;
			}
			StopCoroutine(mEndFlashAction);
			mEndFlashAction = null;
		}

		/// <summary>
		/// リセットスタート
		/// </summary>
		void StartEndFlashAction()
		{
			// Replaces any earlier pending reset, so the six seconds count from the last endless
			// flash.
			DestroyEndFlashAction();
			mEndFlashAction = EndFlashAction();
			StartCoroutine(mEndFlashAction);
		}

		/// <summary>
		/// 終盤点滅後リセットしてくれるメソッド
		/// </summary>
		/// <returns>The flash action.</returns>
		IEnumerator EndFlashAction()
		{
			// After six seconds, the reset goes straight to GBBleCore instead of through
			// LightUpGameAction. So it gets no mattress suffix and no LED-setting check, and the
			// send path does not stop this same coroutine.
			yield return new WaitForSeconds(6.0f);

			// This path requires the stored flag to be exactly 1, while LightUpGameAction accepts
			// any non-zero value.
			if (GBBleCore.Me.IsConnected && PlayerPrefs.GetInt("GB3_CONNECTING", 0) == 1)
			{
				GBBleCore.Me.WriteData(Utils.HexToByte("010000000000000000000000000000"));
			}
			// Also resets the hue with a one-second cut.
			CutInCutOutHue("010000", 1, 1f);
			mEndFlashAction = null;
		}

		#endregion

		#region 友達来る場面

		public void FriendLogin()
		{
			// Each endless flash here also starts the six-second reset through EndlessAllFlash,
			// alongside a 30-repeat hue flash in the same palette colour.
			EndlessAllFlash(3);
			FlashHue(HueColor[3], 30, 0.1f);
		}
		public void FriendOnlineLogin()
		{
			EndlessAllFlash(2);
			FlashHue(HueColor[2], 30, 0.1f);
		}

		//フレンドリクエストを受け取ったとき
		public void ReciveFriendRequest()
		{
			EndlessAllFlash(7);
			FlashHue(HueColor[7], 30, 0.1f);
		}

		#endregion
		//エンドレス
		#region オンライン用

		//オンラインロビーに遷移した時

		public void LoginOnline()
		{
			// Sends the endless half-up and a six-group hue flash; FlashActionHue ignores the 100
			// count.
			EndlessHalfUp(2);
			FlashActionHue(HueColor[2], 100, 0.1f);
		}
		/// <summary>
		/// Lobby methods map straight onto the endless idle loops.
		/// </summary>
		public void OnlineRoby() { EndlessOrange(); }


		public void ZeroOneRoby() { EndlessRed(); }
		public void CRRoby() { EndlessGreen(); }
		public void PracticeRoby() { EndlessBlue(); }
		/// <summary>
		/// プレイヤーアイコンをタップした時
		/// </summary>
		public            void PlayerIconTap() { AllLightUpBoard(2); CutInCutOutHue(HueColor[2]); }
		/// <summary>
		/// 自分から出す時
		/// </summary>
		public void InviteOut() { AllLightUpBoard(2); CutInCutOutHue(HueColor[2]); }
		/// <summary>
		/// 誘われた時
		/// </summary>
		public void InviteIn()
		{
			EndlessAllFlash(2);
			FlashHue(HueColor[2], 30, 0.1f);
		}

		//オンラインマッチング時
		public void MatchUp()
		{
			CrossWaveTwoHalfLine(1);
			FlashHue(HueColor[1], 30, 0.1f);
		}

		#endregion

		#region フレンド申請時

		//フレンド申請時
		public void SendFriendRequest() { AllLightUpBoard(7); CutInCutOutHue(HueColor[7]); }

		#endregion
		//エンドレス終わり

		#region スタンプ

		//スタンプを押した時
		/// <summary>
		/// スタンプボタンのIndex
		/// </summary>
		/// <param name="index">Index.</param>
		public void StanpAnimation(int index)
		{
			//Stamps11～14
			int colorIndex = 0;
			// Stamps 11 to 14 map to palette indexes 1, 4, 5 and 3. Any other index uses entry 0.
			switch (index)
			{
				case 11:
					colorIndex = 1;
					break;
				case 12:
					colorIndex = 4;
					break;
				case 13:
					colorIndex = 5;
					break;
				case 14:
					colorIndex = 3;
					break;
			}

			HalfWave(colorIndex);
			FlashActionHue(HueColor[colorIndex], 1, 0.1f);
			if (IsInvoking("InvokeRainbow"))
			{
				CancelInvoke("InvokeRainbow");
			}
			// Schedules the rainbow effect by name one second later, and restarts the timer on
			// repeated taps.
			Invoke("InvokeRainbow", 1);
		}

		#endregion

		#region ボイスメッセージ
		//ボイスメッセージ送信もエンドレス
		public void SendVoiceMessage() { AllLightUpBoard(5); CutInCutOutHue(HueColor[5]); }
		public void ReciveVoiceMessage()
		{
			// Endless flash plus the six-second reset, with a 30-repeat hue flash in HueColor[5].
			EndlessAllFlash(5);
			FlashHue(HueColor[5], 30, 0.1f);
		}
		#endregion

		#region Rematch



		//再戦　Rematchから今の光と同じ光にする。
		//後は外部 Jが行う
		//シングルでの再戦
		public void RematchButton()
		{
			// RematchButton and RematchInviteOut send the same effect.
			AllLightUpBoard(2);
			CutInCutOutHue(HueColor[2]);
		}
		//2D D1TO 再戦要請時
		public void RematchInviteOut()
		{
			AllLightUpBoard(2);
			CutInCutOutHue(HueColor[2]);
		}
		//2D D1TO 再戦要請時
		public void RematchInviteIn()
		{
			EndlessAllFlash(2);
			FlashHue(HueColor[2], 30, 0.1f);
		}

		#endregion

		//ロビーから出る
		public void Exit()
		{
			AllLightUpBoard(6);
			CutInCutOutHue(HueColor[6]);
		}


		#region LED Action
		//一回切りON-OFF<-こっち
		public void CutInCutOutHue(string color = "7D0000", int count = 1, float keep = 0.1f, float delay = 0.0f, int bright = 0)
		{
			// Wraps the colour in a one-element array and passes a 0.1 s pair of timing values.
			// CutInKeepCutOutHue differs only by fixing the brightness argument at 0.
			TeldaDor.GM.HUE.LightUp(new string[] { color }, string.Empty, 0.1f, 0.1f, count, keep, delay, bright, true);

		}
		public void CutInKeepCutOutHue(string color = "7D0000", int count = 1, float keep = 0.1f, float delay = 0.0f)
		{
			TeldaDor.GM.HUE.LightUp(new string[] { color }, string.Empty, 0.1f, 0.1f, count, keep, delay, 0, true);
		}
		//キャラ退場、開始フェードイン時
		public void CutInFadeOutHue(string color = "7D0000", int count = 1, float keep = 0.1f, float delay = 0.0f, int fadeOutBrighness = 0)
		{
			// Same call shape as CutInCutOutHue, but with 0.0 for both timing values and a
			// caller-chosen final brightness. Callers use count and keep of 1000 for their endless
			// backgrounds.
			TeldaDor.GM.HUE.LightUp(new string[] { color }, string.Empty, 0.0f, 0.0f, count, keep, delay, fadeOutBrighness, true);
		}
		public void FadeInFadeOutHue(string color = "7D0000", int count = 1, float keep = 0.1f, float delay = 0.0f)
		{
			// Same call shape, with 0.3 s timing values and brightness 0.
			TeldaDor.GM.HUE.LightUp(new string[] { color }, string.Empty, 0.3f, 0.3f, count, keep, delay, 0, true);
		}

		//体力が減るRun光
		public void FlashActionHue(string color = "7D0000", int count = 1, float keep = 0.1f)
		{
			// count only chooses the array shape. 2 and 3 send a single call with that many copies
			// of the colour. Any other value, such as 1, 5 or 100, sends six calls with group ids
			// "1" to "6", each holding five copies. The numeric count is never passed on.
			if (count == 2)
			{
				TeldaDor.GM.HUE.LightUp(new string[]
					{
						color, color
					}, string.Empty, 0.1f, 0.1f, 1, keep, 0f, 0, false);
			}
			else if (count == 3)
			{
				TeldaDor.GM.HUE.LightUp(new string[]
					{
						color, color, color
					}, string.Empty, 0.1f, 0.1f, 1, keep, 0f, 0, false);
			}
			else
			{
				TeldaDor.GM.HUE.LightUp(new string[]
				{
					color, color, color, color, color

				}, "1", 0.1f, 0.3f, 1, keep, 0f, 0, false);
				TeldaDor.GM.HUE.LightUp(new string[]
				{
					color, color, color, color, color
				}, "2", 0.1f, 0.3f, 1, keep, 0f, 0, false);
				TeldaDor.GM.HUE.LightUp(new string[]
				{
					color, color, color, color, color
				}, "3", 0.1f, 0.3f, 1, keep, 0f, 0, false);
				TeldaDor.GM.HUE.LightUp(new string[]
				{
					color, color, color, color, color
				}, "4", 0.1f, 0.3f, 1, keep, 0f, 0, false);
				TeldaDor.GM.HUE.LightUp(new string[]
				{
					color, color, color, color, color
				}, "5", 0.1f, 0.3f, 1, keep, 0f, 0, false);
				TeldaDor.GM.HUE.LightUp(new string[]
				{
					color, color, color, color, color
				}, "6", 0.1f, 0.3f, 1, keep, 0f, 0, false);
			}

		}

		public void ThreeColorFlashActionHue(string color = "7D0000", string color1 = "7D3200", string color2 = "7D7D00", int count = 3, float keep = 0.1f)
		{
			// Always sends six calls, one per group id, each cycling the same three colours. The
			// count parameter is never used.
			TeldaDor.GM.HUE.LightUp(new string[]
				{
					color, color1, color2
				}, "1", 0.1f, 0.3f, 1, keep, 0f, 0, false);
			TeldaDor.GM.HUE.LightUp(new string[]
			{
				color, color1, color2
			}, "2", 0.1f, 0.3f, 1, keep, 0f, 0, false);
			TeldaDor.GM.HUE.LightUp(new string[]
			{
				color, color1, color2
			}, "3", 0.1f, 0.3f, 1, keep, 0f, 0, false);
			TeldaDor.GM.HUE.LightUp(new string[]
			{
				color, color1, color2
			}, "4", 0.1f, 0.3f, 1, keep, 0f, 0, false);
			TeldaDor.GM.HUE.LightUp(new string[]
			{
				color, color1, color2
			}, "5", 0.1f, 0.3f, 1, keep, 0f, 0, false);
			TeldaDor.GM.HUE.LightUp(new string[]
			{
				color, color1, color2
			}, "6", 0.1f, 0.3f, 1, keep, 0f, 0, false);
		}

		//プレイヤーが変わるChange光
		void ColorChangeHue(string color = "7D0000", string color2 = "007D00", int count = 1, float keep = 1.0f, float delay = 0.0f)
		{
			//色変更時の時間を0.1に変更
			TeldaDor.GM.HUE.LightUp(new string[]
			{
				color, color2
			}, string.Empty, 0.1f, 0.3f, count, keep, delay, 0, true);
		}
		//半プレイヤーのFlash光
		void FlashHue(string color = "7D0000", int count = 1, float keep = 0.1f, float delay = 0.0f)
		{
			// Same call shape as CutInCutOutHue, but with 0.01 s timing values.
			TeldaDor.GM.HUE.LightUp(new string[]
			{
				color
			}, string.Empty, 0.01f, 0.01f, count, keep, delay, 0, true);
		}
		//以下Action_Code編集
		//ダーツボードを回転
		public void HalfTurnAction(int index)
		{
			// index selects the table entry directly; an index outside 0 to 7 throws.
			string[] Code = new string[8]
			{
				"100000000000000000001900050300",
				"0000","0000","0000",
				"114E7D007D7D000000000A00050000",
				"115DC6FC5DC6FC0000000A00050000",
				"0000","0000"
			};
			LightUpGameAction(Code[index]);
		}

		//ターゲットのひとつ色ループ（虹とかで使う)
		public void OneColorLoopAction(int index)
		{
			//デフォルト
			string[] Code = new string[8]
			{
				"0C0000000000000000000000050000",
				"0D7D00000000000000000002050200",
				"0D7D32000000000000000002050200",
				"0D7D7D000000000000000002050200",
				"0D007D000000000000000002050200",
				"0D00007D0000000000000002050200",
				"0D4B007D0000000000000002050200",
				"0D7D0D4A0000000000000002050300"
			};

			// A loop in palette colour index; entry 0 is the plain default loop.
			LightUpGameAction(Code[index]);
		}
		//一行ターゲットループ(Cricketのルール説明で使う
		public void TwoLineLoopAction(int index)
		{
			// Same layout as ThreeLineLoopAction apart from one byte per entry.
			string[] Code = new string[8]
			{
				"0F0000000000000000000200050300",
				"07DF00000000000000000200050300",
				"0F007D7D0000000000000200050300",
				"07D7DF000000000000000200050300",
				"0F007D000000000000000200050300",
				"0F00007D0000000000000200050300",
				"07DF007D0000000000000200050300",
				"0F7D0D4A0000000000000200050300"
			};
			LightUpGameAction(Code[index]);
		}

		public void ThreeLineLoopAction(int index)
		{
			string[] Code = new string[8]
			{
				"0F0000000000000000000300050300",
				"07DF00000000000000000300050300",
				"0F7D32000000000000000300050300",
				"07D7DF000000000000000300050300",
				"0F007D000000000000000300050300",
				"0F00007D0000000000000300050300",
				"07DF007D0000000000000300050300",
				"0F7D0D4A0000000000000300050300"
			};
			LightUpGameAction(Code[index]);
		}

		//虹色光を点滅させて進化
		void InvokeRainbow()
		{
			RainbowColorChange();

		}

		public void RainbowColorChange()
		{
			DestroyWaitBackGroundAction();
			//虹色光
			int firmwarebuild = GBBleCore.Me.FirmwareVersionCode;
			// Firmware builds 3127 and up get the first command. For example, build 3126 gets the
			// second, which differs in a single byte.
			if (firmwarebuild >= 3127)
			{
				LightUpGameAction("1600000000000000000000001E0000");
			}
			else
			{
				LightUpGameAction("1600000000000000000000006E0000");
			}
			// Runs an eight-colour hue cycle with 1.5 s timing values, five repeats and brightness
			// 125, alongside the device command.
			TeldaDor.GM.HUE.LightUp(new string[]
				{
					HueColor[1],
					HueColor[2],
					HueColor[3],
					HueColor[4],
					HueColor[5],
					HueColor[6],
					"7D007D",
					"7D0D4A"
				}, string.Empty, 1.5f, 1.5f, 5, 0.3f, 0f, 125, true);
		}

		//半プレイヤーを上げる(一時的に半分色変えたいとき
		public void HalfUp(int index)
		{
			// HalfUp, EndlessHalfUp and HalfDown share the same eight colour rows. They differ
			// only in the trailing bytes, which select the animation variant.
			string[] Code = new string[8]
				{
					"127D7D7D0000000000003701050100",
					"127D00000000000000003701050100",
					"127D32000000000000003701050100",
					"127D7D000000000000003701050100",
					"12007D000000000000003701050100",
					"1200007D0000000000003701050100",
					"124B007D0000000000003701050100",
					"127D0D4A0000000000003701050100"
				};
			LightUpGameAction(Code[index]);
		}
		//半プレイヤーを上げる(一時的に半分色変えたいとき
		public void EndlessHalfUp(int index)
		{
			string[] Code = new string[8]
				{
					"127D7D7D0000000000003701050A00",
					"127D00000000000000003701050A00",
					"127D32000000000000003701050A00",
					"127D7D000000000000003701050A00",
					"12007D000000000000003701050A00",
					"1200007D0000000000003701050A00",
					"124B007D0000000000003701050A00",
					"127D0D4A0000000000003701050A00"
				};
			LightUpGameAction(Code[index]);
		}


		//半プレイヤーを下げる(不具合時戻すとき
		public void HalfDown(int index)
		{
			string[] Code = new string[8]
				{
					"127D7D7D0000000000000002050100",
					"127D00000000000000000002050100",
					"127D32000000000000000002050100",
					"127D7D000000000000000002050100",
					"12007D000000000000000002050100",
					"1200007D0000000000000002050100",
					"124B007D0000000000000002050100",
					"127D0D4A0000000000000002050100"
				};
			LightUpGameAction(Code[index]);
		}

		//プレイヤーの色変更後、ターゲット道をなぞるアニメ+エンドレス
		public void HalfWave(int index)
		{
			// Each entry repeats its colour in the first two colour slots.
			string[] Code = new string[8]
				{
					"137D7D7D7D7D7D0000000000000000",
					"137D00007D00000000000000000000",
					"137D32007D32000000000000000000",
					"137D7D007D7D000000000000000000",
					"13007D00007D000000000000000000",
					"1300007D00007D0000000000000000",
					"134B007D4B007D0000000000000000",
					"137D0D4A7D0D4A0000000000000000"
				};
			LightUpGameAction(Code[index]);
		}

		//全プレイヤー色変更フェードイン・フェードアウトアイテム取得
		public void EndlessAllLightFadeInOut(int index)
		{
			string[] Code = new string[8]
				{
					"147D7D7D0000000000000000140000",
					"147D00000000000000000000140000",
					"147D32000000000000000000140000",
					"147D7D000000000000000000140000",
					"14007D000000000000000000140000",
					"1400007D0000000000000000140000",
					"147D007D0000000000000000140000",
					"147D0D4A0000000000000000140000"
				};
			LightUpGameAction(Code[index]);
		}

		//全プレイヤー点灯<-エンドレス
		public void AllLightUpBoard(int index)
		{
			// Board-wide light in the palette colour. Selection screens pair it with a one-shot
			// hue cut.
			string[] Code = new string[8]
				{
					"157D7D7D0000000000000000050064",
					"157D00000000000000000000050064",
					"157D32000000000000000000050064",
					"157D7D000000000000000000050064",
					"15007D000000000000000000050064",
					"1500007D0000000000000000050064",
					"154B007D0000000000000000050064",
					"157D0D4A0000000000000000050064"
				};
			LightUpGameAction(Code[index]);
		}

		//花火
		public void FireWork(int index)
		{
			string[] Code = new string[8]
				{
					"187D7D7D0000000000000000140000",
					"187D00000000000000000000140000",
					"187D32000000000000000000140000",
					"187D7D000000000000000000140000",
					"18007D000000000000000000140000",
					"1800007D0000000000000000140000",
					"184B007D0000000000000000140000",
					"187D0D4A0000000000000000140000"
				};
			LightUpGameAction(Code[index]);
		}

		//全プレイヤー色消灯フェードアウト
		public void AllLightFadeOut(int index)
		{
			string[] Code = new string[8]
				{
					"177D7D7D00000000000000001E0000",
					"177D000000000000000000001E0000",
					"177D320000000000000000001E0000",
					"177D7D0000000000000000001E0000",
					"17007D0000000000000000001E0000",
					"1700007D00000000000000001E0000",
					"177D007D00000000000000001E0000",
					"177D0D4A00000000000000001E0000"
				};
			LightUpGameAction(Code[index]);
		}


		public void AllLightFastFadeOut(int index)
		{
			// Same colours as AllLightFadeOut, but with "0A" where that table has "1E".
			string[] Code = new string[8]
				{
					"177D7D7D00000000000000000A0000",
					"177D000000000000000000000A0000",
					"177D320000000000000000000A0000",
					"177D7D0000000000000000000A0000",
					"17007D0000000000000000000A0000",
					"1700007D00000000000000000A0000",
					"174B007D00000000000000000A0000",
					"177D0D4A00000000000000000A0000"
				};
			LightUpGameAction(Code[index]);
		}

		public void AllLightUpFadeOut_SelectColor(string Color1 = "7D0000", string Color2 = "", int bright = 0)
		{
			// An empty Color2 means the hue uses the same colour as the board.
			if (Color2.Equals(string.Empty))
			{
				Color2 = Color1;
			}
			// "17" + Color1 + 22 fixed characters gives 30 characters, the same layout as the
			// AllLightFadeOut entries.
			string Code = "17" + Color1 + "00000000000000001E0000";
			LightUpGameAction(Code);
			CutInFadeOutHue(Color2, 1, 0.1f,0,bright);
		}

		//虹色ボードが外から回転
		public void AllRunAction(int index)
		{
			string[] Code = new string[8]
			{
				"197D7D7D0000000000000000500100",
				"197D00000000000000000000500100",
				"197D32000000000000000000500100",
				"197D7D000000000000000000500100",
				"19007D000000000000000000500100",
				"19007D7D0000000000000000500100",
				"194B007D0000000000000000500100",
				"197D0D4A0000000000000000500100"
			};
			LightUpGameAction(Code[index]);
		}

		//ターゲット３方向に回るライト！
		public void ThreeWayWindmill(int index)
		{
			string[] Code = new string[8]
			{
				"1A7D7D7D0000000000000001050000",
				"1A7D00000000000000000001050000",
				"1A7D32000000000000000001050000",
				"1A7D7D000000000000000001050000",
				"1A007D000000000000000001050000",
				"1A00007D0000000000000001050000",
				"1A4B007D0000000000000001050000",
				"1A7D0D4A0000000000000001050000"
			};
			LightUpGameAction(Code[index]);
		}

		//中央発信プレイヤーの色点滅
		public void Windmill(int index)
		{
			string[] Code = new string[8]
			{
				"1D7D7D7D0000000000002E000A0000",
				"1D7D00000000000000002E000A0000",
				"1D7D32000000000000002E000A0000",
				"1D7D7D000000000000002E000A0000",
				"1D007D000000000000002E000A0000",
				"1D00007D0000000000002E000A0000",
				"1D4B007D0000000000002E000A0000",
				"1D7D0D4A0000000000002E000A0000"
			};
			LightUpGameAction(Code[index]);
		}

		//Mattless
		public void LEDChannel(int index)
		{
			// Entry 0 is an empty string, so only the two-character mattress flag is sent for
			// index 0.
			string[] Code = new string[8]
			{
				string.Empty,
				"1E7D00000000000000000000460000",
				"1E7D32000000000000000000460000",
				"1E7D7D000000000000000000460000",
				"1E007D000000000000000000460000",
				"1E00007D0000000000000000460000",
				"1EC0007D0000000000000000460000",
				"1EBE00620000000000000000460000"
			};
			LightUpGameAction(Code[index]);
		}

		//赤と青の消灯点灯を交互
		public void CrossWave(int index)
		{
			string[] Code = new string[8]
			{
				"17D7D7D7D7D7D7D7D7DF0100230100",
				"17DF00007D00007D3C000200230100",
				"17DF72007D42007D42000200280100",
				"17D7DF007D7D007D7D000200230100",
				"1F007D00007D0005F5D60200230100",
				"1F00007D00007D00CC7D0200230100",
				"1F4B007D4B007D00487D0200230100",
				"1F7D0D4A7D0D4AFC16620200230100"
			};
			LightUpGameAction(Code[index]);
		}

		//赤と青の消灯点灯を交互
		public void XWave(int index)
		{
			// This table has nine entries, so indexes 0 to 8 are valid, and entry 8 is one of
			// CrossWave's rows.
			string[] Code = new string[9]
				{
					"17D7D7D7D7D7D7D7D7DF0200230100",
					"17DF00007D00007D3C000200230100",
					"17DF72007D42007D42000200280100",
					"17D7DF007D7D007D7D000200230100",
					"1F007D00007D0005F5D60200230100",
					"1F3243553243553243550200050200",
					"1F4B007D4B007D00487D0200230100",
					"1F7D0D4A7D0D4AFC16620200230100",
					"1F00007D00007D00CC7D0200230100"
				};
			LightUpGameAction(Code[index]);
		}

		//赤と青の消灯点灯を交互
		public void CrossWaveTwoHalfLine(int index)
		{
			// Entries 0, 2 and 3 are the short string "0000", and it is sent as it is.
			string[] Code = new string[8]
			{
				"0000",
				"227D00007D00007D3C000100050500",
				"0000",
				"0000",
				"22007D00007D00A87D000100050200",
				"2200007D00007D00E47D0100050200",
				"224B007D4B007D00487D0100050200",
				"227D0D4A7D0D4AFC16620100050200"
			};
			LightUpGameAction(Code[index]);

		}

		public void SideWaveTwoHalfLine(int index)
		{
			// Same rows as CrossWaveTwoHalfLine except one byte per entry.
			string[] Code = new string[8]
				{
					"0000",
					"227D00007D00007D3C000000050200",
					"0000",
					"0000",
					"22007D00007D00A87D000000050200",
					"2200007D00007D00E47D0000050200",
					"224B007D4B007D00487D0000050200",
					"227D0D4A7D0D4AFC16620000050200"
				};
			LightUpGameAction(Code[index]);
		}

		//全プレイヤー点滅<-エンドレス
		public void EndlessAllFlash(int index)
		{
			string[] Code = new string[8]
				{
					"647D7D7D00000000000000005A0500",
					"647D000000000000000000005A0500",
					"647D320000000000000000005A0500",
					"647D7D0000000000000000005A0500",
					"64007D0000000000000000005A0500",
					"6400007D00000000000000005A0500",
					"644B007D00000000000000005A0500",
					"647D0D4A00000000000000005A0500"
				};
			// Sends first and only then starts the reset; starting it first would let this send
			// cancel it.
			LightUpGameAction(Code[index]);
			StartEndFlashAction();


		}

		IEnumerator MattlessLightUp(int index)
		{
			string[] MattlessLightUparray = new string[8]
				{
					"327D7D7D0000000000000000000064",
					"327D00000000000000000000000064",
					"327D32000000000000000000000064",
					"327D7D000000000000000000000064",
					"32007D000000000000000000000064",
					"3200007D0000000000000000000064",
					"327D007D0000000000000000000064",
					"327D0D4A0000000000000000000064"
				};
			// Every mattress coroutine waits 0.02 s and then goes through LightUpMattless, which
			// drops the command when the mattress setting is off.
			yield return new WaitForSeconds(0.02f);
			LightUpMattless(MattlessLightUparray[index]);
		}

		IEnumerator MattlessDarkLightUp(int index)
		{
			string[] MattlessLightUparray = new string[8]
				{
					"327D7D7D0000000000000000000014",
					"327D00000000000000000000000014",
					"327D32000000000000000000000014",
					"327D7D000000000000000000000014",
					"32007D000000000000000000000014",
					"3200007D0000000000000000000014",
					"327D007D0000000000000000000014",
					"327D0D4A0000000000000000000014"
				};
			yield return new WaitForSeconds(0.02f);
			LightUpMattless(MattlessLightUparray[index]);
		}

		IEnumerator MattlessFadeInOut(int index)
		{
			string[] MattlessLightUparray = new string[8]
				{
					"337D7D7D00000000000000000A0000",
					"337D000000000000000000000A0000",
					"337D320000000000000000000A0000",
					"337D7D0000000000000000000A0000",
					"33007D0000000000000000000A0000",
					"3300007D00000000000000000A0000",
					"337D007D00000000000000000A0000",
					"337D0D4A00000000000000000A0000"
				};
			yield return new WaitForSeconds(0.02f);
			LightUpMattless(MattlessLightUparray[index]);
		}
		//色、COUNTをスキップ合わせ
		IEnumerator MattlessCustomFadeInOut(string Color, string Count)
		{
			// "33" + Color + 18 fixed characters + Count + "00" gives 30 characters. Count must be
			// exactly two hex characters to keep that length.
			string Mattlesscode = "33" + Color + "00000000000000000A" + Count + "00";
			yield return new WaitForSeconds(0.02f);
			LightUpMattless(Mattlesscode);
		}

		/// <summary>
		/// Unlike the other mattress coroutines, the wait is a parameter, defaulting to 0.02 s.
		/// BackGroundLightUp uses the default.
		/// </summary>
		IEnumerator MattlessEndlessFadeInOut(int index, float delay = 0.02f)
		{
			string[] MattlessLightUparray = new string[8]
				{
					"337D7D7D00000000000000000A0A00",
					"337D000000000000000000000A0A00",
					"337D320000000000000000000A0A00",
					"337D7D0000000000000000000A0A00",
					"33007D0000000000000000000A0A00",
					"3300007D00000000000000000A0A00",
					"337D007D00000000000000000A0A00",
					"337D0D4A00000000000000000A0A00"
				};
			yield return new WaitForSeconds(delay);
			LightUpMattless(MattlessLightUparray[index]);
		}

		IEnumerator MattlessColorChange(int index)
		{
			string[] MattlessLightUparray = new string[8]
				{
					"357D7D7D0000000000000000140A00",
					"347D000000000000000000000A0000",
					"347D320000000000000000000A0000",
					"347D7D0000000000000000000A0000",
					"34007D0000000000000000000A0000",
					"3400007D00000000000000000A0000",
					"347D007D00000000000000000A0000",
					"347D0D4A00000000000000000A0000"
				};
			yield return new WaitForSeconds(0.02f);
			LightUpMattless(MattlessLightUparray[index]);
		}

		IEnumerator MattlessCustomColorChange(string Color1, string Color2, string Count = "01")
		{
			// "34" + two colours + 12 fixed characters + Count + "00" gives 30 characters. Count
			// defaults to "01".
			string SendCode = "34" + Color1 + Color2 + "000000000005" + Count + "00";
			yield return new WaitForSeconds(0.02f);
			LightUpMattless(SendCode);
		}

		IEnumerator MattlessCutInCutOut(int index)
		{
			string[] MattlessLightUparray = new string[8]
				{
					"367D7D7D00000000000000000A0000",
					"367D000000000000000000000A0000",
					"367D320000000000000000000A0000",
					"367D7D0000000000000000000A0000",
					"36007D0000000000000000000A0000",
					"3600007D00000000000000000A0000",
					"367D007D00000000000000000A0000",
					"367D0D4A00000000000000000A0000"
				};
			yield return new WaitForSeconds(0.02f);
			LightUpMattless(MattlessLightUparray[index]);
		}

		IEnumerator MattlessCutInKeepCutOut(int index, string count)
		{
			string[] MattlessLightUparray = new string[8]
				{
					"367D7D7D000000000000000014",
					"367D0000000000000000000014",
					"367D320000000000000000001400",
					"367D7D00000000000000000014",
					"36007D00000000000000000014",
					"3600007D000000000000000014",
					"367D007D00000000000000001400",
					"367D0D4A000000000000000014"
				};
			// Appends the caller's count and "00" to the table row chosen by index.
			string SendCode = MattlessLightUparray[index] + count + "00";
			yield return new WaitForSeconds(0.02f);
			LightUpMattless(SendCode);
		}

		IEnumerator MattlessCutInFadeOut(int index)
		{
			string[] MattlessLightUparray = new string[8]
				{
					"377D7D7D00000000000000000A0000",
					"377D000000000000000000000A0000",
					"377D320000000000000000000A0000",
					"377D7D0000000000000000000A0000",
					"37007D0000000000000000000A0000",
					"37007D7D00000000000000000A0000",
					"377D007D00000000000000000A0000",
					"377D0D4A00000000000000000A0000"
				};
			yield return new WaitForSeconds(0.02f);
			LightUpMattless(MattlessLightUparray[index]);
		}

		IEnumerator MattlessEndlessFlash(int index)
		{
			string[] MattlessLightUparray = new string[8]
				{
					"377D7D7D00000000000000000A0A00",
					"377D000000000000000000000A0A00",
					"377D320000000000000000000A0A00",
					"377D7D0000000000000000000A0A00",
					"37007D0000000000000000000A0A00",
					"3700007D00000000000000000A0A00",
					"377D007D00000000000000000A0A00",
					"377D0D4A00000000000000000A0A00"
				};
			yield return new WaitForSeconds(0.02f);
			LightUpMattless(MattlessLightUparray[index]);
		}

		IEnumerator Mattless3Flash(int index)
		{
			string[] MattlessLightUparray = new string[8]
				{
					"377D7D7D00000000000000000A0300",
					"377D000000000000000000000A0300",
					"377D320000000000000000000A0300",
					"377D7D0000000000000000000A0300",
					"37007D0000000000000000000A0300",
					"37007D7D00000000000000000A0300",
					"377D007D00000000000000000A0300",
					"377D0D4A00000000000000000A0300"
				};
			yield return new WaitForSeconds(0.02f);
			LightUpMattless(MattlessLightUparray[index]);
		}

		IEnumerator Mattless4Flash(int index)
		{
			string[] MattlessLightUparray = new string[8]
				{
					"377D7D7D00000000000000000A0400",
					"377D000000000000000000000A0400",
					"377D320000000000000000000A0400",
					"377D7D0000000000000000000A0400",
					"37007D0000000000000000000A0400",
					"37007D7D00000000000000000A0400",
					"377D007D00000000000000000A0400",
					"377D0D4A00000000000000000A0400"
				};
			yield return new WaitForSeconds(0.02f);
			LightUpMattless(MattlessLightUparray[index]);
		}

		IEnumerator Mattless5Flash(int index)
		{
			string[] MattlessLightUparray = new string[8]
				{
					"377D7D7D00000000000000000A0500",
					"377D000000000000000000000A0500",
					"377D320000000000000000000A0500",
					"377D7D0000000000000000000A0500",
					"37007D0000000000000000000A0500",
					"3700007D00000000000000000A0500",
					"377D007D00000000000000000A0500",
					"377D0D4A00000000000000000A0500"
				};
			yield return new WaitForSeconds(0.02f);
			LightUpMattless(MattlessLightUparray[index]);
		}

		IEnumerator MattlessFadeInOut_SelectColor(string Color1 = "7D0000")
		{
			// "37" + Color1 + 22 fixed characters gives 30 characters before the mattress flag is
			// added.
			string sendCode = "37" + Color1 + "00000000000000000A0000";
			yield return new WaitForSeconds(0.02f);
			LightUpMattless(sendCode);
		}

		#endregion
	}
}
