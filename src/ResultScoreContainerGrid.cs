/*
 * Picks the score panel prefab for the current game and adds one panel per side. 01 and
 * cricket-family games switch to doubles prefabs in match mode, several other games have their own
 * prefab, and anything else gets the generic one. Match mode adds two panels 600 wide; otherwise
 * there is one per player, with cell width chosen by player count.
 */
using UnityEngine;
using TeldaDor;

public class ResultScoreContainerGrid : MonoBehaviour {

    public GameObject resultScoreContanierPrefab;
    public GameObject zeroOneResultScoreContanierPrefab;
    public GameObject doublesZeroOneResultScoreContainerPrefab;
    public GameObject standardCRResultScoreContanierPrefab;
    public GameObject doublesStandardCRResultScoreContainerPrefab;
    public GameObject beyondTopResultScoreContanierPrefab;
    public GameObject onirenResultScoreContainerPrefab;
    public GameObject twoLineResultScoreContainerPrefab;
    public GameObject hideAndSeekScoreContainerPrefab;

    void Start()
    {
        GameObject _prefab = null;
        Log.i(GM.DBM.gameInfo.game);
        switch (GM.DBM.gameInfo.game)
        {
            case GameInfo.Game.BEYOND_TOP:
                _prefab = beyondTopResultScoreContanierPrefab;
                break;
            case GameInfo.Game.Oniren:
                _prefab = onirenResultScoreContainerPrefab;
                break;
            case GameInfo.Game.TWO_LINE_BATTLE:
                _prefab = twoLineResultScoreContainerPrefab;
                break;
            case GameInfo.Game.GAME_301:
            case GameInfo.Game.GAME_501:
            case GameInfo.Game.GAME_701:
            case GameInfo.Game.GAME_901:
            case GameInfo.Game.GAME_1101:
            case GameInfo.Game.GAME_1501:
                // All six 01 variants share one panel prefab; only match mode changes which.
                if (GM.DBM.gameInfo.isMatchMode)
                    _prefab = doublesZeroOneResultScoreContainerPrefab;
                else
                    _prefab = zeroOneResultScoreContanierPrefab;
                break;
            case GameInfo.Game.STANDARD_CRICKET:
            case GameInfo.Game.CUT_THORAT:
            case GameInfo.Game.HIDDEN_CRICKET:
            case GameInfo.Game.HIDDEN_CUT_THORAT:
                if (GM.DBM.gameInfo.isMatchMode)
                    _prefab = doublesStandardCRResultScoreContainerPrefab;
                else
                    _prefab = standardCRResultScoreContanierPrefab;
                break;
            case GameInfo.Game.HIDE_AND_SEEK:
                _prefab = hideAndSeekScoreContainerPrefab;
                break;
            default:
                _prefab = resultScoreContanierPrefab;
                break;
        }
        // Match mode adds exactly two panels whatever GBB.player_num is.
        if (GM.DBM.gameInfo.isMatchMode)
        {
            for (int i = 0; i < 2; i++)
                NGUITools.AddChild(gameObject, _prefab);

            var grid = GetComponent<UIGrid>();
            grid.cellWidth = 600;
            grid.Reposition();
        }
        else
        {
            // Each added panel's own Start later reads its grid index to find its player.
            for (int i = 0; i < GBB.player_num; i++)
                NGUITools.AddChild(gameObject, _prefab);

            var grid = GetComponent<UIGrid>();

            // Widths shrink as players rise: 2 × 600 = 1200, 3 × 380 = 1140 and 4 × 285 = 1140
            // across; one player or any other count keeps the grid's existing width.
            switch (GBB.player_num)
            {
                case 2:
                    grid.cellWidth = 600;
                    break;
                case 3:
                    grid.cellWidth = 380;
                    break;
                case 4:
                    grid.cellWidth = 285;
                    break;
            }
            // Runs after the width is set so the new spacing takes effect.
            grid.Reposition();
        }
    }
}
