/*
 * Picks targets and generates throws for the animal opponent in cricket. InitAnimalData loads the
 * per-animal tables and caches both players. Each round, AnimalPredictionThrow scores the game
 * situation, picks a target and, on the first throw, rolls how many marks the three darts will
 * hit. AnimalThrow then turns each dart's share of marks into a target key, or into a nearby miss
 * when the share is zero. The chosen target and the mark array are shared fields, so
 * AnimalPredictionThrow must run before AnimalThrow on the same throw, and with throw 0 first in
 * each round.
 */
using UnityEngine;
using DRAVOVIA.Game.AnimalCR;

public class AnimalCRAI : MonoBehaviour{
	public AnimalCRData _AnimalData;
	public AnimalCRGameController _GameController;
	public AnimalCRScoreJudge CRSJ;

	/// <summary>
	/// Ten bounds: pairs 0-1, 2-3, 4-5, 6-7 and 8-9 are the inclusive ranges for states 0 to 4.
	/// </summary>
	private int[] mPlayerPattern = new int[10];
	private int[] mSelfPattern = new int[10]; 
	private int mMin;
	private int mMax;
	/// <summary>
	/// A state from 0 to 4 that selects the mark range loaded by SetAnimalStateData.
	/// </summary>
	private int mAnimalState;

	public int AnimalState{
		get{ return mAnimalState; }
		set{ mAnimalState = value; }
	}


	public int _AnimalID;
	private float mAnimalMinStats;
	private float mAnimalMaxStats;
	private float mAnimalStats;
	private StandardCRGBPlayer AnimalPlayer;
	private StandardCRGBPlayer CRGBPlayer;

	public float AnimalStats{
		get{ return mAnimalStats;}
		set{ mAnimalStats = value;}
	}

	void Start () {

	}

	/// <summary>
	/// _AnimalID must be copied before SetAnimalStateData, and the dictionary loaded before any
	/// lookup.
	/// </summary>
	public void InitAnimalData()
	{
		_AnimalID = _GameController._AnimalID;

		_AnimalData.InitDictonary();
		mAnimalState = 0;
		mAnimalMinStats = 0f;
		SetAnimalStateData (mAnimalState);

		string animalMinStatsKey = "animal_Stats_Min_" + _AnimalID;
		string animalMaxStatsKey = "animal_Stats_Max_" + _AnimalID;

		mAnimalMinStats = _AnimalData.GetAnimalStats (animalMinStatsKey);
		mAnimalMaxStats = _AnimalData.GetAnimalStats (animalMaxStatsKey);
		mAnimalStats = Random.Range (mAnimalMinStats, mAnimalMaxStats);

		for (int i = 0; i < 10; i++) {
			string playerPatternKey = "animal_Player" + i + "_" + _AnimalID;
			mPlayerPattern [i] = _AnimalData.GetAnimalPlayerPatternData (playerPatternKey);
			mSelfPattern [i] = _AnimalData.GetAnimalSelfData (playerPatternKey);
		}
		// Keeps two decimals: 3.14159 becomes 314.159, rounds to 314 and ends as 3.14.
		mAnimalStats = Mathf.Round (mAnimalStats * 100) / 100;
		// The controller's player numbers are zero-based, while GetCurrentPlayerCRGBPlayer is
		// given them plus one.
		AnimalPlayer = _GameController.GetCurrentPlayerCRGBPlayer (_GameController.AnimalPlayerNumber + 1);
		CRGBPlayer = _GameController.GetCurrentPlayerCRGBPlayer (_GameController.GBPlayerNumber + 1);
	}

	/// <summary>
	/// The range 2-3 is tested before 0-1, so a count inside both gives state 1. A count in no
	/// range keeps the previous state, though its data is reloaded.
	/// </summary>
	public void SetAnimalState(int playerMarkCount){
	
		if (playerMarkCount >= mPlayerPattern [2] && playerMarkCount <= mPlayerPattern [3]) {
			mAnimalState = 1;
		} else if (playerMarkCount >= mPlayerPattern [0] && playerMarkCount <= mPlayerPattern [1]) {
			mAnimalState = 0;
		} else if (playerMarkCount >= mPlayerPattern [4] && playerMarkCount <= mPlayerPattern [5]) {
			mAnimalState = 2;
		} else if (playerMarkCount >= mPlayerPattern [6] && playerMarkCount <= mPlayerPattern [7]) {
			mAnimalState = 3;
		} else if (playerMarkCount >= mPlayerPattern [8] && playerMarkCount <= mPlayerPattern [9]) {
			mAnimalState = 4;
		}
		SetAnimalStateData (mAnimalState);

	}

