using TeldaDor;
using System.Collections;
using UnityEngine;

public class BackgroundSelector : MonoBehaviour
{

    public int _BackgroundOrderID;
    private UITexture _Background;
    private AssetBundle mAssetBundle;
    IEnumerator Start()
    {
        // Must be assigned before BgColorSelection, which writes this texture's colour.
        _Background = GetComponent<UITexture>();

        int tId = GM.DBM.GetNativeBackGroundId(_BackgroundOrderID);
        // Runs before the id checks, so the tint stays even when no image is loaded.
        BgColorSelection();
        if (tId == 0)
        {
            yield break;
        }

        // Ids from 1000000 up select an asset bundle named by the id minus that offset; for
        // example, 1000005 loads "5.assetBundle".
        if (tId >= 1000000)
        {
            tId = tId - 1000000;
            if (!GM.DBM.CheckFileExist(tId, ".assetBundle"))
            {
                yield break;
            }

            mAssetBundle = AssetBundle.LoadFromFile(GM.DBM.FormerPath(tId + ".assetBundle"));
            GameObject go = Instantiate(mAssetBundle.LoadAsset<GameObject>("ChoiceBack"));
            go.transform.SetParent(transform, false);
            // The prefab placed under this object takes the texture's place, so the texture is
            // cleared.
            _Background.mainTexture = null;
            // Unload(false) drops the bundle's loaded data but leaves the instantiated prefab in
            // the scene.
            mAssetBundle.Unload(false);
        }
        else
        {
            string tPathName = string.Empty;
            // The -100 id builds the file name from the order id instead; for example, order 3
            // gives "-100_3.jpg".
            if (tId == -100)
            {
                tPathName = "-100_" + _BackgroundOrderID;
                if (!GM.DBM.CheckFileExist(tPathName, ".jpg"))
                {
                    yield break;
                }
                tPathName = "File:///" + GM.DBM.FormerPath(tPathName + ".jpg");
            }
            else
            {
                if (!GM.DBM.CheckFileExist(tId, ".jpg"))
                {
                    yield break;
                }
                tPathName = "File:///" + GM.DBM.FormerPath(tId + ".jpg");
            }

            WWW tw = new WWW(tPathName);
            // Yielding the WWW resumes the coroutine once the file has been read.
            yield return tw;

            if (tw != null)
            {
                // White replaces the game tint, so the loaded picture shows its own colours.
                _Background.color = Color.white;
                _Background.mainTexture = tw.texture;
            }
        }
    }

    void OnDestroy()
    {
        if (mAssetBundle != null)
        {
            mAssetBundle.Unload(true);
        }
    }

    /// <summary>
    /// Games absent from the switch keep colorHex empty, and the tint is written only when
    /// TryParseHtmlString accepts the string.
    /// </summary>
    private void BgColorSelection()
    {
        Color color;
        string colorHex = string.Empty;
        switch (GM.DBM.gameInfo.game)
        {

            case GameInfo.Game.GAME_301:
            case GameInfo.Game.GAME_501:
            case GameInfo.Game.GAME_701:
            case GameInfo.Game.GAME_901:
            case GameInfo.Game.GAME_1101:
            case GameInfo.Game.GAME_1501:
                colorHex = "FF0000";
                break;

            case GameInfo.Game.STANDARD_CRICKET:
            case GameInfo.Game.CUT_THORAT:
                colorHex = "00FF00";
                break;

            case GameInfo.Game.HIDDEN_CRICKET:
            case GameInfo.Game.HIDDEN_CUT_THORAT:
                colorHex = "FFCC00";
                break;

            case GameInfo.Game.COUNT_UP:
                colorHex = "0066FF";
                break;

            case GameInfo.Game.CRICKET_COUNT_UP:
                colorHex = "00FFFF";
                break;

            case GameInfo.Game.HALF_IT:
                colorHex = "9966CC";
                break;

            case GameInfo.Game.Oniren:
                colorHex = "80FF00";
                break;
            case GameInfo.Game.BEYOND_TOP:
                colorHex = "FF1ACC";
                break;
        }
        if (ColorUtility.TryParseHtmlString("#" + colorHex, out color))
        {
            _Background.color = color;
        }
    }
}
