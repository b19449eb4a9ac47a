/*
 * Drives the dart keyboard of a practice round. While _IsGame is set, each hit reported by GM.GJ
 * is renamed for the soft or hard option, written into the first blank of three result circles and
 * passed on through AppliedScoreEvent. Once all three circles are filled, further hits are ignored
 * until Reset blanks them. The key buttons only record and highlight a chosen type and number, and
 * each hit clears that choice. A separate stopwatch tracks play time across pauses and writes it
 * to secondsLabel.
 */
using System;
using System.Collections.Generic;
using TeldaDor;
using UnityEngine;

public class ArrangePracticeKeyBoard : MonoBehaviour
{
	public event Action GameOverEvent;
	
	public event Action<int, string> AppliedScoreEvent;
	
	public UILabel numberLabel;
	
	public UILabel gameOptionLabel;
	
	public GameObject timeObject;
	
	public UILabel secondsLabel;
	
	public UILabel milliSecondsLabel;
	
	public UILabel questionNumberLabel;
	
	public UIGrid scoreTypeGrid;
	
	public UIGrid resultCircleGrid;
	
	public UITable numberTable;
	
	public Transform bullButtonPoint;
	
	public GameObject keyBoardButtonPrefab;
	
	public GameObject resultCirclePrefab;
	
	public GameObject pushButtonAnimation;
	
	private string mScoreType;
	
	private string mScore;
	
	private GameObject mBullButtonObject = null;
	
	public KeyDartsBoard _KeyDartsBoard;
	
	private enum StopwatchState
	{
		Zero,
		Play,
		Pause
	}
	
	/// <summary>
	/// Play time banked from earlier stretches; startTime marks the start of the stretch now
	/// running.
	/// </summary>
	private TimeSpan lastStopTimeSpan;
	
	private DateTime startTime;
	
	private float mMinutes = 0;
	
	private StopwatchState state = StopwatchState.Zero;
	
	public bool _IsGame = false;
	
	/// <summary>
	/// The handler is attached only while enabled, so a disabled keyboard takes no hits and GM.GJ
	/// drops the handler before the object goes away.
	/// </summary>
	void OnEnable ()
	{
		GM.GJ.hitDartsEvent += HitDartsEvent;
	}

	void OnDisable ()
	{
		GM.GJ.hitDartsEvent -= HitDartsEvent;
	}

	void Start ()
	{
		// One circle per recorded hit, so at most three hits are taken between resets.
		for (int i = 0; i < 3; i++) {
			NGUITools.AddChild (resultCircleGrid.gameObject, resultCirclePrefab);
		}
		resultCircleGrid.Reposition ();
	}
	
	public void HitDartsEvent (string areakey)
	{
		if (!_IsGame) {
			return;
		}
		
		if (GetBlankCircleCount () == 0) {
			return;
		}
		
		string dart = GM.GJ.GetDart (areakey);
		int score = GM.GJ.GetScore (areakey);
		
		// The sound is chosen before the names below are rewritten, so PlayThrowSE still sees
		// S-BULL and D-BULL.
		PlayThrowSE (dart);
		
		// Hard mode keeps the two bulls apart: the outer one is scored 25 and renamed SB, and the
		// inner one is renamed DB and keeps its score from GetScore. Soft mode renames either bull
		// to BULL and keeps its score.
		if (ArrangePracticeTempDataHolder.GameOption == ArrangePractice.GameOption.GameOptionHardMode) {
			if (dart.Equals ("S-BULL")) {
				score = 25;
				dart = "SB";
			}
			
			if (dart.Equals ("D-BULL")) {
				dart = "DB";
			}
		} else {
			if (dart.Contains ("BULL")) {
				dart = "BULL";
			}
		}
		
		List<Transform> resultCircleList = resultCircleGrid.GetChildList ();
		foreach (Transform resultCircle in resultCircleList) {
			
			ArrangePracticeScoreCircle circle = resultCircle.GetComponent<ArrangePracticeScoreCircle> ();
			if (!circle.IsBlank ()) {
				continue;
			}
			
			circle.SetText (dart);
			
			break;
		}
		
		if (AppliedScoreEvent != null) {
			AppliedScoreEvent (score, dart);
		}
		
		ResetScoreTypeButtons ();
		
		ResetNumberAndBullButtons ();
	}
	/// <summary>
	/// The checks run in order, so the bull names are caught before the letter tests. A name
	/// containing none of S, D or T plays nothing, and one containing both S and D plays the single
	/// sound.
	/// </summary>
	private void PlayThrowSE (string area)
	{
		if (area == "S-BULL")
		{
			GM.Sound.PlaySE (SE.Channel.OUTER_BULL);
		}
		else if (area == "D-BULL")
		{
			GM.Sound.PlaySE (SE.Channel.INNER_BULL);
		}
		else if (area == "T20")
		{
			GM.Sound.PlaySE (SE.Channel.TRIPLE);
		}
		else if (area.Contains ("S"))
		{
			GM.Sound.PlaySE (SE.Channel.SINGLE);
		}
		else if (area.Contains ("D"))
		{
			GM.Sound.PlaySE (SE.Channel.DOUBLE);
		}
		else if (area.Contains ("T"))
		{
			GM.Sound.PlaySE (SE.Channel.TRIPLE);
		}
	}
	