	public void SetAnimalThrowSelfState(int playerScore){
		if(playerScore >= mSelfPattern[0] && playerScore <= mSelfPattern[1]){
			mAnimalState = 0;
		} else if(playerScore >= mSelfPattern[2] && playerScore <= mSelfPattern[3]) {
			mAnimalState = 1;
		} else if(playerScore >= mSelfPattern[4] && playerScore <= mSelfPattern[5]) {
			mAnimalState = 2;
		} else if(playerScore >= mSelfPattern[6] && playerScore <= mSelfPattern[7]) {
			mAnimalState = 3;
		} else if(playerScore >= mSelfPattern[8] && playerScore <= mSelfPattern[9]) {
			mAnimalState = 4;
		}
		SetAnimalStateData (mAnimalState);
	}

	public void SetAnimalStateData(int State){

		// Keys use the state and animal id, for example state 2 and animal 4 give the
		// animal_2Max_4 key.
		string aaa = "animal_" + State + "Max_" + _AnimalID;
		string bbb = "animal_" + State + "Min_" + _AnimalID;

		mMin = _AnimalData.GetAnimalData (bbb);
		mMax = _AnimalData.GetAnimalData (aaa);
	}

	private int[] MarkCountArray;

	public void CreateMarkCount(){
		
		int atCount = 0;
		MarkCountArray = new int[3];
		// The integer Random.Range excludes its upper bound, so mMax + 1 lets the roll reach mMax.
		atCount=Random.Range (mMin, mMax + 1);
		Log.w ("animalThrowMarkCount:" + atCount);
		MarkCountArray = CreateHitDartsMarks (atCount);
	}

	private int[] CreateHitDartsMarks(int MarkCount) {
		int[] HitMarkCount = new int[3];
		// Splits the total over three darts. A total of 3 gives one mark on each dart when
		// Random.Range(0, 6) is 0 or 1 (two chances in six), otherwise a treble on a single dart.
		// Totals 8 and 9 both give 3, 3, 3, and any total outside 1 to 9 gives all zeros, so every
		// dart misses.
		switch (MarkCount) {
		case 1:
			HitMarkCount = CreateMarkArray (1, 0, 0);
			break;
		case 2:
			HitMarkCount = CreateMarkArray (1, 1, 0);
			break;
		case 3:
			if (Random.Range (0, 6) < 2) {
				HitMarkCount = CreateMarkArray (1, 1, 1);
			} else {
				HitMarkCount = CreateMarkArray (0, 3, 0);
			}
			break;
		case 4:
			HitMarkCount = CreateMarkArray (0, 3, 1);
			break;
		case 5:
			HitMarkCount = CreateMarkArray (1, 1, 3);
			break;
		case 6:
			HitMarkCount = CreateMarkArray (0, 3, 3);
			break;
		case 7:
			HitMarkCount = CreateMarkArray (3, 3, 1);
			break;
		case 8:
		case 9:
			HitMarkCount = CreateMarkArray (3, 3, 3);
			break;
		}
		return HitMarkCount;
	}

	/// <summary>
	/// Rotates the three values onto a random starting dart: with atPosition 2 the result is
	/// score2, score3, score1.
	/// </summary>
	private int[] CreateMarkArray(int score1, int score2, int score3){
		int[] returnArray = new int[3];
		int atPosition = Random.Range (0, 3);
		int atPosition02 = (atPosition + 1) % 3;
		int atPosition03 = (atPosition + 2) % 3;

		returnArray [atPosition] = score1;
		returnArray [atPosition02] = score2;
		returnArray [atPosition03] = score3;

		return returnArray;
	}

	private string mTargetPosition;
	/// <summary>
	/// Indexes 0 to 6 follow the cricket targets from 20 down to the bull. "-" is used elsewhere to
	/// mean no target was found.
	/// </summary>
	private string[] TargetTbl = new string[] {"20","19","18","17","16","15","-BULL"};

	public string AnimalPredictionThrow(int animalScore,int playerScore, int throwCount){

		int situation = GameSituation (animalScore, playerScore, throwCount);

		// The mark split is rolled once per round, after the situation is read.
		if (throwCount == 0) {
			CreateMarkCount();
		}
		string targetPosition = string.Empty;
		// Situations 4 and 6 score on a target the animal owns, 7 closes a target the player owns,
		// and all others open a new target.
		switch(situation){
		case 0:
		case 1:
		case 2:
		case 3:
		case 5:
			targetPosition = GetNewTargetMark();
			break;
		case 4:
		case 6:
			targetPosition = GetMarkScore();
			break;
		case 7:
			targetPosition = ClosePlayerTarget();
			break;
		}
		mTargetPosition = targetPosition;

		return CreateAnimalPredictionThrowKey (targetPosition);
	}

