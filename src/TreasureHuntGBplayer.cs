using UnityEngine;
using TeldaDor;
using static TeldaDor.GM;
using DRAVOVIA.Game.Treasure;

public class TreasureHuntGBplayer {
	private TreasureHuntGameController	mTresureHuntGtl;
	private	TreasureHuntGameController	_TresureHuntGtl {
		get { 
			if (mTresureHuntGtl == null) {
				mTresureHuntGtl = GJ.GameCtl.GetComponent<TreasureHuntGameController> ();
			}
			return mTresureHuntGtl; }
	}

	public int Score;
	private int ScoreChase;
	/// <summary>
	/// AdditionalScore and DeductionScore count how many gains and losses the player had, not
	/// points.
	/// </summary>
	public int  AdditionalScore;
	private int AdditionalScoreChase;
	public int DeductionScore;
	private int DeductionScoreChase;
	public string HitKey;
	public int ShildItemCount;
	private int ShildItemCountCahce;
	public int BullSkull;
	private int BullSkullCache;
	public int ThrowCount;
	public bool GamePlay {
		get;
		set;
	}

	public bool HitArea;
	public int Rank;
	public int PlayerIndex;



	private bool mGamePlayCache;

	public TreasureHuntGBplayer (int score , int index) {
		Init (score, index);
	}

	/// <summary>
	/// Init the player data.
	/// </summary>
	/// <param name="score">Score.</param>
	/// <param name="index">Index.</param>
	private void Init (int score, int index) {
		ShildItemCount = ThrowCount = Rank = AdditionalScore = DeductionScore = 0;
		Score = score;
		PlayerIndex = index;
		BullSkull = 0;
		HitKey = string.Empty;
		HitArea = false;
		// The cached GamePlay is what ReverseRound restores, so it has to start as true as well.
		mGamePlayCache = GamePlay = true;
		MakeChase ();
	}

	/// <summary>
	/// Make player data chase.
	/// </summary>
	public void MakeChase () {
		CacheScore ();
		CacheBullSkull ();
		CacheShild ();
		CacheAdditionalScore ();
		CacheDeductionScore ();
	}
	/// <summary>
	///  Reverse the player data in that round.
	/// </summary>
	public void ReverseRound () {
		// Restores everything from the last MakeChase snapshot. Throw count, hit key and hit flag
		// are cleared instead.
		ReverseScore ();
		ReverseBullSkull ();
		ReverseShild();
		ResetThrowCount ();
		ReverseAdditionalScore ();
		ReverseDeductionScore ();
		ResetChaceGamePlay ();
	}
	/// <summary>
	/// Increments the throw count.
	/// </summary>
	public void CurrentThrowCount () {
		ThrowCount++;
	}

	/// <summary>
	/// Resets the throw count.
	/// </summary>
	public void ResetThrowCount () {
		ThrowCount = 0;
		HitKey = string.Empty;
		HitArea = false;
	}

	/// <summary>
	/// Sets the chace game play.
	/// </summary>
	public void SetChaceGamePlay () {
		mGamePlayCache = GamePlay;
	}
	/// <summary>
	/// Resets the chace game play.
	/// </summary>
	public void ResetChaceGamePlay () {
		GamePlay = mGamePlayCache;
	}

	/// <summary>
	/// Increments the additional score count.
	/// </summary>
	private void ChangeAdditionalScore () {
		AdditionalScore ++;
	}

	/// <summary>
	/// Caches the additional score count.
	/// </summary>
	private void CacheAdditionalScore () {
		AdditionalScoreChase = AdditionalScore;
	}

	/// <summary>
	/// Reverses the additional score.
	/// </summary>
	private void ReverseAdditionalScore () {
		AdditionalScore = AdditionalScoreChase;
	}

	/// <summary>
	/// Increments the deduction score count.
	/// </summary>
	private void ChangeDeductionScore () {
		DeductionScore ++;
	}

	/// <summary>
	/// Caches the deduction score count.
	/// </summary>
	private void CacheDeductionScore () {
		DeductionScoreChase = DeductionScore;
	}

	/// <summary>
	/// Reverses the deduction score.
	/// </summary>
	private void ReverseDeductionScore () {
		DeductionScore = DeductionScoreChase;
	}

	/// <summary>
	/// Changes the score.
	/// </summary>
	/// <param name="score">Score.</param>
	public void AdditionScore(int score) {
		// A change of zero or less is a loss. If the player holds a shield, one shield is spent
		// and the score is untouched.
		if( score <= 0 ) {
			if (ShildItemCount > 0) {
				ChangeShildCount (-1);
				return;
			}else {
				ChangeDeductionScore ();
			}
		} else {
			ChangeAdditionalScore ();
		}
		Log.i ("Add Scrore" + score);
		int changescore = Score + score;
		// The score never goes below 0.
		if (changescore <= 0) {
			Score = 0;
		} else {
			Score += score;
		}
	}

