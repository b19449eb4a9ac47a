/*
 * Two-bomb mission UI. Reset records which of the two bombs is safe and starts the object's sound.
 * Clear reveals the safe bomb and Miss explodes the other one, and both stop that sound.
 */
using UnityEngine;
using TeldaDor;

public class HalfBomb : FunMissionGame {

    public UISprite[] _Bomb;
    public UILabel[] _bomblabel;
    private int safeBombindex;
    private int missBombindex;
    private UIWidget mwidget;
    // Use this for initialization
    void Start() {

    }

    public override void Reset(int safe) {

        mwidget = GetComponent<UIWidget>();
        mwidget.alpha = 0f;
        gameObject.GetComponent<AudioSource>().Play();
        foreach (var bomb in _Bomb) {
            bomb.spriteName = "bomb";
            bomb.MakePixelPerfect();
           
        }
        foreach (var lable in _bomblabel) {
            lable.gameObject.SetActive(true);
        }

        safeBombindex = safe;
        // The miss bomb is the other index: a safe value of 0 gives 1 and any other safe value
        // gives 0, so only indices 0 and 1 are used.
        missBombindex = safe == 0 ? 1 : 0;

        mwidget.alpha = 1f;
    }

    public override void Clear() {
        base.Clear();
        gameObject.GetComponent<AudioSource>().Stop();
        _Bomb[safeBombindex].spriteName = "BombSafe";
        _bomblabel[safeBombindex].gameObject.SetActive(false);

        // Sets a fixed 308 by 256 size for the safe sprite, while Miss resizes its sprite with
        // MakePixelPerfect.
        _Bomb[safeBombindex].width = 308;
        _Bomb[safeBombindex].height = 256;
        GM.Sound.PlaySE(SE.Channel.Spider_Extermination, true);
    }

    public override void Miss() {
        gameObject.GetComponent<AudioSource>().Stop();
        _Bomb[missBombindex].spriteName = "Boom";
        _bomblabel[missBombindex].gameObject.SetActive(false);
        _Bomb[missBombindex].MakePixelPerfect();
        GM.Sound.PlaySE(SE.Channel.FunMission_HalfBombMiss, true);
    }
}
