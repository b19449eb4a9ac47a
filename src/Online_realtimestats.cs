/*
 * Shows a real-time PPR or MPR stat in an online game. It stores each player's reference value and
 * colours the current and target values against it. Unlike the offline version, the label always
 * shows the current player's reference. Updates run as a coroutine, so the background colour can
 * be chosen after a short wait.
 */
using System.Collections;
using UnityEngine;

public class Online_realtimestats : MonoBehaviour
{
	public UISprite _bg;

	public UISprite _80persent;

	public UILabel _Real_time_stats;

	public UILabel _now_stats;

	public UILabel _80persent_stats;

	private float[] _players_now_stats;

	public string _stats_name;

	private string color_name;

	private string stats_color_name;

	public bool activeFlag;

	public void InitValue()
	{
		_players_now_stats = new float[TeldaDor.GM.GJ.PlayerCount];
		// The IsOnline01 flag picks the sprite name prefix PPR; every other game uses MPR.
		_stats_name = (TeldaDor.GM.GJ.IsOnline01 ? "PPR" : "MPR");
	}

	public void Set80Persentstats(int number, string stats)
	{
		Log.i("callback stats number:" + number + " stats:" + stats);
		_players_now_stats[number] = float.Parse(stats);
		// CurrentPlayerIndex is 1-based, so 1 is subtracted to index the array.
		_now_stats.text = _players_now_stats[TeldaDor.GM.GJ.CurrentPlayerIndex - 1].ToString("F");
	}

	public void Init()
	{
		gameObject.SetActive(PrefsUtil.RealTimeStatsEnable);
		Set_default(0);
		_80persent.gameObject.SetActive(value: false);
	}

	public void Set_default(int playernumber)
	{
		_bg.spriteName = _stats_name + "_GRAY";
		_Real_time_stats.text = "0.00";
		_now_stats.text = _players_now_stats[playernumber].ToString("F2");
	}

	public void Update_Stats(int playernumber, float getstats, float nowstats, int pprFlag)
	{
		// Zero or negative current values reset the display to grey defaults.
		if (nowstats <= 0f)
		{
			Set_default(playernumber);
		}
		else
		{
			StartCoroutine(UpdateRTS(playernumber, getstats, nowstats, pprFlag));
		}
	}

	private IEnumerator UpdateRTS(int playernumber, float getstats, float nowstats, int pprFlag)
	{
		_now_stats.text = _players_now_stats[playernumber].ToString("F2");
		if (getstats > _players_now_stats[playernumber])
		{
			stats_color_name = "_RED";
		}
		else if (getstats < _players_now_stats[playernumber])
		{
			stats_color_name = "_BLUE";
		}
		else
		{
			stats_color_name = "_GREEN";
		}
		// A zero target is always shown green, whatever the reference.
		if (getstats == 0f)
		{
			stats_color_name = "_GREEN";
		}
		_Real_time_stats.text = nowstats.ToString("F");
		if (_Real_time_stats.text.Equals("-Infinity"))
		{
			_Real_time_stats.text = "0.00";
		}
		if (pprFlag == 1)
		{
			_80persent.gameObject.SetActive(value: true);
			_bg.spriteName = _stats_name + "_GRAY";
			_80persent.spriteName = "80%" + stats_color_name;
			_80persent_stats.text = getstats.ToString("F");
		}
		else if (pprFlag == 2)
		{
			_80persent_stats.text = getstats.ToString("F");
			_80persent.spriteName = "80%" + stats_color_name;
		}
		else
		{
			// If the reference is still 0, the coroutine waits half a second. The comparisons
			// below read the array again after the wait, so a value stored meanwhile by
			// Set80Persentstats is used.
			if (_players_now_stats[playernumber] == 0f)
			{
				yield return new WaitForSeconds(0.5f);
			}
			if (nowstats == 0f)
			{
				color_name = "_GRAY";
			}
			else if (nowstats > _players_now_stats[playernumber])
			{
				color_name = "_RED";
			}
			else if (nowstats < _players_now_stats[playernumber])
			{
				color_name = "_BLUE";
			}
			else
			{
				color_name = "_GREEN";
			}
			_bg.spriteName = _stats_name + color_name;
		}
	}
}
