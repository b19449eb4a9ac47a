/*
 * One row of a result list. SetComponents shows a score's question value and adds a labelled
 * circle for each name in ScoreNameList. The row is blue when the player's score equals the
 * question score and red otherwise. Clicking it raises the static OnItemClickEvent with the
 * question score.
 */
using UnityEngine;

public class TimeAttackResultItem : MonoBehaviour
{
	public static System.Action<int> OnItemClickEvent;

	[SerializeField]
	public GameObject resultCirclePrefab;

	public UIGrid grid;

	public UILabel questionLabel;

	public UISprite innerSprite;

	TimeAttackScore mTimeAttackScore;

	public void SetComponents(TimeAttackScore score)
	{
		mTimeAttackScore = score;
		questionLabel.text = score.QuestionScore.ToString();
		var circleList = score.ScoreNameList;
		foreach (string circle in circleList)
		{
			var circleGameObject = NGUITools.AddChild(grid.gameObject, resultCirclePrefab);
			var labelComponent = circleGameObject.GetComponentInChildren<UILabel>();
			labelComponent.text = circle;
		}
		int difResult = score.QuestionScore - score.PlayerScore;
		if (difResult == 0)
		{
			innerSprite.color = Color.blue;
		}
		else
		{
			innerSprite.color = Color.red;
		}
		grid.Reposition();
	}

	public void OnInnerClick()
	{
		// The event is invoked directly, so a listener must be attached before any click.
		OnItemClickEvent(mTimeAttackScore.QuestionScore);
	}
}