	/// <summary>
	/// The bull has no treble ring, so it is aimed at as a double.
	/// </summary>
	private string CreateAnimalPredictionThrowKey(string position){
		string area = "T";
		if (position == "-BULL") {
			area = "D";
		} 
		return _AnimalData.GetTargetKey (area + position);
	}
	public string AnimalThrow(int throwCount){
		return CreateAnimalShotKey(MarkCountArray[throwCount], mTargetPosition);
	}
	private string CreateAnimalShotKey(int count , string position){
		string area = "T";
		string missArea = GetMissArea (position);

		// A dart with no marks goes to a miss area near the target.
		if (count == 0 || position == "-") {
			return _AnimalData.GetTargetKey (missArea);
		}

		// One mark is a single, two a double, and three keep the treble.
		switch (count) {
		case 1:
			area = "S";
			break;
		case 2:
			area = "D";
			break;
		}

		if (position == "-BULL" && area == "T") {
			area = "D";
		}

		// For animals 1 to 5 a bull dart hits only when a roll from 1 to 100 is below the animal's
		// entry: animal 1 hits on rolls 1 to 9, animal 5 on rolls 1 to 59.
		if(_AnimalID <= 5 && position == "-BULL"){
			bool if_hit = true;
			int[] hitpersent= {10,30,40,50,60};
			int rand = Random.Range (1, 101);
			Log.w("rand:"+rand);
			Log.w("hitpersent["+(_AnimalID-1)+"]:"+hitpersent[(_AnimalID-1)]);
			if(rand >= hitpersent[(_AnimalID-1)]){
				if_hit = false;
			}

			if(!if_hit){
				return _AnimalData.GetTargetKey (missArea);
			}
		}
		return _AnimalData.GetTargetKey(area + position);
	}

	private string GetMissArea(string animalPredictionArea){
		System.Collections.Generic.List<string> missArea = new System.Collections.Generic.List<string>();
		string[] hittingArea = new string[15];
		int area; 
		
		// A bull miss lands on a random single from S1 to S14. Other targets take a miss key from
		// the target's miss table, at indexes 4 to 11, or 1 to 14 for animals 1 to 3.
		if (animalPredictionArea.Contains ("BULL")) {
			for (int i = 1; i <= 14; i++) {
				string key = "S" + i.ToString();
				missArea.Add (key);
			}
			area = Random.Range (0, 14);
		} else {
			animalPredictionArea = "T" + animalPredictionArea;
			hittingArea = _AnimalData.GetMissShotArea (animalPredictionArea);
			for (int i = 0; i < hittingArea.Length; i++) {
				missArea.Add (hittingArea [i]);
			}
			area = Random.Range (4, 12);
			
			if (_AnimalID <= 3) {
				area = Random.Range (1, 15);
			}
		}
		return missArea [area];
	}

	/// <summary>
	/// Adds up to three flags: 1 when the animal leads by more than one hit of the target in play,
	/// 2 when the player has an unclosed target marked 1, and 4 when the animal has one. For
	/// example, all three give 7. A cut chance on the third dart with the animal ahead also forces
	/// 7, and a lead with at least six animal marks forces 1 last.
	/// </summary>
	public int GameSituation(int animalScore,int playerScore, int gThrow){

		int[] ClosedMark;
		int[] GBMarkAry;
		int[] animalMarkAry;
	
		ClosedMark = SeachCloseMark ();

		animalMarkAry = _GameController.MarkPositionCheck (_GameController.AnimalPlayerNumber);
		GBMarkAry = _GameController.MarkPositionCheck (_GameController.GBPlayerNumber);

		bool cutTarget = false;
		if (gThrow == 2 && animalScore > playerScore) {
			cutTarget = CutTargetCheck (ClosedMark, GBMarkAry, animalMarkAry);
		}

		int playerClosePoint = 0;
		for (int i = 0; i < 7; i++) {
			if (GBMarkAry [i] != ClosedMark [i]) {
				if (GBMarkAry [i] == 1) {
					playerClosePoint = 2;
				}
			}
		}

		int gameSituation = 0;
		int checkFirst = 10;
		for (int i = 0; i < 7; i++) {
			if (animalMarkAry [i] != ClosedMark [i]) {
				if (animalMarkAry [i] == 1) {
					gameSituation = 4;
					if (checkFirst == 10) {
						checkFirst = i;
					}
				}
			}
		}

		// 25 is the bull's value. A numbered target uses its own value, tripled for animals 7 and
		// up, so 20 counts as 60.
		int pScore = 25;

		// When the animal owns no scoring target, the first target that is not closed sets the
		// margin.
		if (gameSituation == 0) {
			for (int i = 0; i < ClosedMark.Length; i++) {
				if (ClosedMark [i] == 0) {
					checkFirst = i;
					break;
				}
			}
		}

		if (!TargetTbl [checkFirst].Contains ("BULL")) {
			pScore = int.Parse (TargetTbl [checkFirst]);
			if (_AnimalID >= 7) {
				pScore *= 3;
			}
		}

		int animalSituation = 0;
		if (animalScore > playerScore + pScore) {
			animalSituation = 1;
		}


		int situaiton = animalSituation + playerClosePoint + gameSituation;

		if (cutTarget) {
			situaiton = 7;
		}

		if(animalScore > playerScore && AnimalPlayer.MarkCount >= 6){
			situaiton = 1;
		}

		return situaiton;
	}

