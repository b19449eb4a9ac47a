/*
 * Shows per-round scores and a round counter for a multiple-cricket score board. Init and Reset
 * write "1/max" and the labels R1, R2 and so on, and blank every score label. RefreshScore fills
 * the labels up to the given round from a count-up player, while RefreshRotationScore does the
 * same for a rotation player with the round capped at the maximum.
 */
using UnityEngine;
using TeldaDor;
using DRAVOVIA.Game;
using DRAVOVIA.Game.UI;
public class MultipleCricketScoreBoard : BaseGameScoreboard 
{
	public UILabel _Lab_RoundCount;
	public UILabel[] _Lab_Rounds;
	public UILabel[] _Lab_Scores;

	private void Start()
	{

	}

	#region implemented abstract members of BaseGameScoreboard

	public override void Reset ()
	{
		Init();
	}

	public override void Init ()
	{
		// Cached here and used by both refresh methods, so Init or Reset has to run before them.
		mMaxRound = GM.GJ.MaxRound;
		_Lab_RoundCount.text = "1/" + mMaxRound.ToString();
		
		for(int i = 0; i < _Lab_Rounds.Length; i ++)
		{
			_Lab_Rounds[i].text = "R" + (i + 1).ToString();
		}
		
		for(int i = 0; i < _Lab_Scores.Length; i ++)
		{
			_Lab_Scores[i].text = string.Empty;

			_Lab_Scores[i].color = Color.white;
		}
	}

	public override void Refresh (int round, GBPlayer player)
	{

	}

	/// <summary>
	/// Fills score labels 0 to round - 1, so round 3 updates labels 0, 1 and 2, with label 2 as the
	/// current round. A current round scoring 0 stays blank unless key is "MISS@", which shows a
	/// white "0". Earlier rounds show their number, in red when it is at most 0 and useChangeColor
	/// is set.
	/// </summary>
	public void RefreshScore( int round, CricketCountUpGBPlayer player, string key, bool useChangeColor = true )
	{
		int _round = round;
		
		_Lab_RoundCount.text = _round + "/" + mMaxRound.ToString();
		for( int i = 0 ; i < 8 ; i++ )
		{
			if( i <= _round - 1)
			{
				int roundScore = player.GetRoundScore( i + 1 );
				if(_round - 1 == i && roundScore == 0)
				{
					if( key.Equals("MISS@") == true )
					{
						_Lab_Scores[i].text = "0";
						_Lab_Scores[i].color = Color.white;
					}
					else
					{
						_Lab_Scores[i].text = string.Empty;
					}
				}
				else
				{
					_Lab_Scores[i].text = roundScore.ToString();
					if( useChangeColor == true )
					{
						if(roundScore <= 0)
						{
							_Lab_Scores[i].color = Color.red;
						}
						else
						{
							_Lab_Scores[i].color = Color.white;
						}
					}
				}
			}
		}
	}

	public void RefreshRotationScore( int round, RotationGBplayer player, string key )
	{
		int _round = round;
		// Caps the counter so it never passes the maximum; round 9 with a maximum of 8 shows
		// "8/8".
		if( _round >= mMaxRound)
		{
			_round = mMaxRound;
		}
		
		_Lab_RoundCount.text = _round + "/" + mMaxRound.ToString();
		for( int i = 0 ; i < 8 ; i++ )
		{
			if( i <= _round - 1)
			{
				int roundScore = player.GetRoundScore( i + 1 );
				if(_round - 1 == i && roundScore == 0)
				{
					if( key.Equals("MISS@") == true )
					{
						_Lab_Scores[i].text = "0";
					}
					else
					{
						_Lab_Scores[i].text = string.Empty;
					}
				}
				else
				{
					_Lab_Scores[i].text = roundScore.ToString();
				}
			}
		}
	}

	#endregion
}
