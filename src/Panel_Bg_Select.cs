/*
 * Tints this object's UITexture and starts an LED controller pattern chosen by a game id from 1 to
 * 7; other ids change nothing.
 */
using UnityEngine;
using TeldaDor;

public class Panel_Bg_Select : AirPanel {

    UITexture bg;

	// Use this for initialization
	void Start ()
    {
        // bg is assigned only here, so Refresh relies on Start having run first.
        bg = GetComponent<UITexture>();
	}

    public void Refresh(int gameId)
    {
        switch (gameId)
        {
            // Each case pairs one background color with one LED controller call; for example, id 1
            // sets pure red (1, 0, 0) and calls EndlessRed.
            case 1:
                bg.color = new Color(1f, 0f, 0f);
                GM.LEDController.EndlessRed();
                break;
            case 2:
                bg.color = new Color(0.12156863f, 1f, 0f);
                GM.LEDController.EndlessGreen();
                break;
            case 3:
                bg.color = new Color(1f, 1f, 0f);
                GM.LEDController.EndlessYellow();
                break;
            case 4:
                bg.color = new Color(0f, 0f, 1f);
                GM.LEDController.EndlessBlue();
                break;
            case 5:
                bg.color = new Color(1f, 0f, 0.7137255f);
                GM.LEDController.EndlessPink();
                break;
            case 6:
                bg.color = new Color(0.7019608f, 0f, 1f);
                GM.LEDController.EndlessPurple();
                break;
            case 7:
                bg.color = new Color(1f, 0.46666667f, 0f);
                GM.LEDController.EndlessOrange();
                break;
        }
    }
}
