/*
 * Holds one player's cricket result: score, mark count, two MPR percentages, a game string and the
 * awards earned, all zeroed or emptied by the constructor.
 */
using System;
using System.Collections.Generic;
using TeldaDor;

public class StandardCRResult
{
	public StandardCRResult()
	{
        Score = 0;
        MPR80Persent = 0;
        MPR100Persent = 0;
		ResultGame = String.Empty;
        MarkCount = 0;
		AwardList = new List<Award.Type>();
	}

	public int Score
	{
		get;
		set;
	}

    public int MarkCount
    {
        get;
        set;
    }

	public float MPR80Persent
	{
		get;
		set;
	}

    public float MPR100Persent
    {
        get;
        set;
    }

	public string ResultGame
	{
		get;
		set;
	}

	/// <summary>
	/// Created once in the constructor; the private setter means callers add to this list rather
	/// than replace it.
	/// </summary>
	public List<Award.Type> AwardList
	{
		get;
		private set;
	}
}
