/*
 * Fills a grid with three result circles labelled with the entity's target_1, target_2 and
 * target_3, then lays them out.
 */
using UnityEngine;

public class OtherArrangeItem : MonoBehaviour
{
    public GameObject resultCirclePrefab;
    public UIGrid grid;

    public void SetScore(ArrangePracticeOtherArrangeEntity otherArrangeEntity)
    {
        for (int i = 0; i < 3; i++)
        {
            // Each call adds three new children and removes none, so a second call on the same
            // item shows six circles.
            GameObject resultObj = NGUITools.AddChild(grid.gameObject, resultCirclePrefab);
            UILabel resultLabel = resultObj.GetComponentInChildren<UILabel>();

            switch (i)
            {
                case 0:
                    resultLabel.text = otherArrangeEntity.target_1;
                    break;
                case 1:
                    resultLabel.text = otherArrangeEntity.target_2;
                    break;
                case 2:
                    resultLabel.text = otherArrangeEntity.target_3;
                    break;
                default:
                    break;
            }
        }
        grid.Reposition();
    }
}