	private void AddOnClickEventDelegate (GameObject buttonObject)
	{
		UIButton button = buttonObject.GetComponent<UIButton> ();
		EventDelegate.Add (button.onClick, OnButtonClick);
	}
	
	/// <summary>
	/// UIButton.current is the button whose click NGUI is dispatching. Every button in the clicked
	/// group is reset before the clicked one gets the clicked sprite, so at most one type and one
	/// number stay highlighted.
	/// </summary>
	public void OnButtonClick ()
	{
		// obtain UIButton
		UIButton button = UIButton.current;
		
		UILabel buttonLabel = button.GetComponentInChildren<UILabel> ();
		
		// add push animation object
		NGUITools.AddChild (button.gameObject, pushButtonAnimation, buttonLabel.transform.localPosition);
		
		// check score button
		switch (buttonLabel.text) {
		case "T":
		case "D":
		case "S":
			ResetScoreTypeButtons ();
			mScoreType = buttonLabel.text;
			break;
		case "BULL":
			ResetNumberAndBullButtons ();
			mScore = buttonLabel.text;
			break;
		default:
			ResetNumberAndBullButtons ();
			mScore = buttonLabel.text;
			break;
		}
		
		// change button sprite
		button.normalSprite = ArrangePracticeConstants.MENU_BUTTON_CLICKED_SPRITE_NAME;
		
	}
	
	private void ResetScoreTypeButtons ()
	{
		mScoreType = string.Empty;
		
		List<Transform> buttonList = scoreTypeGrid.GetChildList ();
		foreach (Transform button in buttonList) {
			
			UIButton uibutton = button.GetComponent<UIButton> ();
			uibutton.normalSprite = ArrangePracticeConstants.MENU_BUTTON_NORMAL_SPRITE_NAME;
		}
	}
	
	private void ResetNumberAndBullButtons ()
	{
		mScore = string.Empty;
		
		List<Transform> buttonList = numberTable.GetChildList ();
		foreach (Transform button in buttonList) {
			
			UIButton uibutton = button.GetComponent<UIButton> ();
			uibutton.normalSprite = ArrangePracticeConstants.MENU_BUTTON_NORMAL_SPRITE_NAME;
		}
	}
	
	/// <summary>
	/// Returns 0 once all three throws are in, and HitDartsEvent then ignores further hits.
	/// </summary>
	public int GetBlankCircleCount ()
	{
		int blankCount = 0;
		
		List<Transform> resultCircleList = resultCircleGrid.GetChildList ();
		foreach (Transform resultCircle in resultCircleList) {
			
			ArrangePracticeScoreCircle circle = resultCircle.GetComponent<ArrangePracticeScoreCircle> ();
			if (!circle.IsBlank ()) {
				continue;
			}
			
			blankCount++;
		}
		
		return blankCount;
	}
	
	/// <summary>
	/// Soft mode accepts a name containing D, T or BULL, and hard mode only one containing D. After
	/// the rename above, DB passes in hard mode and SB does not.
	/// </summary>
	private bool CanFinishGame (string scoreName)
	{
		if (ArrangePracticeTempDataHolder.GameOption == ArrangePractice.GameOption.GameOptionSoftMode) {
			
			if (scoreName.Contains ("D")) {
				return true;
			}
			
			if (scoreName.Contains ("T")) {
				return true;
			}
			
			if (scoreName.Contains ("BULL")) {
				return true;
			}
		}
		
		if (ArrangePracticeTempDataHolder.GameOption == ArrangePractice.GameOption.GameOptionHardMode) {
			
			if (scoreName.Contains ("D")) {
				return true;
			}
		}
		
		return false;
	}
	
