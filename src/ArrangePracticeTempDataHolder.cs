/*
 * Keeps the menu's choices (game type, soft or hard option, split bull) and two scores in static
 * fields, so they outlive any single scene object; the keyboard and ArrangePracticeUtil read them
 * from here. Init restores the defaults. Nothing else resets them, so the values carry over
 * between games until Init or a setter runs.
 */
using UnityEngine;

public static class ArrangePracticeTempDataHolder
{
	private static ArrangePractice.GameType sGameType;
	
	private static ArrangePractice.GameOption sGameOption;
	
	private static bool sIsSeparateBull;
	
	private static int sQuestionScore;
	
	private static int sPlayerScore;
	
	public static void Init ()
	{
		GameType = ArrangePractice.GameType.GameTypeEndressMode;
		GameOption = ArrangePractice.GameOption.GameOptionSoftMode;
		IsSeparateBull = false;
		QuestionScore = 0;
		PlayerScore = 0;
	}
	
	
	public static ArrangePractice.GameType GameType {
		get {
			return sGameType;
		}
		
		set {
			sGameType = value;
		}
	}
	
	public static ArrangePractice.GameOption GameOption {
		get {
			return sGameOption;
		}
		
		set {
			sGameOption = value;
		}
	}
	
	public static bool IsSeparateBull {
		get {
			return sIsSeparateBull;
		}
		
		set {
			sIsSeparateBull = value;
		}
	}
	
	public static int QuestionScore {
		get {
			return sQuestionScore;
		}
		
		set {
			sQuestionScore = value;
		}
	}
	
	public static int PlayerScore {
		get {
			return sPlayerScore;
		}
		
		set {
			sPlayerScore = value;
		}
	}
	
}
