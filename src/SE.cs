using UnityEngine;

/// <summary>
/// 効果音定数クラス
/// </summary>
public class SE
{
    /// <summary>
    /// Values are implicit, from FIFTY_POINT = 0 up to Rotation_Round = 116. The trailing numbers
    /// only mirror them, so inserting or reordering shifts every later value.
    /// </summary>
    public enum Channel
    {
        FIFTY_POINT,//(0)FIFTY_POINT
        BEYOND_CLEAR,//(1)BEYOND_CLEAR
        BEYOND_NOT_CLEAR,//(2)BEYOND_NOT_CLEAR
        BUST,//(3)BUST
        CORK_BUTTON,//(4)CORK_BUTTON
        CORK_SENKOU_SENTAKU,//(5)CORK_SENKOU_SENTAKU
        CRICKET_CLOSE,//(6)CRICKET_CLOSE
        CRICKET_DOUBLE,//(7)CRICKET_DOUBLE
        CRICKET_MARK,//(8)CRICKET_MARK
        CRICKET_OUT,//(9)CRICKET_OUT
        CRICKET_SINGLE,//(10)CRICKET_SINGLE
        CRICKET_TRIPLE,//(11)CRICKET_TRIPLE
        DOUBLE,//(12)DOUBLE
        GAME_FINISH,//(13)GAME_FINISH
        GAME_SELECT_SWIPE,//(14)GAME_SELECT_SWIPE
        GAME_SELECT_TAP,//(15)GAME_SELECT_TAP
        GAME_START_BUTTON,//(16)GAME_START_BUTTON
        HALFIT_SOUND,//(17)HALFIT_SOUND
        INBULL,//(18)INBULL
        INNER_BULL,//(19)INNER_BULL
        OUTER_BULL,//(20)OUTER_BULL
        /// <summary>
        /// Played at the start of the player-change cut-in; BUTTON_2 follows 2 s later, when the
        /// throw prompt appears.
        /// </summary>
        PLAYER_CHANGE_BUTTON_1,//(21)PLAYER_CHANGE_BUTTON_1
        PLAYER_CHANGE_BUTTON_2,//(22)PLAYER_CHANGE_BUTTON_2
        PLAYER_SELECT,//(23)PLAYER_SELECT
        /// <summary>
        /// Round banner sound; FINAL_ROUND replaces it on the last round.
        /// </summary>
        ROUND_DISPLAY,//(24)ROUND_DISPLAY
        SINGLE,//(25)SINGLE
        SURPRISE,//(26)SURPRISE
        TOP_PAGE_BUTTON,//(27)TOP_PAGE_BUTTON
        TRIPLE,//(28)TRIPLE
        OPTION_BUTTON,//(29)OPTION_BUTTON
        OPTION_MENU_BUTTON,//(30)OPTION_MENU_BUTTON
        GAME_START,//(31)GAME_START
        FINAL_ROUND,//(32)FINAL_ROUND
        OVER_KILL,//(33)OVER_KILL
        Hit,//(34)Hit
        Miss,//(35)Miss
        Excellent,//(36)Excellent
        Clear,//(37)Clear
        Failed,//(38)Failed
        OneLineComplete,//(39)OneLineComplete
        TwoLineComplete,//(40)TwoLineComplete
        BullTwoLine,//(41)BullTwoLine
        HitTwoLine,//(42)HitTwoLine
        BlockLighting,//(43)BlockLighting
        BullShuffle,//(44)BullShuffle
        GameEnd,//(45)GameEnd
        TargetValue,//(46)TargetValue
        HideAndSeek_Bull,//(47)HideAndSeek_Bull
        HideAndSeek_NotFound,//(48)HideAndSeek_NotFound
        HideAndSeek_Half,//(49)HideAndSeek_Half
        HideAndSeek_Cracks,//(50)HideAndSeek_Cracks
        HideAndSeek_Munus_100,//(51)HideAndSeek_Munus_100
        HideAndSeek_BreakWindow,//(52)HideAndSeek_BreakWindow
        HideAndSeek_OpenWindow,//(53)HideAndSeek_OpenWindow
        HideAndSeek_SingleBonus,//(54)HideAndSeek_SingleBonus
        HideAndSeek_DoubleBonus,//(55)HideAndSeek_DoubleBonus
        HideAndSeek_TripleBonus,//(56)HideAndSeek_TripleBonus
        HideAndSeek_SpecialBonus,//(57)HideAndSeek_SpecialBonus
        HideAndSeek_Plus_200,//(58)HideAndSeek_Plus_200
        HideAndSeek_Penalty,//(59)HideAndSeek_Penalty
        HideAndSeek_ExistAnimalLow,//(60)HideAndSeek_ExistAnimalLow
        HideAndSeek_ExistAnimalHigh,//(61)HideAndSeek_ExistAnimalHigh
        blip,//(62)blip
        ShootForce_TripleBonus,//(63)ShootForce_TripleBonus
        ShootForce_AllTargetOpen,//(64)ShootForce_AllTargetOpen
        ShootForce_Hit_SBULLAnimation,//(65)ShootForce_Hit_SBULLAnimation
        ShootForce_Hit_DBULLAnimation,//(66)ShootForce_Hit_DBULLAnimation
        FireAttack,//(67)FireAttack
        Winner,//(68)Winner
        Online_MatchUp,//(69)Online_MatchUp
        Online_Match,//(70)Online_Match
        Category_Select, //(71)Category_Select
        Game_Select, //(72)Game_Select
        Sub_Menu_Btn, //(73)Sub_Menu_Btn
        Game_Option_Btn, //（74）Game_Option_Btn
        PlayData_Btn, //（75）PlayData_Btn
        MyPage_Category_Btn, //（76）MyPage_Category_Btn
        Spider_PlayerAttack,//(77)Spider_PlayerAttack
        Spider_DestroySpider,//(78)Spider_DestroySpider
        Spider_SpiderAttack,//(79)Spider_SpiderAttack
        Spider_GameClear,// (80)Spider_GameClear
        Pirates_PlayerAttack,// (81)Pirates_PlayerAttack
        Pirates_PiratesAttack,// (82)Pirates_PiratesAttack
        Pirates_MoveAiming,// (83)Pirates_MoveAiming
        Pirates_DestroyPirates,// (84)Pirates_DestroyPirates
        Pirates_BonusTime,// (85)Pirates_BonusTime　
        Pirates_BonusHit,// (86)Pirates_BonusHit
        Spider_Extermination,// (87)Spider_Extermination
        Pirates_Finish,// (88)Pirates_Finish
        Pirates_MissShot,// (89)Pirates_MissShot
        Spider_MissShot,// (90)Spider_MissShot
        Pirates_DbullHit,// (91)Pirates_DbullHit
        Funmission_Success,// (92)Funmission_Success
        Funmission_Miss,// (93)Funmission_Miss
        FunMission_Life0,// (94)FunMission_Life0
        FunMission_Life1,// (95)FunMission_Life1
        FunMission_Life2,// (96)FunMission_Life2
        FunMission_Life3,// (97)FunMission_Life3
        FunMission_MissionPanel,// (98)FunMission_MissionPanel
        FunMission_GameClear,// (99)FunMission_GameClear
        FunMission_HalfBombMiss,// (100)FunMission_HalfBombMiss
        FunMission_SlotCoin,// (101)FunMission_SlotCoin
        FunMission_HitRabbit,// (102)FunMission_HitRabbit
        FunMission_NoRabbit,// (103)FunMission_NoRabbit
        FunMission_Slotreel,// (104)FunMission_Slotreel
        MultipleCR_Miss,// (105)MultipleCR_Miss
        MultipleCR_SingleDouble,// (106)MultipleCR_SingleDouble
        MultipleCR_Triple,// (107)MultipleCR_Triple
        Funmission_Mission_Success,// (108)Funmission_Mission_Success
        Funmission_Mission_Failure,// (109)Funmission_Mission_Failure
        Funmission_ScoreShot,// (110)Funmission_ScoreShot
        Rotation_Single,// (111)Rotation_Single
        Rotation_Double,// (112)Rotation_Double
        Rotation_Triple,// (113)Rotation_Triple
        Rotation_Sbull,// (114)Rotation_Sbull
        Rotation_Dbull,// (115)Rotation_Dbull
        Rotation_Round,// (116)Rotation_Round
    }

    /// <summary>
    /// The nested enums each restart at 0 and overlap Channel numerically, so an integer alone does
    /// not identify a clip.
    /// </summary>
    public enum CoinGameChannel
    {
        Board_Tap,
        Cancel,
        Cercle,
        Exit,
        IncorrectAnswer,
        number,
        SoftHardDecision,
        start,
        TopBtnTap,
    }

    public enum TiCTacToeChannel
    {
        AreaGet,
        TargetHit,
        TargetMiss,
        Win,
    }

    public enum TreasureHuntChannel
    {
        AfterSwitch,
        BullSkull,
        CanNotThrow,
        diamond,
        DiamondSwitch,
        Granades,
        GranadesSwtich,
        Ingot,
        IngotLabel,
        IngotLabelSwtich,
        MinusScore,
        NextRoundCanNotThrow,
        PlusScore,
        PlusScoreSwitch,
        Shild,
        Skull,
        SwitchRound,
        Sword,
        Treasure,
        TreasureRound,
    }
}