	/// <summary>
	/// Caches the score.
	/// </summary>
	public void CacheScore () {
		ScoreChase = Score;
	}

	/// <summary>
	/// Reverses the score.
	/// </summary>
	public void ReverseScore () {
		Score = ScoreChase;
	}

	/// <summary>
	/// Drains the score.
	/// </summary>
	/// <param name="score">Score.</param>
	public int 	DrainScore(int score) {
		// A shield blocks the whole drain. The return value is the number of points actually
		// taken, which is never more than the score.
		if (ShildItemCount > 0) {
			ChangeShildCount (-1);
			return 0; 
		}
		int value = Score - score;
		Log.i (" player drainscore:" + value);
		Log.i (" Score:" + Score + " score:" + score);
		ChangeDeductionScore ();
		if (value <= 0) {
			value = Score;
			Score = 0;
		} else {
			Score -= score;
			value = score;
		}
		Log.i (" player drainscore2:" + value);
		return value;
	}

	/// <summary>
	/// Changes the bull skull count.
	/// </summary>
	/// <param name="score">Score.</param>
	/// <param name="addtion">If set to <c>true</c>, a shield can block the change.</param>
	public void ChangeBullSkullCount (int score, bool addtion = true) {
		// Bull skulls are tracked only in games with more than one player. The addtion flag lets
		// DeleteBullskull bypass the shield.
		if (GJ.PlayerCount != 1) {
			if (addtion && ShildItemCount > 0) {
				ChangeShildCount (-1);
				return;
			}
			BullSkull += score;
			if (BullSkull <= 0) {
				BullSkull = 0;
			}
			Log.i ("Bull skull Count:" + BullSkull);
		}
	}

	/// <summary>
	/// Updates whether the player may play, based on the bull skulls held.
	/// </summary>
	public void	CheckGamePlay () {
		if (GJ.PlayerCount != 1) {
			if (GamePlay) {
				if (HaveBullSkull ()) {
					Log.i ("not play");
					GamePlay = false;
				} else {
					Log.i ("Game play");
					GamePlay = true;
				}
			} else {
				if (HaveBullSkull ()) {
					Log.i ("not play");
					GamePlay = false;
				} else {
					Log.i ("Game play");
					GamePlay = true;
				}
			}
			// The current play permission is stored so an undo goes back to it.
			SetChaceGamePlay ();
			Log.i ("now Bull skull Count:" + BullSkull);
		} else {
			Log.i ("singleplay mode:" + BullSkull);
		}
	}

	/// <summary>
	/// Deletes the bullskull.
	/// </summary>
	public void	DeleteBullskull () {
		ChangeBullSkullCount (-1, false);
	}

	/// <summary>
	/// Have the bull skull.
	/// </summary>
	private bool HaveBullSkull() {
		if(BullSkull >= 1 ) {
			return true;
		}else {
			return false;
		}
	}

	/// <summary>
	/// Caches the bull skull.
	/// </summary>
	public void CacheBullSkull() {
		BullSkullCache = BullSkull;
		Log.i ("create BullSkullCache:" + BullSkullCache);
	}

	/// <summary>
	/// Reverses the bull skull.
	/// </summary>
	public void ReverseBullSkull () {
		BullSkull = BullSkullCache;
		Log.i ("BullSkullCache:" + BullSkullCache);
	}

	/// <summary>
	/// Changes the shild count.
	/// </summary>
	/// <param name="score">Score.</param>
	public void ChangeShildCount(int score) {
		ShildItemCount += score;
		// Every change that is not positive, including spending a shield, plays the guard effect
		// and sets the controller's guard flag. The count never drops below 0.
		if (score <= 0) {
			Log.i ("Shild GURAD");
			_TresureHuntGtl.ShieldGuard (PlayerIndex);
		}
		Log.i ("Shild Count:" + ShildItemCount);
		if (ShildItemCount <= 0) {
			ShildItemCount = 0;
		}
	}

	/// <summary>
	/// Caches the shild.
	/// </summary>
	private void CacheShild() {
		ShildItemCountCahce = ShildItemCount;
	}

	/// <summary>
	/// Reverses the shild.
	/// </summary>
	public void ReverseShild() {
		ShildItemCount = ShildItemCountCahce;
	}
}
