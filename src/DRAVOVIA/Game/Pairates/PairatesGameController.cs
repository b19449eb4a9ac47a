/*
 * Runs a dart game in which each player's bull hits damage a pirate ship, and after the third ship
 * sinks, hits open a treasure chest for combo-multiplied points. A board hit goes from OnBoardHit
 * through ScoreJudge, which turns the dart key into points for the configured level, then into
 * ship damage or a chest opening. Each player's state lives in a PairatesGBPlayer array reached by
 * 1-based index through GetPairatesGBplayer. On the first throw of a turn, SetResetScore snapshots
 * combo, ship life, score and destroy count, so OnRoundReverse can roll the turn back. Delayed
 * visuals run as coroutines started on PM and as Invoke calls; their handles are kept in fields so
 * that player changes and reversals can stop them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRAVOVIA.Game.UI.Pairates;
using static TeldaDor.GM;
using DRAVOVIA;
using static GBEntities;

namespace DRAVOVIA.Game.Pairates
{
	public class PairatesGameController : BaseGameControllor
	{
		/// <summary>
		/// Both take effect only when _FakeTest is set. The first seeds every player's destroy
		/// count, and 3 also enters bonus mode; the second forces the miss clip number when it is
		/// non-zero.
		/// </summary>
		public int _FakeDestroyCount;
		public int _FakeMissNumber;

		/// <summary>
		/// Read from the pirates_game_level setting in Start. "Easy" and "Hard" have their own
		/// scoring in ScoreJudge; any other value, including null, falls to the default bull-only
		/// scoring.
		/// </summary>
		private string mGamelevel;
		/// <summary>
		/// Set by ReverseTarget and cleared again by OnRoundReverse right after that call and by
		/// InitScore.
		/// </summary>
		private bool mReverseTarget;
		private int mRemainScore;
		/// <summary>
		/// Combo used for the latest bonus hit, captured before AdditionCombo updates it; HitChest
		/// shows this value.
		/// </summary>
		private int mBonusCombo;
		/// <summary>
		/// 1-based player and round the controller is tracking. OnPlayerChange uses the old values
		/// to add miss marks before it copies the new ones from GJ.
		/// </summary>
		private int mPlayerIndex;
		private int mRoundIndex;
		/// <summary>
		/// Set whenever SetResetScore takes a snapshot. OnPlayerChange snapshots again only when no
		/// snapshot was made during the turn, then clears the flag.
		/// </summary>
		private bool mCreateCache;
		/// <summary>
		/// True from the start of a sinking clip until DestroyEnd runs 5 seconds later; while it is
		/// set, attack damage does not start new ship clips.
		/// </summary>
		private bool mDestroyAnimation;
		private PairatesGBPlayer[] pairatesGBPlayer;
		private string mSoundkey;

		public GameObject _Pirates;
		public GameObject _Chest;
		public GameObject _ChestParticle;
		public GameObject[] _Smokes;

		public GameObject _PlayerAttack;
		public GameObject _PiratesAttack;

		public GameObject _3dCamera;
		public GameObject _Night;
		public GameObject _Day;

		/// <summary>
		/// Ship prefabs indexed by destroy count 0 to 2; a count of 3 or more shows the chest
		/// instead.
		/// </summary>
		public GameObject[] _PiratesObjects;
		public GameObject _ChestObject;
		public GameObject _ChestParticleObject;

		private Animator mPlayerAttackAnimation;
		private Animator mPiratsAttackAnimation;
		private GameObject mPirats;
		private Animator mPiratsAnimation;
		private GameObject mChest;
		private Animator mChestAnimation;

		/// <summary>
		/// Coroutine handles are kept so they can be stopped later; each coroutine is started on
		/// PM, not on this component.
		/// </summary>
		private IEnumerator ShowNextShipAnimationcoroutine;
		private bool mShake;
		private IEnumerator smokeAnimationcoroutine;
		private IEnumerator destroyAnimationcoroutine;
		private IEnumerator CloseAnimationcoroutine;

		public string _Fake_GameLevel = "Nomal"; // Easy + Hard + nomal

		/// <summary>
		/// Seconds between a sinking and the next ship or the chest; the sinking smoke also stays
		/// up this long.
		/// </summary>
		private float mNextDelayAnimation = 7;

		public string SoundKey
		{
			get { return this.mSoundkey; }
		}

		/// <summary>
		/// InitScore must build the player array before InitPairatsAnimator reads player 1's
		/// destroy count and entry flag.
		/// </summary>
		private void InitGame()
		{
			this.InitScore();

			TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<PairatesGUIController>().StartBGM();
			this.InitPairatsAnimator(this.GetDestroyCount(1));
			this.GetAnimator();
		}
		
		/// <summary>
		/// Rebuilds per-player state for the current player count and starts tracking player 1,
		/// round 1; every player gets an initial snapshot so an early reversal has something to
		/// restore.
		/// </summary>
		private void InitScore()
		{
			this.mPlayerIndex = 1;
			this.mRoundIndex = 1;
			this.pairatesGBPlayer = new PairatesGBPlayer[GJ.PlayerCount];
			// The loop is 1-based to match GetPairatesGBplayer and stores each player at i - 1.
			for (int i = 1; i <= this.pairatesGBPlayer.Length; i++)
			{
				this.pairatesGBPlayer[i - 1] = new PairatesGBPlayer();
				if (_FakeTest)
				{
					if (_FakeDestroyCount == 3)
					{
						this.pairatesGBPlayer[i - 1].DestroyCount = 3;
						this.SetBounusMode(i);
					}
					else
						this.pairatesGBPlayer[i - 1].DestroyCount = _FakeDestroyCount;
				}
				// The snapshot is taken after any test seeding, so reversing the first turn
				// returns to the seeded state.
				this.SetResetScore(i);
				this.SetResetMode(this.GetPairatesGBplayer(i));
			}

			this.mReverseTarget = false;
			this.mCreateCache = false;
		}
		
		private void GetAnimator()
		{
			this.mPlayerAttackAnimation = this._PlayerAttack.GetComponent<Animator>();
			this.mPiratsAttackAnimation = this._PiratesAttack.GetComponent<Animator>();
		}

		/// <summary>
		/// Destroys every spawned ship, chest and particle under the three parent objects and hides
		/// all smoke; the prefab fields are left untouched.
		/// </summary>
		public void Delete3Dobject()
		{
			foreach (Transform child in this._Pirates.transform)
			{
				Destroy(child.gameObject);
			}
			foreach (Transform child in this._Chest.transform)
			{
				Destroy(child.gameObject);
			}
			foreach(Transform child in this._ChestParticle.transform)
			{
				Destroy(child.gameObject);
			}
			foreach(GameObject smoke in this._Smokes)
			{
				smoke.SetActive(false);
			}
		}
		
		/// <summary>
		/// In test mode the fake level is written to the configuration first, so the read below
		/// picks it up; all of this happens before base.Start runs.
		/// </summary>
		protected override void Start()
		{
			if (_FakeTest)
			{
				GJ.AddConfigur("pirates_game_level", _Fake_GameLevel, false);
			}

			mGamelevel = GJ.GetConfigur<string>("pirates_game_level", null);

			GJ.MaxRound = 12;
			GJ.OnPlayerChange += this.OnPlayerChange;
			base.Start();
		}
		
		protected override void OnGameStart()
		{
			base.OnGameStart();
			this.InitGame();
		}

		protected override void OnGameRestart()
		{
			base.OnGameRestart();
			this.InitGame();
		}

		/// <summary>
		/// Handles one dart. A zero score plays a miss; a positive score either hits the chest in
		/// bonus mode or damages the ship and may sink it.
		/// </summary>
		protected override void OnBoardHit(int round, int gThrow, string key)
		{
			PairatesGBPlayer player = this.GetPairatesGBplayer(mPlayerIndex);

			// The snapshot is taken before base.OnBoardHit and before scoring, so the cache holds
			// the state from before this turn.
			if(gThrow == 1)
			{
				this.SetResetMode(player);
				this.SetResetScore(mPlayerIndex);
			}
			base.OnBoardHit(round, gThrow, key);

			int scoreDamage = 0;

			// A chest opening from the previous dart is frozen on its first frame and leftover
			// particles are removed before the new result plays.
			this.ResetChest();
			GJ.GameCtl.GUI.GetComponent<PairatesGUIController>()._AimingDelayTime = 1.5f;

			scoreDamage = this.ScoreJudge(player, round, gThrow, key);
			// Reads back the key ScoreJudge just recorded for this throw, which may be an Easy
			// rewrite or MISS@.
			LEDController.TargetHit(this.GetRemainKey(GJ.CurrentPlayerIndex, gThrow, round), "7D0000", "7D3200", GJ.CurrentPlayerIndex);

			// A zero score covers misses and zero-point hits at every level; the bonus flag is
			// still passed, so the miss clip runs at bonus speed.
			if (scoreDamage == 0)
			{
				key = "MISS@";
				//Player Attack Animation
				this.AttackPlayerAnimation(false, this.SoundKey, this.GetPairatesGBplayer(mPlayerIndex).BounusModeFlag);
				return;
			}

			if(player.BounusModeFlag)
			{
				//BonusAnimation
				this.AttackPlayerAnimation(true, this.SoundKey, true);
				// A hit can land in bonus mode before the chest exists, during the delay after the
				// third sinking. The pending ActiveBonusMode is then cancelled, the scene cleared
				// and the chest built at once.
				if (mChestAnimation == null)
				{
					if(IsInvoking("ActiveBonusMode"))
					{
						this.Delete3Dobject();
						CancelInvoke("ActiveBonusMode");
					}
					
					this.InitBonusAnimation();
				}
				// Chest hits set a 2.5-second aiming delay, against 1.5 seconds for other hits.
				GJ.GameCtl.GUI.GetComponent<PairatesGUIController>()._AimingDelayTime = 2.5f;
				this.HitChest(mBonusCombo);
			}
			else
			{
				//Player Attack Animation
				this.AttackPlayerAnimation(true, this.SoundKey, false);
				//Pirates Attack Animation
				player.DamageShip(scoreDamage);
				// Damage is applied first, so DamagePirats picks the clip from the reduced life,
				// delayed by 2 seconds.
				this.DamagePirats(player, true);

				// DestroyJudge also increments the destroy count, so the third sinking reads 3
				// here and enters bonus mode. Earlier sinkings queue the next ship after
				// mNextDelayAnimation; clearing ShowEntryAnimation makes it play its admission
				// clip.
				if (this.DestroyJudge(player))
				{
					//Destroy Pirats
					if (player.DestroyCount == 3)
					{
						//show load チェスト画面 出現
						this.SetBounusMode(mPlayerIndex);
					}
					else
					{
						//Show Next Ship			
						this.GetPairatesGBplayer(mPlayerIndex).ShowEntryAnimation = false;
						this.SetNextShip(mPlayerIndex, true);
					}
				}
			}
		}

		/// <summary>
		/// Finishes the leaving player's turn, switches the tracked indexes, stops pending ship,
		/// chest and bonus-mode work, and rebuilds the scene for the new player unless
		/// GJ.ClickReverse is set.
		/// </summary>
		private void OnPlayerChange()
		{
			// When the turn had no first-throw snapshot, the leaving player's bonus combo is reset
			// and a snapshot is taken now.
			if(!mCreateCache)
			{
				this.GetPairatesGBplayer(mPlayerIndex).ResetBonusCombo();
				this.SetResetScore(mPlayerIndex);
			}
			mCreateCache = false;
			// Miss marks fill the old round's unthrown slots before mRoundIndex and mPlayerIndex
			// are overwritten.
			this.AddMissMark(mPlayerIndex, mRoundIndex);
			this.mRoundIndex = GJ.CurrentRound;
			this.mPlayerIndex = GJ.CurrentPlayerIndex;
			GJ.GameCtl.GUI.GetComponent<PairatesGUIController>()._AimingDelayTime = 1.5f;

			PairatesGBPlayer player = this.GetPairatesGBplayer(mPlayerIndex);

			this.ResetChest();
			this.StopDamageAnimation();
			// Clearing mChest lets InitBonusAnimation build a fresh chest for the next player.
			this.mChest = null;
			if (ShowNextShipAnimationcoroutine != null)
			{
				PM.StopCoroutine(ShowNextShipAnimationcoroutine);
				ShowNextShipAnimationcoroutine = null;
			}
			if (CloseAnimationcoroutine != null)
				PM.StopCoroutine(CloseAnimationcoroutine);
			CloseAnimationcoroutine = null;

			if (IsInvoking("ActiveBonusMode"))
			{
				CancelInvoke("ActiveBonusMode");
			}

			// A player in bonus mode gets the chest back through InitPairatsAnimator, since their
			// destroy count is 3 or more. Other players get their ship back through SetNextShip,
			// without the sinking delay.
			if (player.BounusModeFlag)
			{
				if(!GJ.ClickReverse)
					this.InitPairatsAnimator(GetDestroyCount(mPlayerIndex));
			}
			else
			{
				if(!GJ.ClickReverse)
					this.SetNextShip(mPlayerIndex);
			}
		}
		/// <summary>
		/// Undoes the current turn. It rolls back mode and destroy count, restores the cached combo
		/// or ship life and the score, clears the round's keys and cancels pending bonus and
		/// next-ship work.
		/// </summary>
		protected override void OnRoundReverse(List<string> keys)
		{
			base.OnRoundReverse(keys);

			PairatesGBPlayer player = this.GetPairatesGBplayer(mPlayerIndex);

			this.ReverseTarget(player);
			// Clearing the guard right away lets the next reversal roll back again.
			this.mReverseTarget = false;
			this.mChest = null;
			this.ReverseScore(GJ.CurrentPlayerIndex);
			this.ResetChest();
			this.ReverseRound(GJ.CurrentPlayerIndex, GJ.CurrentRound);
			if (IsInvoking("ActiveBonusMode"))
			{
				CancelInvoke("ActiveBonusMode");
			}
			if (ShowNextShipAnimationcoroutine != null)
			{
				PM.StopCoroutine(ShowNextShipAnimationcoroutine);
				ShowNextShipAnimationcoroutine = null;
			}
			// Rebuilding from the restored destroy count shows a ship, or the chest at 3 or more.
			this.InitPairatsAnimator(GetDestroyCount(GJ.CurrentPlayerIndex));

			if (CloseAnimationcoroutine != null)
				PM.StopCoroutine(CloseAnimationcoroutine);
		}
		/// <summary>
		/// For each player, settles the bonus round and joins award counts into a string. It then
		/// submits the score unless testing is on or the player has no dranetecId.
		/// </summary>
		protected override void OnGameOver()
		{
			base.OnGameOver();
			for(int i=1;i<=GJ.PlayerCount;i++)
			{
				GBPlayer player = GJ.GetPlayer(i);
				string tempAwardJson = string.Empty;
				PairatesGBPlayer pirator = GetPairatesGBplayer(i);
				pirator.SetBonusRound();

				foreach (KeyValuePair<int, int> pair in GUI.Award.GetAllAwardCounts(i))
				{
					
					// For counts {2:1, 5:3} the loop builds "2,1;5,3;", and the trailing ';' is
					// removed below.
					string tempstr = pair.Key.ToString() + "," + pair.Value.ToString() + ";";
					tempAwardJson += tempstr;
				}
				
				if (tempAwardJson != string.Empty)
				{
					tempAwardJson = tempAwardJson.Remove(tempAwardJson.Length - 1, 1);
				}

				// Test runs and players without a dranetecId still get their bonus round set and
				// awards built but submit nothing.
				if (_FakeTest || player.PlayerEntiy.dranetecId == string.Empty)
					continue;

				string tempScore = pirator.Score.ToString();
				// Easy and Hard submit a score of "0"; only other levels submit the real total.
				if (mGamelevel != null)
				{
					if (mGamelevel.Equals("Easy") || mGamelevel.Equals("Hard"))
					{
						tempScore = "0";
					}
				}
				// The score and the joined award string are the only per-game values; the
				// remaining arguments are fixed.
				var entity = new GBResultEntity(
					0, player.PlayerEntiy.dranetecId, 412, GJ.PlayerCount, "211", tempScore, string.Empty,
					tempAwardJson, "0", "0", "0", string.Empty, 0, 100);

				
				GJ.GetPlayer(i).PrepareRusult(entity);
				NM.GameNet.PrepareResult(player);
			}
		}
		/// <summary>
		/// Turns a dart key into points for the level and applies the bonus combo. It adds the
		/// result to the player's score and records the final key, which is kept as SoundKey for
		/// the hit, miss and chest effects.
		/// </summary>
		public int ScoreJudge(PairatesGBPlayer player, int round, int gThrow, string key)
		{
			string hitArea = GJ.GetDart(key);
			int score = GJ.GetScore(key);

			switch (mGamelevel)
			{
				case "Easy":
					score = this.EasyScore(hitArea, key);
					key = this.EasyKey(hitArea, key);
					break;
				case "Hard":
					if (!hitArea.Equals("D-BULL"))
					{
						score = 0;
						key = "MISS@";
					}
					break;
				// Only bull hits count at the default level. The key's own score is used, minus 25
				// when the area name contains "S", so 50 becomes 25; everything else is a
				// zero-point MISS@.
				default:
					if (hitArea.Contains("BULL"))
					{
						if (hitArea.Contains("S"))
						{
							score -= 25;
						}
					}
					else
					{
						score = 0;
						key = "MISS@";
					}
					break;
			}

			// In bonus mode a hit is multiplied by the current combo before AdditionCombo updates
			// it; a miss resets the combo instead. Example: a combo of 2 and a 50-point hit gives
			// 100 and sets mBonusCombo to 2.
			if(player.BounusModeFlag)
			{
				if (key != "MISS@" && score != 0)
				{
					score *= player.BonusCombo;
					mBonusCombo = player.BonusCombo;
					player.AdditionCombo();
				}
				else
				{
					player.ResetBonusCombo();
					score *= player.BonusCombo;
				}
			}

			// Score is added and the key recorded even when the score is zero, so every throw gets
			// a key entry.
			player.Score += score;
			player.AddKeyList(round, gThrow, key);
			this.mSoundkey = key;
			return score;
		}

		/// <summary>
		/// Any bull gives 50; otherwise an area name containing "1" gives 25, and all else gives 0.
		/// </summary>
		public int EasyScore(string hitarea, string key)
		{
			int score = 0;
			string area = GJ.GetAreaName(key).ToString();
			if (hitarea.Contains("BULL"))
			{
				score += 50;
			}
			else if (area.Contains("1"))
			{
				score += 25;
			}
			return score;
		}

		/// <summary>
		/// Rewrites the key in step with EasyScore, so bulls and "1" areas are recorded under fixed
		/// keys; other throws keep their original key.
		/// </summary>
		public string EasyKey(string hitarea, string key)
		{
			string area = GJ.GetAreaName(key).ToString();
			if (hitarea.Contains("BULL"))
			{
				key = "4.0@";
			}
			else if (area.Contains("1"))
			{
				key = "8.0@";
			}
			return key;
		}


		/// <summary>
		/// Fills each unthrown slot from 1 to MaxThrow in the round with MISS@, so a turn left
		/// early still has a key for every throw. Skipped while GJ.ClickReverse is set.
		/// </summary>
		public void AddMissMark(int index, int round)
		{
			if (GJ.ClickReverse)
				return;

			for(int i=1;i<=TeldaDor.GM.GJ.MaxThrow;i++)
			{
				if (GetPairatesGBplayer(index).GetKey(round, i) == null)
				{
					GetPairatesGBplayer(index).AddKeyList(round, i, "MISS@");
				}
			}
		}
		/// <summary>
		/// A sinking also increments the destroy count, so this must run only once per hit.
		/// </summary>
		public bool DestroyJudge(PairatesGBPlayer player)
		{
			if (player.GetShiplife() <= 0)
			{
				player.AdditionDestroyCount();
				return true;
			}
			return false;
		}
		public void SetRemainScore(int score)
		{
			this.mRemainScore = score;
		}
		public int GetDestroyCount(int player)
		{
			return this.GetPairatesGBplayer(player).DestroyCount;
		}
		public PairatesGBPlayer GetPairatesGBplayer(int player)
		{
			return this.pairatesGBPlayer[player - 1];
		}
		/// <summary>
		/// Copies the current bonus flag into BounusRoundFlagCache as part of the turn snapshot.
		/// </summary>
		public void SetResetMode(PairatesGBPlayer player)
		{
			if(player.BounusModeFlag)
			{
				player.BounusRoundFlagCache = true;
			}
			else
			{
				player.BounusRoundFlagCache = false;
			}
		}
		public int GetPlayerScore(int player)
		{
			return this.GetPairatesGBplayer(player).Score;
		}
		public string GetRemainKey(int player, int gThrow, int round)
		{
			return this.GetPairatesGBplayer(player).GetKey(round, gThrow);
		}

		/// <summary>
		/// Enters bonus mode and records the round. Smoke stays up for mNextDelayAnimation seconds,
		/// then ActiveBonusMode builds the chest unless a player change, a reversal or an early
		/// bonus hit cancels it first.
		/// </summary>
		public void SetBounusMode(int player)
		{
			this.GetPairatesGBplayer(player).BounusModeFlag = true;
			this.GetPairatesGBplayer(player).BonusRound = mRoundIndex;
			this.smokeAnimationcoroutine = DestroySmoke(this.mNextDelayAnimation);
			PM.StartCoroutine(this.smokeAnimationcoroutine);
			Invoke("ActiveBonusMode", mNextDelayAnimation);
		}
		/// <summary>
		/// Takes the snapshot that ReverseScore and ReverseTarget restore; skipped while
		/// GJ.ClickReverse is set.
		/// </summary>
		private void SetResetScore(int player)
		{
			if (GJ.ClickReverse)
				return;

			this.GetPairatesGBplayer(player).CacheBonusCombo();
			this.GetPairatesGBplayer(player).CacheShipLife();
			this.GetPairatesGBplayer(player).CacheScore();
			this.GetPairatesGBplayer(player).CacheDestoyCount();
			mCreateCache = true;
		}
		/// <summary>
		/// Rolls back bonus mode and destroy count once until mReverseTarget is cleared.
		/// </summary>
		private void ReverseTarget(PairatesGBPlayer player)
		{
			if (mReverseTarget)
				return;

			player.ResetMode();
			player.ReverseDestroyCount();
			mReverseTarget = true;
		}
		/// <summary>
		/// A bonus player gets the cached combo back, any other player the cached ship life; the
		/// score is restored for both.
		/// </summary>
		public void ReverseScore(int player)
		{
			if (this.GetPairatesGBplayer(player).BounusModeFlag)
			{
				this.GetPairatesGBplayer(player).ReverseCombo();
			}
			else
			{
				this.GetPairatesGBplayer(player).ReverseShipLife();
			}
			this.GetPairatesGBplayer(player).ReverseScore();
		}
		private void ReverseRound(int player, int round)
		{
			this.GetPairatesGBplayer(player).ResetRound(round);
		}
		private void CheckPlayer(int player)
		{
		}
		/// <summary>
		/// Resets ship life at once but shows the ship later: after mNextDelayAnimation when a ship
		/// was just destroyed, otherwise with a zero wait.
		/// </summary>
		public void SetNextShip(int player, bool destroy = false)
		{
			this.GetPairatesGBplayer(player).SetShipLife();

			float delayTime = 0.0f;
			if (destroy)
				delayTime = this.mNextDelayAnimation;

			// The destroy count is read now, when the coroutine is created, not when the ship
			// appears.
			this.ShowNextShipAnimationcoroutine = (this.ShowNextShip(this.GetDestroyCount(player), delayTime));
			PM.StartCoroutine(this.ShowNextShipAnimationcoroutine);
		}

		/// <summary>
		/// Clears old objects and returns if GJ.IsOver is set. Otherwise it switches the music and
		/// spawns ship 0 or 1 by day, ship 2 at night, or the chest for 3 and up.
		/// </summary>
		private void InitPairatsAnimator(int Shipnumber)
		{
			Delete3Dobject();
			if (GJ.IsOver)
				return;

			TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<PairatesGUIController>().ChangeBGM(Shipnumber);

			this._Night.SetActive(false);
			this._Day.SetActive(true);

			if (Shipnumber >= 3)
			{
				this.InitBonusAnimation();
				return;
			}
			else if(Shipnumber == 2)
			{
				this._Night.SetActive(true);
				this._Day.SetActive(false);
			}

			//Instantiate Pirats
			GameObject structure = this._PiratesObjects[Shipnumber];

			this.mPirats = NGUITools.AddChild(this._Pirates, structure);
			this.mPiratsAnimation = mPirats.GetComponent<Animator>();
			this.CheckPlayer(mPlayerIndex);

			// A ship shown with ShowEntryAnimation false plays its admission clip and sets the
			// flag. Otherwise DamagePirats shows the state for the current life, with no delay.
			if (this.GetPairatesGBplayer(mPlayerIndex).ShowEntryAnimation)
				this.DamagePirats(this.GetPairatesGBplayer(mPlayerIndex));
			else
			{
				this.mPiratsAnimation.Play("Ship1AdmissionAnimation", 0, 0);
				this.GetPairatesGBplayer(mPlayerIndex).ShowEntryAnimation = true;
			}
		}

		/// <summary>
		/// Plays the attack clip, or a random miss clip, at 0.6 speed in bonus mode.
		/// Random.Range(1, 5) with ints gives 1 to 4, which picks one of four Miss clips and
		/// MissEffect index 0 to 3.
		/// </summary>
		private void AttackPlayerAnimation(bool hit, string key, bool BonusMode)
		{
			this._PlayerAttack.SetActive(true);
			if (BonusMode)
			{
				this.mPlayerAttackAnimation.speed = 0.6f;
			}
			else
				this.mPlayerAttackAnimation.speed = 1f;

			if (hit)
			{
				mPlayerAttackAnimation.Play("AttackAnimation", 0, 0);
				TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<PairatesGUIController>().HitEffect(key);
			}
			else
			{
				int num = UnityEngine.Random.Range(1, 5);
				if(_FakeTest && _FakeMissNumber != 0)
				{
					num = _FakeMissNumber;
				}
				string animationName = "Miss" + num + "Animation";
				mPlayerAttackAnimation.Play(animationName, 0, 0);
				
				TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<PairatesGUIController>().MissEffect(num - 1);

				// Outside bonus mode, a miss starts the pirates' counterattack and stops pending
				// ship-damage and chest-close coroutines.
				if (!this.GetPairatesGBplayer(mPlayerIndex).BounusModeFlag)
				{
					PM.StartCoroutine(AttackPiratesAnimation());
					if (this.destroyAnimationcoroutine != null)
						PM.StopCoroutine(this.destroyAnimationcoroutine);
					this.destroyAnimationcoroutine = null;
					if (CloseAnimationcoroutine != null)
						PM.StopCoroutine(CloseAnimationcoroutine);
					CloseAnimationcoroutine = null;
				}
			}
		}

		/// <summary>
		/// Picks the ship clip and smoke count from remaining life: above 100 up to 200 gives no
		/// smoke, above 50 up to 100 one, above 0 up to 50 two. Any other life takes the sinking
		/// branch with three smokes. Example: life 75 plays Ship1_1hitAnimation and lights one
		/// smoke.
		/// </summary>
		private void DamagePirats(PairatesGBPlayer player, bool attack = false)
		{
			float delayTime = 0f;
			int smokeCount = 0;

			// Attack calls delay the clip by 2 seconds and do nothing while mDestroyAnimation is
			// still set.
			if(attack)
			{
				delayTime = 2f;
				if (CheckDestroyShipAnimation())
					return;

			}

			StopDamageAnimation();
			this.destroyAnimationcoroutine = null;

			if (player.GetShiplife() > 100 && player.GetShiplife() <= 200)
			{
				this.destroyAnimationcoroutine = PlayHitAnimation("Ship1StayAnimation", delayTime);
				smokeCount = 0;
			}
			else if (player.GetShiplife() > 50 && player.GetShiplife() <= 100)
			{
				this.destroyAnimationcoroutine = PlayHitAnimation("Ship1_1hitAnimation", delayTime);
				smokeCount = 1;
			}
			else if (player.GetShiplife() > 0 && player.GetShiplife() <= 50)
			{
				this.destroyAnimationcoroutine = PlayHitAnimation("Ship1_2hitAnimation", delayTime);
				smokeCount = 2;
			}
			else
			{
				mDestroyAnimation = true;
				this.destroyAnimationcoroutine = PlayHitAnimation("Ship1_3hitAnimation", delayTime);
				smokeCount = 3;
				// DestroyEnd clears mDestroyAnimation after 5 seconds.
				Invoke("DestroyEnd", 5f);
			}
			if(destroyAnimationcoroutine != null)
				PM.StartCoroutine(this.destroyAnimationcoroutine);
			this.smokeAnimationcoroutine = DestroySmoke(0, true, smokeCount);
			PM.StartCoroutine(this.smokeAnimationcoroutine);
		}

		private void StopDamageAnimation()
		{
			if (this.destroyAnimationcoroutine != null)
				PM.StopCoroutine(this.destroyAnimationcoroutine);
		}

		/// <summary>
		/// Builds the chest only when none exists. It forces day, switches music, replaces a
		/// running smoke coroutine with one that clears smoke immediately, shows the bonus UI and
		/// spawns the chest.
		/// </summary>
		private void InitBonusAnimation()
		{
			if (this.mChest != null)
				return;

			this._Night.SetActive(false);
			this._Day.SetActive(true);

			TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<PairatesGUIController>().ChangeBGM(3);

			if (this.smokeAnimationcoroutine != null)
			{
				PM.StopCoroutine(smokeAnimationcoroutine);
				this.smokeAnimationcoroutine = DestroySmoke(0);
				PM.StartCoroutine(this.smokeAnimationcoroutine);
			}

			TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<PairatesGUIController>().ShowBonusMode();

			//Instapntiate Chest
			this.SetChest();
		}

		private void SetChest()
		{
			GameObject structure = this._ChestObject;
			this.mChest = NGUITools.AddChild(this._Chest, structure);
			this.mChestAnimation = mChest.GetComponent<Animator>();	
		}

		/// <summary>
		/// Each chest hit spawns a particle, restarts the Open clip at 0.8 speed and cancels any
		/// pending close before the combo is shown.
		/// </summary>
		private void HitChest(int bonus)
		{
			//Instapntiate Particle
			GameObject structure = this._ChestParticleObject;
			NGUITools.AddChild(this._ChestParticle, structure);

			mChestAnimation.speed = 0.8f;

			if (this.destroyAnimationcoroutine != null)
				PM.StopCoroutine(this.destroyAnimationcoroutine);
			this.destroyAnimationcoroutine = null;
			this.destroyAnimationcoroutine = PlayHitAnimation("Open", 0f, true);
			PM.StartCoroutine(this.destroyAnimationcoroutine);

			if (CloseAnimationcoroutine != null)
				PM.StopCoroutine(CloseAnimationcoroutine);
			CloseAnimationcoroutine = null;

			TeldaDor.GM.GJ.GameCtl.GUI.GetComponent<PairatesGUIController>().ShowBonusScore(bonus);
		}
		/// <summary>
		/// Cancels a queued particle cleanup and runs it now, then holds the chest on the Open
		/// clip's first frame by setting speed to 0.
		/// </summary>
		private void ResetChest()
		{
			if (IsInvoking("DeletePirticle"))
			{
				CancelInvoke("DeletePirticle");
			}
			this.DeletePirticle();

			if (this.mChestAnimation == null)
				return;

			this.mChestAnimation.speed = 0f;
			mChestAnimation.Play(Animator.StringToHash("Open"), 0, 0);
		}

		/// <summary>
		/// Invoked by name after the bonus delay; it does nothing once GJ.IsOver is set.
		/// </summary>
		private void ActiveBonusMode()
		{
			if (GJ.IsOver)
				return;

			this.InitBonusAnimation();
		}

		/// <summary>
		/// Clears its own handle when done, so player changes and reversals know no ship is
		/// pending.
		/// </summary>
		IEnumerator ShowNextShip(int number, float delayTime)
		{
			yield return new WaitForSeconds(delayTime);

			this.InitPairatsAnimator(number);
			this.ShowNextShipAnimationcoroutine = null;
		}
		/// <summary>
		/// Sets mShake, waits 1 second, plays the pirate attack clip with its sound half a second
		/// later, then shakes the GUI and the 3D camera. The camera shake calls ShakeEnd when it
		/// completes, clearing the flag that Shaking reports.
		/// </summary>
		IEnumerator AttackPiratesAnimation()
		{
			mShake = true;
			yield return new WaitForSeconds(1);
			_PiratesAttack.SetActive(true);

			mPiratsAttackAnimation.Play("AttackAnimation", 0, 0);
			Invoke("AttackPiratesSE", 0.5f);

			// Shakeの実行
			iTween.ShakePosition(TeldaDor.GM.GJ.GameCtl.GUI.GetComponentInChildren<PairatesGUIController>().gameObject, 
			iTween.Hash("x", 0.2f, "y", 0.2f, "delay", .5f));

			// Cameraを揺らす
			iTween.ShakePosition(_3dCamera, 
			iTween.Hash("x", 0.2f, "y", 0.2f, "delay", .5f, "oncompletetarget", this.gameObject, "oncomplete", "ShakeEnd"));
		}

		private void AttackPiratesSE()
		{
			TeldaDor.GM.Sound.PlaySE(SE.Channel.Pirates_PiratesAttack, true);
		}
		public void ShakeEnd()
		{
			this.mShake = false;
		}
		public bool Shaking()
		{
			return this.mShake;
		}
		private bool CheckDestroyShipAnimation()
		{
			return this.mDestroyAnimation;
		}
		private void DestroyEnd()
		{
			this.mDestroyAnimation = false;
		}
		/// <summary>
		/// With smokeCount 3, plays the sinking sound and effect at once. After time seconds it
		/// hides all smoke and, if setSmoke is true, shows the first smokeCount smokes, so
		/// smokeCount must not exceed _Smokes.Length.
		/// </summary>
		IEnumerator DestroySmoke(float time, bool setSmoke = false, int smokeCount = 0)
		{
			if(smokeCount == 3)
			{
				TeldaDor.GM.Sound.PlaySE(SE.Channel.Pirates_DestroyPirates, true);
				TeldaDor.GM.GJ.GameCtl.GUI.GetComponentInChildren<PairatesGUIController>().ShowDestroyEffect();
			}
			yield return new WaitForSeconds(time);
			foreach (GameObject smoke in this._Smokes)
			{
				smoke.SetActive(false);
			}
			this.smokeAnimationcoroutine = null;
			if (setSmoke)
			{
				for (int i = 0; i < smokeCount; i++)
				{
					this._Smokes[i].SetActive(true);
				}
			}
		}

		/// <summary>
		/// Chest playback is skipped when the last recorded key was MISS@; otherwise the clip plays
		/// on the current ship.
		/// </summary>
		IEnumerator PlayHitAnimation(string animationName, float delayTime, bool bonus = false)
		{
			yield return new WaitForSeconds(delayTime);
			if (bonus)
			{
				if(this.SoundKey != "MISS@")
					this.mChestAnimation.Play(animationName, 0, 0);
			}
			else
				this.mPiratsAnimation.Play(animationName, 0, 0);
		}
		/// <summary>
		/// Plays the close clip after 2 seconds and removes particles at 2.5 seconds; it does
		/// nothing when no chest exists.
		/// </summary>
		public void CloseChest()
		{
			if (this.mChest == null)
				return;

			this.CloseAnimationcoroutine = this.PlayHitAnimation("ChestCloseAnimation", 2f, true);
			Invoke("DeletePirticle", 2.5f);
			PM.StartCoroutine(this.CloseAnimationcoroutine);
		}

		private void DeletePirticle()
		{
			if (this._ChestParticle.transform == null)
				return;

			foreach (Transform child in this._ChestParticle.transform)
			{
				Destroy(child.gameObject);
			}
		}
	}
}
