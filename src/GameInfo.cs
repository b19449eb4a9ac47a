/// <summary>
/// このクラスが変数で持っている各ゲームの情報を参照しています。
/// </summary>
public class GameInfo
{
    public GameInfo()
    {
        // The defaults pair the ANIMAL game with the AnimalZeroOne scene under the name "default".
        // hasMatchMode, isMatchMode and FirstTeamNumber keep false and zero.
        gameName = "default";
        game     = Game.ANIMAL;
        sceneName = CommonConstants.SceneName.AnimalZeroOne;
    }

    public string gameName { get; set; }
    public Game   game { get; set; }
    public CommonConstants.SceneName sceneName { get; set; }
    public bool hasMatchMode { get; set; }
    public bool isMatchMode { get; set; }

	//最初のチーム番号
	public int FirstTeamNumber { get; set; }

    // 各ゲームの番号
    // 変更は名前も含めて変更しときましょう。
    public enum Game
    {
        /// <summary>
        /// Values count from zero, from GAME_301 at 0 to TICTACTOE at 31. This order differs from
        /// SceneName's, so casting ANIMAL (8) to SceneName gives CountUpGame.
        /// </summary>
        GAME_301       ,
        GAME_501       ,
        GAME_701       ,
        GAME_901       ,
        GAME_1101      ,
        GAME_1501      ,
        STANDARD_CRICKET,
        COUNT_UP,
        ANIMAL,
        CRICKET_COUNT_UP,
        HALF_IT,
        BEYOND_TOP,
        Oniren,
        TWO_LINE_BATTLE,
        CUT_THORAT,
        HIDE_AND_SEEK,
        HIDDEN_CRICKET,
        HIDDEN_CUT_THORAT,
        TARGET_BULL,
        TARGET_T20,
        TARGET_HAT,
        TARGET_HORSE,
        SHOOT_FORCE,
        TARGET_CHOICE,
        SPIDER_GAME,
        PIRATES,
        MULTIPLE_CRICKET,
        FUN_MISSION,
        ROTATION,
		HYPER_BULL,
        TREASUER_HUNT,
        TICTACTOE,
    }
}
