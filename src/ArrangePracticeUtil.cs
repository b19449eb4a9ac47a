/*
 * Static helpers that read the soft or hard option from ArrangePracticeTempDataHolder: scoring a
 * key choice, drawing a question score, testing a remaining score against limits and tables, and
 * naming the option.
 */
using UnityEngine;

public static class ArrangePracticeUtil
{
	/// <summary>
	/// The multiplier is 3, 2 or 1 for T, D or S, and 0 for anything else. BULL gives 25 times the
	/// multiplier when the bull is split, so D gives 50; otherwise it gives 50 whatever the type.
	/// Any other text goes through int.Parse, which throws if the text is not a number; D with 16
	/// gives 32.
	/// </summary>
	public static int CalcScore (string scoreType, string scoreString)
	{
		int multiScore = 0;
		switch (scoreType) {
		case "T":
			multiScore = 3;
			break;
		case "D":
			multiScore = 2;
			break;
		case "S":
			multiScore = 1;
			break;
		}
		
		if (scoreString == "BULL") {
			if (ArrangePracticeTempDataHolder.IsSeparateBull) {
				return (25 * multiScore);
			} else {
				return 50;
			}
		}
		
		
		int score = int.Parse (scoreString);
		int resultScore = score * multiScore;
		
		return resultScore;
	}
	
	/// <summary>
	/// Draws from the soft table, or in hard mode from the hard one, until the value differs from
	/// BeforeScore. The chosen table must therefore hold some other value for the loop to end. A
	/// nonzero fakescore then replaces the result.
	/// </summary>
	public static int GetQuestionScore (int BeforeScore, int fakescore = 0)
	{
		int score = 1;
		
		while (true) {
			int index = Random.Range (0, ArrangePracticeConstants.QUESTION_TABLE_FATBULL_MASTEROUT.Length);
			score = ArrangePracticeConstants.QUESTION_TABLE_FATBULL_MASTEROUT [index];
			
			if (ArrangePracticeTempDataHolder.GameOption == ArrangePractice.GameOption.GameOptionHardMode) {
				index = UnityEngine.Random.Range (0, ArrangePracticeConstants.QUESTION_TABLE_SPARATEBULL_DOUBLEOUT.Length);
				score = ArrangePracticeConstants.QUESTION_TABLE_SPARATEBULL_DOUBLEOUT [index];
			}
			
			//PutScore and Beforescore is diffrent do not Repeat.
			if (BeforeScore == score)
				continue;
			
			break;
		}
		
		//set setting value for debug
		
		if (fakescore != 0) {
			score = fakescore;
		}
		
		
		return score;
	}
	
	
	/// <summary>
	/// Returns false when currentScore is at or above the limit for a throwCount of 2 or 1 in the
	/// current option, or when it appears in that case's table. Any other throwCount skips the
	/// limit and checks the hard two-throw table in both options. Example: soft, 1 throw, 60 passes
	/// the limit and returns true unless 60 is listed.
	/// </summary>
	public static bool CheckCurrentScore (int throwCount, int currentScore)
	{
		int[] exceptionArray = ArrangePracticeConstants.QUESTION_TABLE_SPARATEBULL_DOUBLEOUT_2THROW_NOTCLEAR_SCORE;
		
		bool check = true;
		if (ArrangePracticeTempDataHolder.GameOption == ArrangePractice.GameOption.GameOptionHardMode) {
			switch (throwCount) {
			case 2:
				exceptionArray = ArrangePracticeConstants.QUESTION_TABLE_SPARATEBULL_DOUBLEOUT_2THROW_NOTCLEAR_SCORE;
				if (currentScore >= 111) {
					check = false;
				}
				break;
				
			case 1:
				exceptionArray = ArrangePracticeConstants.QUESTION_TABLE_SPARATEBULL_DOUBLEOUT_3THROW_NOTCLEAR_SCORE;
				if (currentScore >= 51) {
					check = false;
				}
				break;
			}
		} else {
			switch (throwCount) {
			case 2:
				exceptionArray = ArrangePracticeConstants.QUESTION_TABLE_SPARATEBULL_MASTEROUT_2THROW_NOTCLEAR_SCORE;
				if (currentScore >= 121) {
					check = false;
				}
				break;
				
			case 1:
				exceptionArray = ArrangePracticeConstants.QUESTION_TABLE_SPARATEBULL_MASTEROUT_3THROW_NOTCLEAR_SCORE;
				if (currentScore >= 61) {
					check = false;
				}
				break;
			}
		}
		
		if (!check) {
			return check;
		}
		
		// check not clear score
		bool gameOverCheck = true;
		foreach (int score in exceptionArray) {
			if (score == currentScore) {
				gameOverCheck = false;
				Log.i ("Check GameOver:" + currentScore);
			}
		}
			
		return gameOverCheck;
	}
	
	/// <summary>
	/// Any option other than soft or hard returns an empty string.
	/// </summary>
	public static string ToStringGameOpiton (ArrangePractice.GameOption gameOption)
	{
		switch (gameOption) {
		case ArrangePractice.GameOption.GameOptionSoftMode:
			return "SOFT DARTS MODE";
			
		case ArrangePractice.GameOption.GameOptionHardMode:
			return "HARD DARTS MODE";
		}
		
		return string.Empty;
	}
}
