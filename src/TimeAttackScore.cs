/*
 * Holds a question's score, the player's score and the names shown as circles; the constructor
 * picks the question score from the previous level.
 */
using System.Collections.Generic;

public class TimeAttackScore
{
	public TimeAttackScore(int beforescore)
	{
		ScoreNameList = new List<string>();
		QuestionScore = ArrangePracticeUtil.GetQuestionScore(beforescore, 0);
	}

	public int QuestionScore { get; set; }

	public int PlayerScore { get; set; }

	public List<string> ScoreNameList { get; set; }
}
