/// <summary>
/// 共通の定数をまとめたクラス
/// </summary>
public static class CommonConstants
{
    // シーン
    public enum SceneName
    {
        /// <summary>
        /// Values count up from zero in declaration order, so each trailing comment gives the
        /// member's number. Inserting or removing a member shifts every later number.
        /// </summary>
        UI, // 0
        PlayerSelect, // 1
        GameSelect, // 2
        Setting, // 3
        Help, // 4
        MyPage, // 5
        ZeroOneGame, // 6
        StandardCR, // 7
        CountUpGame, // 8
        CricketCountUp, // 9
        HalfIt, // 10
        BeyondTop, // 11
        AnimalButtleReady, // 12
        Result, // 13
        MatchMode, // 14
        AnimalButtleResult, // 15
        Oniren, // 16
        TwoLineBattle, // 17
        CutThroat, // 18
        HideAndSeek, // 19
        HiddenCricket, // 20
        HiddenCutThroat, // 21
        BullChallenge, // 22
        T20Challenge, // 23
        HatChallenge, // 24
        HorseChallnege,    // 25
        ChoiceChallenge,   // 26
        ShootForce,        // 27
        TargetSelect,      // 28
        MedleyPlayerSelect,// 29
        MedleyCork,        // 30
        MedleyMatchUp,     // 31
        MedleyResult,      // 32
        /// <summary>
        /// ZeroOne (33) and StandardCricket (34) are separate members from ZeroOneGame (6) and
        /// StandardCR (7).
        /// </summary>
        ZeroOne,           // 33
        StandardCricket,   // 34
        SpiderGame,        // 35
        Pirates,           // 36
        /// <summary>
        /// GameInfo's constructor uses AnimalZeroOne as its default scene and pairs it with the
        /// ANIMAL game.
        /// </summary>
        AnimalZeroOne,           // 37
        AnimalStandardCR,   //　38
        MultipleCricket, // 39
		/// <summary>
		/// FunMission through TicTacToe continue the count from 40. A scene appended after
		/// TicTacToe would get 46.
		/// </summary>
		FunMission, // 40
		Rotation, // 41
		ArrangePractice, // 42
		HyperBull, // 43
        TreasureHunt,   //44
        /// <summary>
        /// TicTacToe is the last member at 45, so the enum holds 46 scenes.
        /// </summary>
        TicTacToe,  //45
    }

    /// <summary>
    /// おにれんじゃアニマルたちの表示名辞書
    /// </summary>
    public static string[] ANIMAL_LOCALIZE_ARRAY = {
        "Mouse",//ネズミ
        "Rabbit",//ウサギ
        "Penguin",//Penguin
        "Kangaroo",//Kangaroo
        "Seal",//Seal
        "Panda",//Panda
        "Gorilla",//Gorilla
        "Elephant",//Elephant
        "Lion",//Lion
    };
}
