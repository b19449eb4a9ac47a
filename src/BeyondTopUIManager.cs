using UnityEngine;

/// <summary>
/// Scene UI of the legacy Beyond Top screen: the score to beat, one heart row per player, the
/// clear/miss mark per round and the "great" / "not clear" animations.
/// </summary>
public class BeyondTopUIManager : UIManager
{
    private static BeyondTopUIManager sInstance;

    public UILabel overCountLabel;
    public GameObject greatAnimationPrefab;
    public GameObject notClearAnimationPrefab;

    public override void OnInitialize()
    {
        base.OnInitialize();
        sInstance = this;
    }

    public static BeyondTopUIManager GetInstance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = FindObjectOfType<BeyondTopUIManager>();
            }
            return sInstance;
        }
    }

    public void PlayGreatAnimation()
    {
        NGUITools.AddChild(gameObject, greatAnimationPrefab);
    }

    public void PlayNotClearAnimation()
    {
        NGUITools.AddChild(gameObject, notClearAnimationPrefab);
    }

    /// <summary>
    /// Shows the score the current player has to go over.
    /// </summary>
    public void SetOverCountLabel(int overCount)
    {
        overCountLabel.text = overCount.ToString();
    }

    public void DecrementHeart(int playerNumber)
    {
        MonoSingleton<HeartManager>.instance.DecrementHeart(playerNumber);
    }

    public void SetRoundScore(int roundCount, BeyondTop.Score score)
    {
        BeyondTopRoundScoreContainer container = MonoSingleton<RoundScoreContainer>.instance as BeyondTopRoundScoreContainer;
        if (container != null)
        {
            container.SetRoundScore(roundCount, score);
        }
    }

    public override void ChangePlayer(int changeToPlayerNumber)
    {
        base.ChangePlayer(changeToPlayerNumber);
        MonoSingleton<HeartManager>.instance.ChangePlayer(changeToPlayerNumber);
    }
}
