/*
 * Shows one real-time stat, colouring it against each player's stored reference value. InitValue
 * must run first, because it allocates the reference array that every other method indexes. Sprite
 * names are the stat name plus a colour suffix: _RED when a value is above the reference, _BLUE
 * when below, _GREEN when equal. pprFlag selects which sprite carries the colour.
 */
using UnityEngine;

public class Offline_realtimestats : MonoBehaviour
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
		gameObject.SetActive(PrefsUtil.RealTimeStatsEnable);
		_players_now_stats = new float[TeldaDor.GM.GJ.PlayerCount];
	}

	public void Set80Persentstats(int number, string stats)
	{
		_players_now_stats[number] = float.Parse(stats);
		// Only player 0's reference is written to the label; the others are only stored.
		if (number <= 0)
		{
			_now_stats.text = _players_now_stats[number].ToString("F");
		}
	}

	public void Init()
	{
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
		// A zero current value shows the defaults instead of a comparison.
		if (nowstats == 0f)
		{
			Set_default(playernumber);
			return;
		}
		// A NaN target becomes 0 before the comparisons, so it colours as below any positive
		// reference.
		if (getstats.ToString() == "NaN")
		{
			getstats = 0f;
		}
		_now_stats.text = _players_now_stats[playernumber].ToString("F2");
		if (nowstats > _players_now_stats[playernumber])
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
		// Flag 1 shows the 80% sprite coloured by the target and greys the background. Flag 2 only
		// updates the 80% sprite. Any other flag colours the background by the current value. For
		// example, with a reference of 2.5, a current value of 3.0 and a target of 2.0, the
		// background suffix is _RED and the 80% sprite is "80%_BLUE".
		if (pprFlag == 1)
		{
			_80persent.gameObject.SetActive(value: true);
			_bg.spriteName = _stats_name + "_GRAY";
			_80persent.spriteName = "80%" + stats_color_name;
			_80persent_stats.text = getstats.ToString("F");
			_Real_time_stats.text = nowstats.ToString("F");
		}
		else if (pprFlag == 2)
		{
			_80persent_stats.text = getstats.ToString("F");
			_80persent.spriteName = "80%" + stats_color_name;
			_Real_time_stats.text = nowstats.ToString("F");
		}
		else
		{
			_bg.spriteName = _stats_name + color_name;
			_Real_time_stats.text = nowstats.ToString("F");
		}
	}

	public void NotActive80Persent(int pprflag)
	{
		// The background goes back to the colour from the last Update_Stats call.
		if (pprflag == 1)
		{
			_80persent.gameObject.SetActive(value: false);
			_bg.spriteName = _stats_name + color_name;
		}
	}

	public void NotActiveRTS()
	{
		gameObject.SetActive(value: false);
	}

	public void NotShowActiveRTS()
	{
		_bg.alpha = 0f;
		_80persent.alpha = 0f;
		_Real_time_stats.alpha = 0f;
		_now_stats.alpha = 0f;
		_80persent_stats.alpha = 0f;
	}

	public void ShowActiveRTS()
	{
		_bg.alpha = 1f;
		_80persent.alpha = 1f;
		_Real_time_stats.alpha = 1f;
		_now_stats.alpha = 1f;
		_80persent_stats.alpha = 1f;
	}
}
