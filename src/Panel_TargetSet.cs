/*
 * Target-selection panel: darts thrown while it is enabled pick the area to shoot at, and the
 * start button only works once a valid area is chosen. HitDartsEvent either rejects an area and
 * resets the panel, or accepts it. An accepted area is highlighted on the TargetBoard and stored
 * in GM.DBM and the game configuration for the challenge screens to read.
 */
using UnityEngine;
using TeldaDor;
using static TeldaDor.GameJudge;
using DRAVOVIA.Game.UI;

public class Panel_TargetSet : MonoBehaviour
{
	public GameObject _TargetSprite;

	public GameObject nextbutton;
	public GameObject _ErrorLabel;

	public TargetBoard targetBoard;
	private string ValueName;
	private string areaName;
	private bool startFlag;

	void OnEnable()
	{
		TeldaDor.GM.GJ.hitTargetSetEvent += HitDartsEvent;
	}

	void OnDisable()
	{
		TeldaDor.GM.GJ.hitTargetSetEvent -= HitDartsEvent;
	}

	void Start()
	{
		NotActive();
		TeldaDor.GM.Sound.PlayBGM(BGM.Channel.Main);


		_ErrorLabel.SetActive(false);
	}

	public void HitDartsEvent(string areaKey)
	{
		Log.i("areaKey" + areaKey);
		// BTN@ starts the game only after Active has set startFlag; before that it is ignored and
		// never treated as an area.
		if (startFlag && areaKey == "BTN@")
		{ // _Btn_Start
			TargetShootingUIManager.GetInstance.OnGameStartButtonClicked();
			
			return;
		}

		if (areaKey == "BTN@")
		{ //_Btn_Start
			return;
		}


		Log.i("areaKey" + areaKey);
		string area = TeldaDor.GM.GJ.GetDart(areaKey);
		// Area strings containing S, B or O are rejected: the selection is cleared and the board
		// dimmed.
		if (area.Contains("S") || area.Contains("B") || area.Contains("O"))
		{
			NotActive();
			TeldaDor.GM.Sound.PlaySE(SE.Channel.blip,true);
			targetBoard.HideAllChild();
		}
		else
		{
			TeldaDor.GM.Sound.PlaySE(SE.Channel.CORK_SENKOU_SENTAKU,true);
			Active(area);
			targetBoard.ShowTargetArea(GM.GJ.GetAreaName(areaKey));
			GM.DBM.AreaName = area;
			GM.DBM.AreaKey = areaKey;
			if (area.Contains("T"))
			{
				ValueName = "Triple";
				GM.GJ.AddConfigur("TargetValue", "Triple");
			}
			else
			{
				ValueName = "Double";
				GM.GJ.AddConfigur("TargetValue", "Double");
			}
			// Drops the first character: an area string "T20" would store TargetValue Triple and
			// TargetArea "20".
			areaName = area.Remove(0, 1);
			GM.GJ.AddConfigur("TargetArea", areaName);
			Log.i("value " + ValueName + " area " + areaName);
		}
	}

	private void Active(string area)
	{
		_ErrorLabel.SetActive(false);
		_TargetSprite.SetActive(true);
		nextbutton.GetComponent<Collider>().enabled = true;
		nextbutton.GetComponentInChildren<UISprite>().color = Color.white;

		_TargetSprite.GetComponentInChildren<UISprite>().spriteName = area;
		_TargetSprite.GetComponentInChildren<UISprite>().MakePixelPerfect();

		startFlag = true;
	}

	void NotActive()
	{
		_TargetSprite.SetActive(false);
		startFlag = false;
		nextbutton.GetComponent<Collider>().enabled = false;
		nextbutton.GetComponentInChildren<UISprite>().color = Color.gray;
		startFlag = false;
	}

	public void PlayFrameOutAnimation()
	{
		iTween.MoveTo(gameObject, iTween.Hash("y", -400, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
	}
}
