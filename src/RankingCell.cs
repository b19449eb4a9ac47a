/*
 * One ranking row whose write-only properties set the text of child labels, found by name
 * (NumberLabel, PlayerNameLabel, ScoreLabel) on every assignment.
 */
using UnityEngine;

public class RankingCell : MonoBehaviour
{
	public int Number
	{
		set
		{
			UILabel label = transform.Find("NumberLabel").GetComponent<UILabel>();
			label.text = value.ToString();
		}
	}

	public string PlayerName
	{
		set
		{
			UILabel label = transform.Find("PlayerNameLabel").GetComponent<UILabel>();
			label.text = value;
		}
	}

	public string Score
	{
		set
		{
			UILabel label = transform.Find("ScoreLabel").GetComponent<UILabel>();
			label.text = value;
		}
	}
}
