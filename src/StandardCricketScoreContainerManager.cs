/*
 * Singleton that maps player numbers to the four on-screen cricket boards. OnInitialize collects
 * the child containers in hierarchy order and then picks a layout by player count; match mode
 * always uses the two-player layout. SetScore takes a 1-based player number, while NewSetScore
 * takes a 0-based one. Both route a score style to the chosen board. Styles other than Single,
 * Double, Triple, Close and None change nothing.
 */
using System;
using TeldaDor;
using UnityEngine;


public class StandardCricketScoreContainerManager : MonoSingleton<StandardCricketScoreContainerManager>
{
	private StandardCricketScoreContainer[] mAllScoreContainerArray;
	private StandardCricketScoreContainer[] mPlayerContainerArray;
	
	public override void OnInitialize()
	{
		// Fixed at four slots; the child transforms fill them in order, so at most four children
		// are expected.
		mAllScoreContainerArray = new StandardCricketScoreContainer[4];
		int index = 0;
		foreach (Transform t in transform)
		{
			mAllScoreContainerArray[index] = t.GetComponent<StandardCricketScoreContainer>();
			index++;
		}

		/**プレイヤー人数で振り分け**/
		if (GM.DBM.gameInfo.isMatchMode)
		{
			InitPlayerCount_2();
		}
		else
		{
			// A player count outside 1 to 4 leaves mPlayerContainerArray unset.
			switch (GBB.player_num)
			{
			case 1:
				InitPlayerCount_1();
				break;
			case 2:
				InitPlayerCount_2();
				break;
			case 3:
				InitPlayerCount_3();
				break;
			case 4:
				InitPlayerCount_4();
				break;
			}
		}
	}

	public void SetScore(int playerNumber,StandardCricket.ScoreStyle scoreStyle,StandardCricket.Target target)
	{
		// For example, player 2 becomes index 1, which in the two-player layout is the board in
		// slot 2.
		int index = playerNumber - 1;
		StandardCricketScoreContainer container = mPlayerContainerArray[index];

		switch (scoreStyle)
		{
		case StandardCricket.ScoreStyle.Single:
			container.SetSingleScore(target);
			break;
		case StandardCricket.ScoreStyle.Double:
			container.SetDoubleScore(target);
			break;
		case StandardCricket.ScoreStyle.Triple:
			container.SetTripleScore(target);
			break;
		case StandardCricket.ScoreStyle.Close:
			container.SetCloseScore(target);
			break;
		case StandardCricket.ScoreStyle.None:
			container.SetNoneScore(target);
			break;
		}
	}

    public void NewSetScore(int playerNumber, StandardCricket.ScoreStyle scoreStyle, StandardCricket.Target target)
    {
        // No shift here: 0 is the first player's board and 1 the second.
        int index = playerNumber;
        StandardCricketScoreContainer container = mPlayerContainerArray[index];

        switch (scoreStyle)
        {
            case StandardCricket.ScoreStyle.Single:
                container.SetSingleScore(target);
                break;
            case StandardCricket.ScoreStyle.Double:
                container.SetDoubleScore(target);
                break;
            case StandardCricket.ScoreStyle.Triple:
                container.SetTripleScore(target);
                break;
            case StandardCricket.ScoreStyle.Close:
                container.SetCloseScore(target);
                break;
            case StandardCricket.ScoreStyle.None:
                container.SetNoneScore(target);
                break;
        }
    }


	#region private

	private void InitPlayerCount_1()
	{
		mPlayerContainerArray = new StandardCricketScoreContainer[1];
        
        // A single player uses slot 1; slots 0 and 3 are hidden and slot 2 stays visible but
        // greyed.
        mPlayerContainerArray[0] = mAllScoreContainerArray[1];
        
        mAllScoreContainerArray[0].gameObject.SetActive(false);

        mAllScoreContainerArray[3].gameObject.SetActive(false);

		mAllScoreContainerArray[2].SetGrayScale();

		mPlayerContainerArray[0].Init(StandardCricket.PlayerColor.Red);
	}

	private void InitPlayerCount_2()
	{
		// Two players use the middle slots 1 and 2; the outer slots are hidden.
		mPlayerContainerArray = new StandardCricketScoreContainer[2];

        mPlayerContainerArray[0] = mAllScoreContainerArray[1];
		mPlayerContainerArray[1] = mAllScoreContainerArray[2];

		mAllScoreContainerArray[0].gameObject.SetActive(false);
		mAllScoreContainerArray[3].gameObject.SetActive(false);

		mPlayerContainerArray[0].Init(StandardCricket.PlayerColor.Red);
		// Green is passed, which Init maps to the Orange player state.
		mPlayerContainerArray[1].Init(StandardCricket.PlayerColor.Green);
	}

	private void InitPlayerCount_3()
	{
		mPlayerContainerArray = new StandardCricketScoreContainer[3];

		mPlayerContainerArray[0] = mAllScoreContainerArray[0];
		mPlayerContainerArray[1] = mAllScoreContainerArray[1];
		mPlayerContainerArray[2] = mAllScoreContainerArray[2];

		mAllScoreContainerArray[3].gameObject.SetActive(false);

		mPlayerContainerArray[0].Init(StandardCricket.PlayerColor.Red);
		mPlayerContainerArray[1].Init(StandardCricket.PlayerColor.Green);
		mPlayerContainerArray[2].Init(StandardCricket.PlayerColor.Bule);
	}

	private void InitPlayerCount_4()
	{
		// Shares the same array instance, so slots 0 to 3 map directly to players 1 to 4.
		mPlayerContainerArray = mAllScoreContainerArray;
		mPlayerContainerArray[0].Init(StandardCricket.PlayerColor.Red);
        mPlayerContainerArray[1].Init(StandardCricket.PlayerColor.Green);
        mPlayerContainerArray[2].Init(StandardCricket.PlayerColor.Bule);
        mPlayerContainerArray[3].Init(StandardCricket.PlayerColor.Yellow);   
	}

	#endregion
}
