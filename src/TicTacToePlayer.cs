/*
 * Holds one tic-tac-toe player's score, bonus and penalty counters, throw state and rank. Score,
 * AdditionalScore and DeductionScore each have a saved copy: MakeChase saves them, and
 * ReverseRound restores them, clears the throw state, and restores GamePlay from the value last
 * saved by SetChaceGamePlay. An undo therefore returns to whatever was saved last.
 */
using DRAVOVIA.Game.TicTacToe;
using TeldaDor;
using UnityEngine;

public class TicTacToePlayer
{
	private TicTacToeGameController mTictacToeGtl;
	public int Score;
	int ScoreChase;

	public int AdditionalScore;
	int AdditionalScoreChase;

	public int DeductionScore;
	int DeductionScoreChase;

	public string HitKey;

	public int ThrowCount;

	public bool GetArea;

	public int Rank;

	public int PlayerIndex;

	bool mGamePlayCache;


	public bool BingoWinner;
	
	public bool GamePlay {
		get;
		set;
	}

	public TicTacToePlayer (int score, int index)
	{
		Init (score, index);
	}
	
	TicTacToeGameController _TictacToeGtl {
		get{
			if (mTictacToeGtl == null) {
				mTictacToeGtl = GM.GJ.GameCtl.GetComponent<TicTacToeGameController> ();
			}
			return mTictacToeGtl;
		}
	}

	void Init (int score, int index)
	{
		// Init saves the starting values at its end, so an undo before any other save returns to
		// the starting score with GamePlay true.
		ThrowCount = Rank = AdditionalScore =DeductionScore= 0;
		Score = score;
		PlayerIndex = index;

		HitKey = string.Empty;

		BingoWinner = GetArea = false;
		GamePlay = mGamePlayCache = true; 

		MakeChase();
	}

	public void MakeChase()
	{
		CacheScore();
		CacheAdditionalScore();
		CacheDeductionScore ();
	}

	public void ReverseRound ()
	{
		ReverseScore();
		ResetThrowCount();
		ReverseAdditionalScore ();
		ReverseDeductionScore ();
		ResetChaceGamePlay();
	}

	#region Throw
	public void CurrentThrowCount ()
	{
		ThrowCount ++;
	}

	/// <summary>
	/// This also clears HitKey and GetArea, so a reversed round leaves no hit key or capture flag.
	/// </summary>
	public void ResetThrowCount ()
	{
		ThrowCount = 0;
		HitKey = string.Empty;
		GetArea = false;
	}

	#endregion

	#region GamePlay
	public void SetChaceGamePlay()
	{
		mGamePlayCache = GamePlay;
	}

	public void ResetChaceGamePlay()
	{
		GamePlay = mGamePlayCache;
	}

	#endregion

	#region AdditionalScore
	void ChangeAdditionalScore ()
	{
		AdditionalScore ++;
	}
	
	void CacheAdditionalScore ()
	{
		AdditionalScoreChase = AdditionalScore ;
	}

	void ReverseAdditionalScore()
	{
		AdditionalScore = AdditionalScoreChase;
	}
	#endregion

	#region DeductionScore
	void ChangeDeductionScore()
	{
		DeductionScore++;
	}
	
	void CacheDeductionScore()
	{
		DeductionScoreChase = DeductionScore;
	}

	void ReverseDeductionScore()
	{
		DeductionScore = DeductionScoreChase;
	}


	#endregion

	#region Score
	public void AdditionScore(int score)
	{
		Log.i("Add Scrore"+ score);
		// Score is clamped at 0: 3 plus -5 sets it to 0, while 3 plus 4 gives 7.
		int result = Score + score;

		if (result <= 0) {
			Score = 0;
		}else {
			Score += score;
		}
	}

	public void GetAreaEvent(bool flag)
	{
		GetArea = flag;
	}
	
	public void CacheScore()
	{
		ScoreChase = Score;
	}
	
	public void ReverseScore()
	{
		Score = ScoreChase;
	}
    #endregion

}