	public void SetScoreArea (int score)
	{
		numberLabel.text = score.ToString ();
	}
	
	public void SetGameOptionLabel (ArrangePractice.GameOption gameOption)
	{
		gameOptionLabel.text = ArrangePracticeUtil.ToStringGameOpiton (gameOption);
	}
	
	public void ShowTimeLabel ()
	{
		timeObject.SetActive (true);
	}
	
	public void HideTimeLabel ()
	{
		timeObject.SetActive (false);
	}
	
	public void SetStartTime ()
	{
		startTime = DateTime.UtcNow;
		lastStopTimeSpan = new TimeSpan (0);
		state = StopwatchState.Play;
	}
	
	/// <summary>
	/// Toggles between Play and Pause and does nothing in Zero. Pausing banks the running stretch;
	/// resuming restarts startTime so the paused gap is not counted. Example: play 10 s, pause,
	/// wait 5 s, resume, and 3 s later the time shown is 13 s.
	/// </summary>
	public void ChangeState ()
	{
		if (state == StopwatchState.Pause) {
			startTime = DateTime.UtcNow;
			state = StopwatchState.Play;
		} else if (state == StopwatchState.Play) {
			TimeSpan diffTimeSpan = DateTime.UtcNow - startTime;
			lastStopTimeSpan = diffTimeSpan + lastStopTimeSpan;
			state = StopwatchState.Pause;
		}
	}
	
	/// <summary>
	/// Writes minutes:seconds:hundredths. A three-digit millisecond value keeps its first two
	/// digits, so 456 ms shows as 45, while shorter values are kept whole. So 1 min 5 s 456 ms
	/// gives 1:05:45. With 7 ms, 1:05:7 is under 7 characters and gets a 0 appended. Minutes is the
	/// TimeSpan component, 0 to 59, and is also stored for GetMinutes.
	/// </summary>
	public void SetTimeLabel ()
	{
		try{
			TimeSpan diffTimeSpan = DateTime.UtcNow - startTime;
			TimeSpan resultTimeSpan = diffTimeSpan + lastStopTimeSpan;
			
			if (state == StopwatchState.Pause) {
				resultTimeSpan = lastStopTimeSpan;
			}
			
			# region
			string millisecondStr = resultTimeSpan.Milliseconds.ToString();
			if(millisecondStr.Length >= 3) {
				millisecondStr = millisecondStr.Substring(0,2);
			}
			string format = string.Format ("{0}:{1:D2}:{2}", resultTimeSpan.Minutes, resultTimeSpan.Seconds,millisecondStr);
			if(format.Length < 7) format = format + "0";
			secondsLabel.text = format; // minutes:seconds:milliseconds
			
			mMinutes = resultTimeSpan.Minutes;
			# endregion region
		} catch(Exception e){Log.e (e.ToString());}
	}
	
	public float GetMinutes ()
	{
		return mMinutes;
	}
	
	public string GetTimetext ()
	{
		return secondsLabel.text;
	}
	
	public void SetTimeLabel (string seconds)
	{
		secondsLabel.text = seconds;
	}
	
	public void ShowQuestionNumberLabel ()
	{
		questionNumberLabel.gameObject.SetActive (true);
	}
	
	public void HideQuestionNumberLabel ()
	{
		questionNumberLabel.gameObject.SetActive (false);
	}
	
	public void SetQuestionNumberLabel (string text)
	{
		questionNumberLabel.text = text;
	}
	
	/// <summary>
	/// Clears both selections, blanks every circle and hides the KeyDartsBoard children; the
	/// stopwatch state is left as it is.
	/// </summary>
	public void Reset ()
	{
		mMinutes = 0;
		ResetScoreTypeButtons ();
		ResetNumberAndBullButtons ();
		List<Transform> resultCircleList = resultCircleGrid.GetChildList ();
		foreach (Transform resultCircle in resultCircleList) {
			
			ArrangePracticeScoreCircle circle = resultCircle.GetComponent<ArrangePracticeScoreCircle> ();
			circle.SetBlank ();
		}
		_KeyDartsBoard.HideAllChild ();
	}
}
