/*
 * Adds three result labels under this grid at Awake, sets the text and colour of one by shot
 * number, or resets all three to numbered dashes.
 */
using UnityEngine;

public class RoundResultGrid : MonoBehaviour
{
    private UILabel[] labelArray;

    void Awake()
    {
        var labelPrefab = Resources.Load<GameObject>("Prefabs/Game/RoundResultLabel");
        labelArray = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            var obj = NGUITools.AddChild(gameObject, labelPrefab);
            labelArray[i] = obj.GetComponent<UILabel>();
        }
    }

    public void SetResultScoreText(int shotNumber, string text, Color color)
    {
        Log.i("shotNumber " + shotNumber);
        // shotNumber is 1-based: shot 1 writes grid child 0.
        var i = shotNumber - 1;
        var grid = GetComponent<UIGrid>();
        var targetLabelObject = grid.GetChild(i);
        var targetLabel = targetLabelObject.GetComponent<UILabel>();
        targetLabel.text = text;
        targetLabel.color = color;
    }

    public void ClearAllTest()
    {
        for (int i = 0; i < labelArray.Length; i++)
        {
            var label = labelArray[i];
            var j = i + 1;
            // Label 0 reads -----1-----, the same text RoundResultLabel sets at Start.
            label.text = "-----" + j + "-----";
            label.color = Color.white;
        }
    }
}
