using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows at most eight round scores; past round 8 the view scrolls to show the most recent eight.
/// </summary>
public class RoundScoreGrid : MonoBehaviour
{
    class Score
    {
        public Score(string scoreString, Color color)
        {
            ScoreString = scoreString;
            Color = color;
        }

        public string ScoreString { get; private set; }

        public Color Color { get; private set; }
    }

    private UIGrid mGrid;

    private List<Score> mScoreStringList;

    void Awake()
    {
        // Keeps the latest score of each round, so earlier rounds can be redrawn when the view scrolls.
        mScoreStringList = new List<Score>();
        mGrid = GetComponent<UIGrid>();
        var scoreLabelPrefab = Resources.Load<GameObject>("Prefabs/Game/RoundScoreLabel");
        for (int i = 0; i < 8; i++)
        {
            NGUITools.AddChild(gameObject, scoreLabelPrefab);
        }
    }

    public void SetRoundScoreText(int round, string text, Color color)
    {
        Score tmp = new Score(text, color);
        while (mScoreStringList.Count < round)
        {
            mScoreStringList.Add(new Score(string.Empty, color));
        }
        mScoreStringList[round - 1] = tmp;

        // Rounds 1 to 8 each write straight into their own slot.
        if (round <= 8)
        {
            var i = round - 1;
            var grid = GetComponent<UIGrid>();
            var targetLabelObject = grid.GetChild(i);
            var targetLabel = targetLabelObject.GetComponent<UILabel>();
            targetLabel.text = text;
            targetLabel.color = color;
        }
        else
        {
            // Reverses both lists so that the given round's score lands in the last child; for round 10,
            // children 8 down to 1 get rounds 10 down to 3.
            mScoreStringList.Reverse();
            var offset = mScoreStringList.Count - round;
            List<Transform> childList = mGrid.GetChildList();
            childList.Reverse();
            for (int i = 0; i < childList.Count; i++)
            {
                var text2 = mScoreStringList[offset + i].ScoreString;
                var color2 = mScoreStringList[offset + i].Color;
                var labelObject = childList[i].gameObject;
                var label = labelObject.GetComponent<UILabel>();
                label.text = text2;
                label.color = color2;
            }
            // Restores chronological order so entries stay indexed by round.
            mScoreStringList.Reverse();
        }
    }
}
