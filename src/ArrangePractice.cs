/*
 * Static holder for two enums, the practice game modes and a soft or hard option, each numbered
 * from zero in declaration order.
 */
using UnityEngine;

public static class ArrangePractice
{

    public enum GameType
    {
        GameTypeEndressMode, //目数無制限モード
        GameTypeTimeAtack, //残り時間モード
        GameTypeNumberCalculation,//演算モード
        GameTypeTimeAtackNumberCalculation,//演算＋制限時間モード
        GameTypeArrangeStudy,//配置練習+演算モード
        GameTypeAdvancedMode,//アドバンスモード
    }

    public enum GameOption
    {
        GameOptionSoftMode,
        GameOptionHardMode,

    }

}
