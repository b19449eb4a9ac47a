/*
 * Fills one Hide and Seek result row in Start. Its position in the parent UIGrid selects both the
 * score in ResultManager's HideAndSeekScoreArray and the entry in GBB.player_info, so row order
 * must match player order. It writes a five-line summary and shows the crown only when
 * result_order is 1.
 */
using System.Text;
using UnityEngine;

public class HideAndSeekResultScoreContainer : MonoBehaviour
{
    public UILabel resultLabel;
    public GameObject crownObject;

    void Start()
    {
        var grid = GetComponentInParent<UIGrid>();
        var index = grid.GetIndex(transform);
        var score = MonoSingleton<ResultManager>.instance.HideAndSeekScoreArray[index];

        var resultText = new StringBuilder();
        resultText.Append("SCORE : " + score.TotalScore + "\n");
        resultText.Append("SMILE ANIMAL : " + score.FindAnimalTotalCount + "\n");
        resultText.Append("ANGRY ANIMAL : " + score.PenaltyCount + "\n");
        resultText.Append("HIT TARGET : " + score.HitTargetTotalCount + "\n");
        // The HALF figure counts the rounds whose half flag is set.
        resultText.Append("HALF : " + score.CalcTotalHalfCount());
        resultLabel.text = resultText.ToString();

        var info = GBB.player_info[index];
        if (info.result_order == 1)
        { 
			crownObject.SetActive(true);
		}
		else
		{
			crownObject.SetActive(false);
		}
	}
}
