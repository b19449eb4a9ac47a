/*
 * A result row whose write-only setters put the title and score into child labels found by name.
 */
using UnityEngine;

public class ResultAwardCell : MonoBehaviour
{
	public string Title
	{
		set
		{
			UILabel label = transform.Find("GameTitleLabel").GetComponent<UILabel>();
			label.text = value;
		}
	}

	public string Score
	{
		set
		{
			UILabel label = transform.Find("GameScoreLabel").GetComponent<UILabel>();
			label.text = value;
		}
	}
}
