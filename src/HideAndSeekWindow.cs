/*
 * Displays one Hide and Seek window made of a frame sprite, closed and opened number sprites, and
 * an animal sprite, and spawns effect prefabs on it. Init records the animal's starting local
 * position, which both animal animations reset to, so Init must run before Open or Break.
 * CreateWindow shows the closed state. Open switches to the opened sprites and spawns either the
 * not-found effect or a "+score" label with a sideways wiggle. Break hides the frame and spawns a
 * "-score" label, adding the break effect and a vertical shake only when the window was not
 * already opened.
 */
using UnityEngine;


public class HideAndSeekWindow : MonoBehaviour
{
    public UISprite closedTargetNumberSprite;
    public UISprite openedTargetNumberSprite;
    public UISprite animalSprite;
    public UISprite windowSprite;

    public GameObject plusScoreAnimation;
    public GameObject minusScoreAnimation;
    public GameObject notFoundAnimation;
    public GameObject breakWindowAnimation;

    Vector3 mDefaultAnimalPosition;
    /// <summary>
    /// The local position where Open and Break spawn their score labels.
    /// </summary>
    Vector2 mScoreAnimationPosition = new Vector2(-100.0f, -150.0f);

    public void Init()
    {
        mDefaultAnimalPosition = animalSprite.transform.localPosition;
    }

    /// <summary>
    /// 的を生成する
    /// </summary>
    /// <param name="target">Target.</param>
    public void CreateWindow(HideAndSeekTarget target)
    {
        windowSprite.gameObject.SetActive(true);
        windowSprite.spriteName = "closed_window";
        // MakePixelPerfect resizes each sprite to match its new atlas sprite after every name
        // change.
        windowSprite.MakePixelPerfect();

        SetClosedTargetNumberSprite(target.TargetNumber);
        closedTargetNumberSprite.gameObject.SetActive(true);

        SetOpenedTargetNumberSprite(target.TargetNumber);
        // The opened number is prepared now but hidden, so Open and Break only need to toggle
        // visibility.
        openedTargetNumberSprite.gameObject.SetActive(false);

        SetAnimalSprite(target);
    }

    public void SetAnimalSprite(HideAndSeekTarget target)
    {
        // Penalty targets get the angry sprite and others the smiling one; a non-penalty target
        // with AnimalId 3 uses "animal_smile_3".
        if (target.IsPenalty)
        {
            animalSprite.spriteName = "animal_angry_" + target.AnimalId;
        }
        else
        {
            animalSprite.spriteName = "animal_smile_" + target.AnimalId;
        }

        animalSprite.MakePixelPerfect();
    }

    /// <summary>
    /// 的が開かれた際に呼ばれる
    /// </summary>
    public void Open(int score)
    {
        windowSprite.spriteName = "opened_window";
        windowSprite.MakePixelPerfect();

        openedTargetNumberSprite.gameObject.SetActive(true);
        closedTargetNumberSprite.gameObject.SetActive(false);

        // A score of 0 is the only case that spawns the not-found effect, and it shows no label.
        if (score == 0)
        {
            //パレナルティに当たった
            NGUITools.AddChild(gameObject, notFoundAnimation);
        }
        else
        {
            //正解
            GameObject scoreObj = NGUITools.AddChild(gameObject, plusScoreAnimation, mScoreAnimationPosition);
            UILabel scoreLabel = scoreObj.GetComponentInChildren<UILabel>();
            // The label text is a plus sign followed by the score, so 200 shows "+200".
            scoreLabel.text = "+" + score;

            PlaySmileAnimalAnimation();
        }
    }

    /// <summary>
    /// 的が壊された際に呼ばれる
    /// </summary>
    public void Break(bool isOpened, int score)
    {
        windowSprite.gameObject.SetActive(false);

        openedTargetNumberSprite.gameObject.SetActive(true);
        closedTargetNumberSprite.gameObject.SetActive(false);

        if (!isOpened)
        {
            //すでに開かれていない場合はここで両方のアニメーション
            NGUITools.AddChild(gameObject, breakWindowAnimation);
            PlayAngryAnimalAnimation();
        }

        // The minus label is spawned whether or not the window was opened, with a minus sign
        // before the score, so 100 shows "-100".
        GameObject scoreObj = NGUITools.AddChild(gameObject, minusScoreAnimation, mScoreAnimationPosition);
        UILabel scoreLabel = scoreObj.GetComponentInChildren<UILabel>();
        scoreLabel.text = "-" + score;
    }

    /// <summary>
    /// キャラクターを喜ばせる
    /// </summary>
    private void PlaySmileAnimalAnimation()
    {
        // Resets to the stored position before each animation so repeated plays start from the
        // same place.
        animalSprite.transform.localPosition = mDefaultAnimalPosition;

        Vector3[] movePath = new Vector3[2];
        // Moves between x = 5 and x = -5 at the original height, with z set to 0 rather than the
        // original z.
        movePath[0] = new Vector3(5, mDefaultAnimalPosition.y, 0);
        movePath[1] = new Vector3(-5, mDefaultAnimalPosition.y, 0);

        PlayAnimalAnimation(movePath, 0.5f);
    }

    /// <summary>
    /// キャラクターを激怒させる
    /// </summary>
    private void PlayAngryAnimalAnimation()
    {
        animalSprite.transform.localPosition = mDefaultAnimalPosition;

        Vector3[] movePath = new Vector3[2];
        // Keeps the original x and moves between y = 2 and y = -2; its 0.1-second time makes it
        // much faster than the smile.
        movePath[0] = new Vector3(mDefaultAnimalPosition.x, 2, 0); //上
        movePath[1] = new Vector3(mDefaultAnimalPosition.x, -2, 0); //下

        PlayAnimalAnimation(movePath, 0.1f);
    }

    /// <summary>
    /// キャラクターアニメーション共通処理
    /// </summary>
    private void PlayAnimalAnimation(Vector3[] movePath, float time)
    {
        // With pingPong looping the movement repeats back and forth until stopped. With movetopath
        // false it starts on the path rather than first moving there, and islocal makes the points
        // local coordinates.
        iTween.MoveTo(animalSprite.gameObject, iTween.Hash(
            "path", movePath,
            "movetopath", false,
            "time", time,
            "easetype", iTween.EaseType.spring,
            "looptype", iTween.LoopType.pingPong,
            "islocal", true
        ));
    }

    private void SetClosedTargetNumberSprite(int targetNumber)
    {
        // The sprite name is built from the number, so target number 7 uses
        // "closed_target_number_7".
        closedTargetNumberSprite.spriteName = "closed_target_number_" + targetNumber;
        closedTargetNumberSprite.MakePixelPerfect();
    }

    private void SetOpenedTargetNumberSprite(int targetNumber)
    {
        openedTargetNumberSprite.spriteName = "opened_target_number_" + targetNumber;
        openedTargetNumberSprite.MakePixelPerfect();
    }

}
