/*
 * Controls one player's column on the cricket centre board: a background sprite and a grid whose
 * children each hold one target's mark sprite. The colour state object chosen in Init supplies the
 * single, double and triple sprites, so Init must run before those setters; the closed and empty
 * setters style the sprite directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class StandardCR_ScoreContainer: MonoBehaviour
{
    public UISprite backGroundSprite; 

    public UIGrid mGrid; 

    private StandardCricketPlayerState mPlayerState;   

    /// <summary>
    /// Hides every mark sprite; it runs before a layout is chosen.
    /// </summary>
    public void InitCount()
    {
        List<Transform> ScoreChildList = mGrid.GetChildList();
        foreach (Transform item in ScoreChildList)
        {
            UISprite itemUiSprite = item.GetComponent<UISprite>();
            itemUiSprite.enabled = false;
        }
    }

    /// <summary>
    /// Each colour selects its own state class, which also styles the background.
    /// </summary>
    public void Init(StandardCricket.PlayerColor playerColor)
    {
        switch (playerColor)
        {
            case StandardCricket.PlayerColor.Red:
                mPlayerState = new StandardCricketPlayerStateRed();
                break;
            case StandardCricket.PlayerColor.Yellow:
                mPlayerState = new StandardCricketPlayerStateGreen();
                break;
            case StandardCricket.PlayerColor.Green:
                mPlayerState = new StandardCricketPlayerStateOrange();
                break;
            case StandardCricket.PlayerColor.Bule:
                mPlayerState = new StandardCricketPlayerStateYellow();
                break;
        }
        mPlayerState.SetBackGround(backGroundSprite);
    }

    /// <summary>
    /// target is the grid child index. The sprite is enabled before the state sets its image.
    /// </summary>
    public void SetSingleScore(int target)
    {
        GameObject scorePoint = mGrid.GetChild(target).gameObject;
        UISprite scoreUiSprite = scorePoint.GetComponent<UISprite>();
        scoreUiSprite.enabled = true;
        mPlayerState.SetSingleSprite(scoreUiSprite);
    }

    public void SetDoubleScore(int target)
    {
        GameObject scorePoint = mGrid.GetChild(target).gameObject;
        UISprite scoreUiSprite = scorePoint.GetComponent<UISprite>();
        scoreUiSprite.enabled = true;
        mPlayerState.SetDoubleSprite(scoreUiSprite);
    }

    public void SetTripleScore(int target)
    {
        GameObject scorePoint = mGrid.GetChild(target).gameObject;
        UISprite scoreUiSprite = scorePoint.GetComponent<UISprite>();
        scoreUiSprite.enabled = true;
        mPlayerState.SetTripleSprite(scoreUiSprite);
    }

    /// <summary>
    /// A closed target reuses the triple image tinted grey, whatever the player's colour.
    /// </summary>
    public void SetCloseScore(int target)
    {
        GameObject scorePoint = mGrid.GetChild(target).gameObject;
        UISprite scoreUiSprite = scorePoint.GetComponent<UISprite>();
        scoreUiSprite.enabled = true;
        scoreUiSprite.spriteName = "Cr_Triple";
        scoreUiSprite.color = new Color32(100, 100, 100, 255);
    }

    /// <summary>
    /// Unlike InitCount, this keeps the sprite enabled and clears its sprite name instead.
    /// </summary>
    public void SetNoneScore(int target)
    {
        GameObject scorePoint = mGrid.GetChild(target).gameObject;
        UISprite scoreUiSprite = scorePoint.GetComponent<UISprite>();
        scoreUiSprite.enabled = true;
        scoreUiSprite.spriteName = string.Empty;
    }

    /// <summary>
    /// Dims the background to half-transparent black; used for the slot that stays visible but
    /// unused in the one-player layout.
    /// </summary>
    public void SetGrayScale()
    {
        backGroundSprite.spriteName = "white";
        backGroundSprite.color = Color.black;
        backGroundSprite.alpha = 0.5f;
    }
}
