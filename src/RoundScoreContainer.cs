/*
 * Slides the round-score panel in from the left on initialisation and out on request, placing it
 * at (-492, 81) in ZeroOne and StandardCricket scenes and (-420, 70) otherwise, by active scene
 * name. Round count text and round scores are passed on to child components, and a round score
 * also updates the round-label grid.
 */
using UnityEngine;
using TeldaDor;
using UnityEngine.SceneManagement;

public class RoundScoreContainer : MonoSingleton<RoundScoreContainer>
{
    public override void OnInitialize()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        transform.localPosition = new Vector3(-420, 70, 0);
        if (sceneName == CommonConstants.SceneName.ZeroOne.ToString() ||
            sceneName == CommonConstants.SceneName.StandardCricket.ToString())
            transform.localPosition = new Vector3(-492, 81, 0);

        // MoveFrom starts at local x -700 and eases to the position set above.
        iTween.MoveFrom(gameObject, iTween.Hash("x", -700, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));

    }

    public void PlayFrameOutAnimation()
    {
        iTween.MoveTo(gameObject, iTween.Hash("x", -700, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
    }

    public string RoundCountText
    {
        set { GetComponentInChildren<RoundCountLabel>().RoundCountText = value; }
    }

    public void SetRoundScoreText(int round, string text, Color color)
    {
        GetComponentInChildren<RoundScoreGrid>().SetRoundScoreText(round, text, color);
        GetComponentInChildren<RoundLabelGrid>().UpdateRoundCount(round);
    }
}