	/// <summary>
	/// First tries the lowest-index target both players have left open. Failing that, it takes the
	/// first target the animal has not closed that is not marked closed. It returns "-" when
	/// neither exists.
	/// </summary>
	private string GetNewTargetMark(){
		string returnMark = "-";

		for(int i = 0; i < 7; i++){
			int markPosition = i;
			if(AnimalPlayer.GetTargetMark(markPosition) < 3 && CRGBPlayer.GetTargetMark(markPosition) < 3){
				returnMark = TargetTbl[markPosition];
				break;
			}
		}
		if (returnMark == "-") {
			int[] closeScore = SeachCloseMark ();

			for (int i = 0; i < 7; i++) {
				int markPosition = i;
				if (AnimalPlayer.GetTargetMark (markPosition) < 3 && closeScore [i] != 1) {
					returnMark = TargetTbl [markPosition];
					break;
				}
			}
		}
		return returnMark;
	}

	/// <summary>
	/// Prefers the first target the animal has closed while it stays open in the game, so its darts
	/// score.
	/// </summary>
	private string GetMarkScore(){		
		string returnMark = "-";
		int[] closeScore = SeachCloseMark ();
		for(int i = 0; i < 7; i++){
			if(AnimalPlayer.GetTargetMark(i) >= 3 &&  closeScore[i] == 0){
				returnMark = TargetTbl[i];
				break;
			}
		}
		if (returnMark == "-") {
			for(int i = 0; i < 7; i++){
				int markPosition = i;
				if(AnimalPlayer.GetTargetMark(markPosition) < 3 && CRGBPlayer.GetTargetMark(markPosition) < 3){
					returnMark = TargetTbl[markPosition];
					break;
				}
			}
		}
		return returnMark;
	}

	/// <summary>
	/// First aims at a target the player has closed but the game has not, to shut off the player's
	/// scoring, then falls back as GetNewTargetMark does.
	/// </summary>
	private string ClosePlayerTarget(){
		string returnMark = "-";
		for(int i = 0; i < 7; i++){
			int markPosition = i;
			int[] closeScore = SeachCloseMark ();
			if(CRGBPlayer.GetTargetMark(markPosition) >= 3 && closeScore[i] == 0){
				returnMark = TargetTbl[markPosition];
				break;
			}
		}

		if (returnMark == "-") {
			int[] closeScore = SeachCloseMark ();

			for (int i = 0; i < 7; i++) {
				int markPosition = i;
				if (AnimalPlayer.GetTargetMark (markPosition) < 3 && closeScore [i] != 1) {
					returnMark = TargetTbl [markPosition];
					break;
				}
			}
		}

		if (returnMark == "-") {
			for(int i = 0; i < 7; i++){
				int markPosition = i;
				if(AnimalPlayer.GetTargetMark(markPosition) < 3 && CRGBPlayer.GetTargetMark(markPosition) < 3){
					returnMark = TargetTbl[markPosition];
					break;
				}
			}
		}
		return returnMark;
	}


	/// <summary>
	/// True only when exactly one unclosed target is marked 1 for the player and the animal already
	/// has two marks there, so one more closes it.
	/// </summary>
	private bool CutTargetCheck(int[] closeMark, int[] playerMarks, int[] animalMarks){
		int playerCloseCount = 0;
		int markPosition = 0;
		for(int i = 0; i < 7; i++){
			if(playerMarks[i] != closeMark[i]){
				if(playerMarks[i] == 1){
					playerCloseCount++;
					markPosition = i;
				}
			}
		}
		if(playerCloseCount != 1){
			return false;
		}

		if(AnimalPlayer.GetTargetMark(markPosition) != 2){
			return false;
		}
		return true;
	}

	/// <summary>
	/// Turns the controller's closed counts into 1 for any count of one or more, and 0 otherwise.
	/// </summary>
	private int[] SeachCloseMark()
	{
		int[] TCloseMarkAry = new int[7];
		for (int i = 0; i < 7; i++) {
			if (_GameController.ClosedMark [i] >= 1) {
				TCloseMarkAry [i] = 1;
			} else {
				TCloseMarkAry[i] = 0;
			}
		}
		return TCloseMarkAry;
	}
}
