/*
 * Shows the placement sprite for a finished player, with one image for each of ranks 1 to 3.
 */
using DRAVOVIA.Game.Rotation;
using TeldaDor;
using UnityEngine;

public class ContinueModeFinishAnimation : MonoBehaviour
{
    public UISprite _Sprite;
    void Start () {
		
	}

    public void ShowAnimation(int rank)
    {
        switch (rank)
        {
            case 1:
                _Sprite.spriteName = "1st";
                break;
            case 2:
                _Sprite.spriteName = "2nd";
                break;
            case 3:
                _Sprite.spriteName = "3rd";
                break;
            // Ranks outside 1 to 3 leave the sprite as it was.
            default:
                break;
        }
    }
 
}
