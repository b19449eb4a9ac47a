/*
 * Holds the app's shared constants and its plain data classes. Conster nests scene identifiers,
 * tuning values, preference keys, socket action strings and request parameter names. The other
 * top-level classes are mostly public fields and auto-properties that other code reads and writes.
 * What logic there is stays small: constructors fill defaults, getters turn integer or string
 * flags into booleans, and colour getters index AppSettings.Colors. UserEntity also caps its
 * player list through AddPlayer and treats every player after the first as family. PlayerEntity
 * and UserEntity both index AppSettings.Colors by their color field, so that array's length bounds
 * the valid color values.
 */
using UnityEngine;
using System.Collections.Generic;

public class Conster
{
    /// <summary>
    /// Members take implicit integer values from 0 in declared order, so inserting or reordering
    /// shifts every later value wherever the number is stored or compared. The result dialog passes
    /// SceneName.Online to GM.PM.LoadScene, so the names must line up with what that loader
    /// expects.
    /// </summary>
    public enum SceneName
    {
        UI,
        Title,
        PlayerSelect,
        GameSelect,
        Setting,
        Help,
        MyData,
        MyPage,
        ZeroOneGame,
        StandardCR,
        CountUp,
        CricketCountUp,
        HalfIt,
        BeyondTop,
        AnimalButtleReady,
        AnimalButtleZeroOne,
        AnimalButtleStandardCricket,
        Result,
        MatchMode,
        AnimalButtleResult,
        Oniren,
        Splash,
        TwoLineBattle,
        CutThroat,
        HideAndSeek,
        HiddenCricket,
        HiddenCutThroat,
        BullChallenge,
        T20Challenge,
        HatChallenge,
        HorseChallnege,
        ShootForce,
        ChoiceChallenge,
        TargetSelect,
        MedleyPlayerSelect,
        MedleyCork,
        MedleyMatchUp,
        MedleyResult,
        Online,
        ZeroOneOnline,
        CROnline,
        CountUpOnline,
        CricketCountUpOnline,
        HalfItOnline,
        ShootforceOnline,
        BleSetup,
        Login,
        BlockKing,
        Players2Family,
        ArrangePractice,
        Loading,
        SpiderGame,
        Pirates,
        MultipleCricket,
        QRScanner,
        FunMission,
        Rotation,
        HyperBull,
        TreasureHunt,
        TicTacToe,
        Beacon
    }

    /// <summary>
    /// The static non-const fields here can be reassigned at runtime. The const members are fixed
    /// and are compiled into every caller that uses them, so changing one means rebuilding those
    /// callers.
    /// </summary>
    public class AppSettings
    {
        public static byte MAXCONNECTION = 3;
        public static int UI_RelativeOffset = 117;

        /// <summary>
        /// This palette is indexed by the color field of PlayerEntity and UserEntity through their
        /// BackgroundColor getters. With eleven entries, only color values 0 to 10 are valid. Each
        /// component is written as n/255f to map byte-style values onto Unity's 0 to 1 float range.
        /// The first four entries use alpha 120/255, later ones are more opaque, and the last is
        /// fully transparent.
        /// </summary>
        public static Color[] Colors = new Color[]{
        new Color (0f / 255f, 255f/255f, 255f/255f, 120f/255f),
        new Color (255f/255f, 200f/255f, 0f/255f, 120f/255f),
        new Color (255f/255f, 255f/255f, 0f/255f, 120f/255f),
        new Color (100f/255f, 255f/255f, 0f/255f, 120f/255f),
        new Color (60f/255f, 55f/255f, 0f/255f, 190f/255f),
        new Color (70f/255f, 0f/255f, 15f/255f, 190f/255f),
        new Color (0f/255f, 10f/255f, 80f/255f, 190f/255f),
        new Color (35f/255f, 10f/255f, 50f/255f, 190f/255f),
        new Color (0f/255f, 90f/255f, 35f/255f, 190f/255f),
        new Color (40f/255f, 45f/255f, 40f/255f, 200f/255f),
        new Color (0, 0, 0, 0)
    };

        public const string DFU_TUTORIAL_VIDEO = "http://file.service.example/assets/video/DFU_Tutorial.txt";
        public const string PRIVACYPOLICY = "http://www.service.example/board/privacy";

        public const string U_MEDIA_HEAD = "http://file.service.example";
        public const string U_HEAD = "http://api.service.example/board/inter/";
        public const string U_KEY = "YOUR_API_KEY";
        public const string MD5 = "md5";
        public const string KEY = "key";

        public const float REQUEST_TIMEOUT = 10f;
        public const float CONNECTION_TIMEOUT = 5f;

        public const int TARGET_FRAME = 30;
        public const int EXPIRE_TIME = 30;
        public const int NOTIFICATION_POP_TIME = 4;

        /// <summary>
        /// These are mutable statics, so a value changed at runtime is seen by every reader for the
        /// rest of the session.
        /// </summary>
        public static int RecieveFrameRate = 12;
        public static int SendFrameRate = 12;
        public static int CameraQuality = 30;

        public const string ANDROID_MARKET = "Google Play";
        public const string APPLE_MARKET = "App Store";
        public const string ANDROID_MARKET_CODE = "YOUR_ANDROID_APP_KEY";
        public const string APPLE_MARKET_CODE = "YOUR_APPLE_APP_KEY";

        public const float IOS_ROTATION_DELAY = 0.1f;

        public const string CONTACT_EMAIL = "support@service.example";
    }

    /// <summary>
    /// String keys for game options and navigation state. Each value is only an identifier, so two
    /// constants sharing a value would collide in whatever store they key.
    /// </summary>
    public class GameConfigur
    {
        public const string ONLINE_SPLASH_SHOW = "OnlineVideoNoNeed";

        public const string ONLINE_GAME_BACKUP = "Online_Game_Backup";

        public const string RESUME_ONLINE = "Online_Resume";
        public const string ACTION_ONLINE_READY = "Online_Ready";

        public const string GAME_MODE = "game_mode";
        public const string GAME_MODE_ANIMAL = "game_mode_animal";
        public const string GAME_MODE_MEDLEY = "game_mode_medley";
        public const string GAME_MODE_ONLINE = "game_mode_online";
        public const string GAME_MODE_NOMAL = "game_mode_nomal";

        public const string SEPARATE_BULL = "separate_bull";
        public const string DOUBLE_IN = "double_in";
        public const string MASTER_IN = "master_in";
        public const string DOUBLE_OUT = "double_out";
        public const string MASTER_OUT = "master_out";
        public const string TRIPLE_OUT = "triple_out";
        public const string DOUBLE_ONLY = "double_only";
        public const string AUTO_HANDICAP = "AutoHandicap";

        public const string CONTINUE_MODE = "ContinueMode";
        /// <summary>
        /// Go by the values, not the names: TARGET_SCORE and TARGET_PPR carry a ZeroOne prefix,
        /// while TARGET_ROUND and TARGET_COUNT do not.
        /// </summary>
        public const string TARGET_SCORE = "ZeroOneScore";

        /// <summary>
        /// These mirror the zero-one option keys (target score, double and master in and out,
        /// separate bull) under a last_01online_ prefix. That prefix keeps them from ever sharing a
        /// value with the plain keys above.
        /// </summary>
        public const string LST_01OL_TARGET_SCORE = "last_01online_target_score";
        public const string LST_01OL_DOUBLE_IN = "last_01online_double_in";
        public const string LST_01OL_MASTER_IN = "last_01online_master_in";
        public const string LST_01OL_DOUBLE_OUT = "last_01online_double_out";
        public const string LST_01OL_MASTER_OUT = "last_01online_master_out";
        public const string LST_01OL_SEPARATE_BULL = "last_01online_separate_bull";

        public const string LST_OL_SELF_HOST = "last_online_self_host";

        public const string TARGET_PPR = "ZeroOnePPR";
        public const string TARGET_ROUND = "RoundCount";
        public const string TARGET_COUNT = "TargetCount";
        public const string MEDLEY_INDEX = "medley_index";
        public const string MEDLEY_RESULT_INDEX = "medley_result_index";
        /// <summary>
        /// Each 01 variant appends a fixed number from 301 to 1501 to the base medley_type_01
        /// value, so the six never clash with each other or with the base.
        /// </summary>
        public const string MEDLEY_TYPE_01 = "medley_type_01";
        public const string MEDLEY_TYPE_01_301 = "medley_type_01_301";
        public const string MEDLEY_TYPE_01_501 = "medley_type_01_501";
        public const string MEDLEY_TYPE_01_701 = "medley_type_01_701";
        public const string MEDLEY_TYPE_01_901 = "medley_type_01_901";
        public const string MEDLEY_TYPE_01_1101 = "medley_type_01_1101";
        public const string MEDLEY_TYPE_01_1501 = "medley_type_01_1501";
        public const string MEDLEY_TYPE_CR = "medley_type_CR";
        public const string MEDLEY_TYPE_CHOICE = "medley_type_CHOICE";
        public const string ANIMAL_ID = "animal_id";

        public const string UI_JUMP_TARGET = "UIJumpTarget";

        public const string MY_PAGE_JUMP_INDEX = "MyPageJumpIndex";
        public const string MY_PAGE_JUMP_INDEX_GRANID = "MyPageJumpIndexDranetecId";

        public const string MY_DATA_JUMP_INDEX = "MyDataJumpIndex";
    }

    /// <summary>
    /// MAX_PLAYER_NOMBER is the cap UserEntity.AddPlayer checks, so that method stops adding at
    /// five players. When the list is filled only that way, Families returns at most four.
    /// </summary>
    public class Info
    {
        public const string FIRST_LOGIN = "FirstLogin";
        public const string ISLOGIN = "IsLogin";

        public const string PLAYER_NO = "PlayerNo";
        public const string PLAYER_PWD = "PlayerPwd";
        public const string PLAYER_PRE_PWD = "PlayerPrePwd";
        public const string PLAYER_DEFAULT_ID = "PlayerDefaultId";
        public const int MAX_PLAYER_NOMBER = 5;

        public const string LANGUAGE = "Language";
        public const string LANGUAGE_VERSION = "LanguageVersion";

        public const int MAX_GUEST_PLAY = 4;
        public const int MAX_GUEST_READY = 10;

        public const int RELOGIN_MAX_TIMES = 60;

        public const string DEFAULT_PORTRAIT_NAME = "default.png";
    }

    /// <summary>
    /// The FIVETYROUND constant holds the 15-round key, whatever its name suggests. OPTION through
    /// NINENINEROUND end in an underscore, while TRIPLEOUT does not.
    /// </summary>
    public class Setting
    {
        public const string OPTION = "setting_option_";
        public const string SEPARATE = "setting_separate_";
        public const string DOUBLEIN = "setting_doublein_";

        public const string DOUBLEOUT = "setting_doubleout_";
        public const string MASTERIN = "setting_masterin_";
        public const string MASTEROUT = "setting_masterout_";

        public const string SEVENROUND = "setting_7round_";
        public const string TENROUND = "setting_10round_";
        public const string FIVETYROUND = "setting_15round_";
        public const string TWENTYROUND = "setting_20round_";
        public const string NINENINEROUND = "setting_99round_";

        public const string TRIPLEOUT = "setting_tripleout";

        public const string MUSIC = "Music";
        public const string EFFECT = "Effect";

        public const string MSEPARATEBULL = "MSEPARATEBULL";
        public const string AUTOCHANGE = "AUTOCHANGE";
        public const string REALTIMESTATS = "REALTIMESTATS";

        public const string SENSITIVITY = "Sensitivity";
        public const string FPS = "FPS";

        public const string GB3_CONNECTING = "GB3_CONNECTING";
        public const string GB3_CODE = "GB3";
        public const int GB3_VERSION_1CODE = 3127;
        public const int GB3_VERSION_2CODE = 3240;
        public const int GB3_VERSION_3CODE = 3300;

        public const string USE_LED_SETTING = "USE_LEDSETTING";

        public const string USE_MATTLESS_SETTING = "USE_MATTLESS_SETTING";

        public const string SEARCHTING_TIMER = "SEARCHTING_TIMER";
        public const string CONNECTING_TIMER = "CONNECTING_TIMER";
        public const string CONNECTING_TIMER_TITLE = "CONNECTING_TIMER_TITLE";
    }

    public class Shop
    {
        public const string BACKGROUND = "Game_Background";
        public const string MOVIE = "Game_Movie";
        public const string THEME = "Game_Theme";
        public const string SOUND = "Game_Sound";
    }

    public class BoardKeys
    {
        public const string OUT = "OUT@";
        public const string MISS = "MISS@";
        public const string RED_BUTTON = "BTN@";
    }

    /// <summary>
    /// Most actions here have a counterpart in SocketBackAction equal to the same string plus
    /// .back; for example login gives login.back and room.invite gives room.invite.back.
    /// SendRivalData is the exception: it is transform.send here but transform.receive there.
    /// Logout, Notify, Message_BLEChange and Message_Restored have no counterpart at all.
    /// </summary>
    public class SocketAction
    {
        public const string Login = "login";
        public const string Logout = "logout";

        public const string Heart = "heart";
        public const string Notify = "notify";


        public const string SelectGame = "select.game";

        public const string PlayerList = "player.list";

        public const string Invite = "search.invite";
        public const string Reply = "search.reply";

        public const string Re_Invite = "room.invite";
        public const string Re_Reply = "room.reply";


        public const string WinRecord = "game.win.num";
        public const string BattleRecord = "battle.record";

        public const string ToggleCamera = "open.camera" ;
        public const string ToggleHandicp = "open.handicap" ;

        public const string RoomData = "room.data";



        /// <summary>
        /// There are two game-data actions, combat.send and game.data, and each has its own .back
        /// reply. A sender and its listener must use the same one.
        /// </summary>
        public const string SendGameData = "combat.send" ;
        public const string SendGameData_V2 = "game.data";
        public const string SendRivalData = "transform.send";

        public const string GameFinish = "game.finished" ;

        public const string RoomDismiss = "room.dismiss";
        public const string Leave = "leave.quest";
        public const string Refight = "refight.quest";

        public const string Message_BLEChange = "bluetooth.change";
        public const string Message_Restored = "online_restored";
    }

    /// <summary>
    /// Two suffixes appear here. The .back values follow the SocketAction strings. The .push values
    /// are those whose names end in FromRival, plus RoomChange and RoomBreak, which have no
    /// outgoing counterpart. Login_Other and ConnectSuccess use neither suffix.
    /// </summary>
    public class SocketBackAction
    {
        public const string Login = "login.back";
        public const string Login_Other = "other_login";

        public const string Heart = "heart.back";

        public const string ConnectSuccess = "connect.success";

        public const string SelectGame = "select.game.back";

        public const string PlayerList = "player.list.back";

        public const string Invite = "search.invite.back";
        public const string InviteFromRival = "search.invite.push";
        public const string Reply = "search.reply.back";
        public const string ReplyFromRival = "search.reply.push";

        public const string Re_Invite = "room.invite.back";
        public const string Re_InviteFromRival = "room.invite.push";
        public const string Re_Reply = "room.reply.back";
        public const string Re_ReplyFromRival = "room.reply.push";


        public const string WinCount = "game.win.num.back";
        public const string BattleRecord = "battle.record.back";

        public const string ToggleCamera = "open.camera.back";
        public const string ToggleHandicp = "open.handicap.back";

        public const string RoomData = "room.data.back";



        public const string RecieveGameDataFromSelf_V2 = "game.data.back";
        public const string RecieveGameDataFromRival = "game.data.push";
        public const string RecieveGameDataFromSelf = "combat.send.back";
        public const string SendRivalData = "transform.receive";

        public const string GameFinish = "game.finished.back";

        public const string RoomDismiss = "room.dismiss.back";
        public const string RoomDismissFromRival = "room.dismiss.push";
        public const string Leave = "leave.quest.back";
        public const string LeaveFromRival = "leave.quest.push";
        public const string Refight = "refight.quest.back";
        public const string RefightFromRival = "refight.quest.push";

        public const string RoomChange = "room.net.change.push";
        public const string RoomBreak = "room.offline.timeout.push";

    }

    public class NetParameters
    {
        /// <summary>
        /// Request parameter names for the account number and the dranetecId.
        /// </summary>
        public const string NO = "userNo";
        public const string ID = "dranetecId";


    }
}

/// <summary>
/// Container for plain data classes whose public fields and get/set properties can be filled one by
/// one after construction.
/// </summary>
public class GBEntities
{
    public class CountryEntity
    {
        public int code { set; get; }
        public string name { set; get; }
    }

    public class ProvinceEntity
    {
        public int code { set; get; }
        public string name { set; get; }
    }

    /// <summary>
    /// FinishRound defaults to 100 in both constructors: the field initializer covers the
    /// parameterless one, and the finishround default covers the other.
    /// </summary>
    public class GBResultEntity
    {
        public int No;
        public string Id;
        public int GameCode;
        public int Number;
        public string ScoreType;
        public string Score1;
        public string Score2;
        public string AwardVal;
        public string FightDranetecId;
        public string Result;
        public string GameType;
        public string AwardCount;
        public float SendTime;
        public int Rank;
        public int FinishRound = 100;

        public GBResultEntity()
        {

        }

        /// <summary>
        /// Only the first ten arguments are required; gameType defaults to "0", awardCount to
        /// empty, rank to 0 and finishround to 100. SendTime is set to 0 on every call.
        /// </summary>
        public GBResultEntity(int no,string id, int gameCode, int number, string scoreType, string score1, string score2, string awardVal, string fightDranetecId, string result, string gameType = "0", string awardCount = "",int rank = 0,int finishround = 100)
        {

            // An award count of "0" is stored as an empty string, so passing "0" and omitting the
            // argument give the same AwardCount. A value such as "2" is kept as is.
            if (awardCount.Equals("0"))
            {
                awardCount = string.Empty;
            }

            this.No = no;
            this.Id = id;
            this.GameCode = gameCode;
            this.Number = number;
            this.ScoreType = scoreType;
            this.Score1 = score1;
            this.Score2 = score2;
            this.AwardVal = awardVal;
            this.FightDranetecId = fightDranetecId;
            this.Result = result;
            this.GameType = gameType;
            this.AwardCount = awardCount;
            this.SendTime = 0;
            this.Rank = rank;
            this.FinishRound = finishround;
        }
    }

    public class NewsEntity
    {
        public int id { set; get; }
        public string title { set; get; }
        public string img { set; get; }
        public string links { set; get; }
        public string date { set; get; }
        public int push { set; get; }
        public string tmbimg { set; get; }
        public string countryCode { get; set; }
    }

    public class UserCardEntity
    {
        public string birthday { set; get; }
        public string playWeek { set; get; }
        public string introduce { set; get; }
        public string shape { set; get; }
        public string manufactor { set; get; }
        public string likePlayer { set; get; }
        public string likeGame { set; get; }
        public string dartsArea { set; get; }
        public string playTime { set; get; }
        public string image1 { set; get; }
        public string image2 { set; get; }
        public string image3 { set; get; }
        public string image4 { set; get; }
        public string image5 { set; get; }
        public string image6 { set; get; }
        public string address { set; get; }
        public string playAge { set; get; }
        public int gender { set; get; }
        public int id { set; get; }
        public string addTime { set; get; }
        public string lastGameTime { set; get; }
        public int percentage { set; get; }
    }

    public class ChatEntity
    {
        public int id = 0;
        public int chatId = 0;
        public string sendId = string.Empty;
        public string receiveId = string.Empty;
        public string content = string.Empty;
        public string addTime = string.Empty;
        public int type = 1;
        public int status = 0;
    }

    /// <summary>
    /// This notification's content is an object carrying msg and name. Msg and Name read through
    /// content, so they throw NullReferenceException when content is null.
    /// </summary>
    public class HearNotifyForLoginAndMessage: HeartMsgEntity
    {
        public ContentWithName content;

        public string Msg
        {
            get
            {
                return content.msg;
            }
        }

        public string Name
        {
            get
            {
                return content.name;
            }
        }

        public class ContentWithName
        {
            public string msg, name;
        }
    }

    /// <summary>
    /// Same base class, but here content is a bare string.
    /// </summary>
    public class HearNotifyForOnlyContent : HeartMsgEntity
    {
        public string content;
    }

    /// <summary>
    /// Shared base of the notification classes, so memberId and type exist on every variant.
    /// </summary>
    public class HeartMsgEntity
    {
        public int memberId;
        public int type;
    }

    public class HeartNotifyForAll : HeartMsgEntity
    {
        public string iconPath;
        public string bgColor;
        public string txtColor;
        public string content;
        public string showTag;
        public int showContinueTime;
        public string urlPath;
        public string showCountry;
    }

    public class PhotoEntitiy
    {
        public int id = 0;
        public string img = string.Empty;
        public int page = 0;
        public Texture nonEncodeImg = null;
        public bool vertical = false;
    }

    /// <summary>
    /// The constructor sets only four of the eight fields, so Path, Url and PreviewUrl stay null
    /// and Cost stays 0 until assigned. UseOption is true when option is omitted.
    /// </summary>
    public class ABGameEntity
    {
        public DRAVOVIA.NET.ShopNetController.OFFLINE_GAME_TAG GameTag;
        public int GameId;
        public string Name;
        public string Path;
        public string Url;
        public int Cost;
        public string PreviewUrl;
        public bool UseOption;

        public ABGameEntity (DRAVOVIA.NET.ShopNetController.OFFLINE_GAME_TAG tag,int id,string name,bool option=true)
        {
            this.GameTag = tag;
            this.GameId = id;
            this.Name = name;
            this.UseOption = option;

        }
    }

    public class PaymentEntity
    {
        public int id;
        public int type;
        public int coin;
        public int currentCoin;
        public string content;
        public string createdTime;
    }

}

/// <summary>
/// The nested enums take implicit values from 0 in declared order; ServerStatus, for instance, runs
/// from normal at 0 to upgrade_must at 3. An int such as status maps onto those values if cast.
/// </summary>
public class GBServerEntity
{
    public int port;
    public int status;
    public string tag;
    public string name;
    public string ip;
    public string group;
    public int tokenId;
    public string authCode;

    public enum OnlineUserStatus
    {
        unpaid,
        pay,
        expire
    }

    public enum ServerGroup
    {
        US,
        EU,
        ASIA,
        JP
    }

    public enum ServerStatus
    {
        normal,
        maintain,
        upgrade,
        upgrade_must
    }
}

/// <summary>
/// The three nested references start null and must be assigned before their fields are read.
/// </summary>
public class OnlineBackupEntity
{
    public int gameCode;
    public int room;
    public bool hostBySelf;
    public int myOrder;
    public RivalPlayerEntity RivalPlayer;
    public GameSettingEntity GameSetting;
    public VideoDataEntity VideoData;

    public class RivalPlayerEntity
    {
        public string dranetecId;
        public string name;
        public string imagePass;
        public int userNo;
        public string rating;
        public string rank;
        public bool openCamera;
        public bool isFrontCamera;
        public bool autoHandicap;
        public bool isAutoHandicapInGame;
        public int countryCode;
        public string platform;
        public bool blurOpened;
        public bool allBlur;
    }

    /// <summary>
    /// Holds the same options that GameConfigur keeps under last_01online_ keys, plus targetPPR.
    /// </summary>
    public class GameSettingEntity
    {
        public int targetScore;
        public int targetPPR;
        public bool separateBull;
        public bool dIn;
        public bool dOut;
        public bool mIn;
        public bool mOut;
    }

    public class VideoDataEntity
    {
        public string ip;
        public int port;
    }
}

/// <summary>
/// Integer flags (openCamera, autoHandicap) and the string Platform are exposed as booleans through
/// getters. The private blurOpened and allBlur are reached only through IsBlurOpened and IsAllBlur.
/// </summary>
public class PlayerEntity
{
    public int onlineTag;
    public int friendCount;
    public int autoHandicap;
    private bool blurOpened;
    private bool allBlur;
    public int userNo = -1;
    public string a101 = string.Empty;
    public string a102 = string.Empty;
    public string a201 = string.Empty;
    public string a202 = string.Empty;
    public string a203 = string.Empty;
    public string a209 = string.Empty;
    public string backgroundIndex = "1";
    public int color = 1;
    public string backgroundType = "1";
    public string sns = string.Empty;
    public int status = 1;
    public int openCamera = 1;
    public int[] CameraSize = new int[] { 320, 240 };
    /// <summary>
    /// Both guest lists start empty. Guest derives from PlayerEntity, so each guest also gets its
    /// own empty guest lists.
    /// </summary>
    public List<Guest> PlayGuests = new List<Guest>();
    public List<Guest> ReadyGuests = new List<Guest>();
    public int netLevel = 1;
    public string Platform = "0";

    /// <summary>
    /// Placeholder values for an empty player: "?" image and name, dranetecId "-1", rating -1 and rank
    /// "-1".
    /// </summary>
    public PlayerEntity()
    {
        imagePass = "?";
        nickname = "?";
        dranetecId = "-1";
        rating = -1;
        rank = "-1";
        entryPlayerId = 0;
        isFamily = false;
    }

    /// <summary>
    /// Unlike the parameterless constructor, this one leaves rating at 0 and rank null.
    /// </summary>
    public PlayerEntity(string id, string name, string img)
    {
        imagePass = img;
        nickname = name;
        dranetecId = id;
        entryPlayerId = 0;
        isFamily = false;
    }

    /// <summary>
    /// The argument order differs from the three-string overload: the image comes first and the id
    /// third.
    /// </summary>
    public PlayerEntity(string img, string name, string id, double rate, string tRank)
    {
        imagePass = img;
        nickname = name;
        dranetecId = id;
        rating = rate;
        rank = tRank;
        entryPlayerId = 0;
        isFamily = false;
    }

    public int playerId { set; get; }
    public int entryPlayerId { set; get; }
    public bool isFamily { set; get; }
    public string imagePass { set; get; }
    public string nickname { set; get; }
    public string dranetecId { set; get; }
    public double rating { set; get; }
    public double rating2 { set; get; }
    public string rank { set; get; }
    public int countryCode { set; get; }
    public string comment { set; get; }
    public int goodCount { set; get; }
    public int totalOlgame { set; get; }
    public string subGameCode { set; get; }
    public string createdTime { set; get; }
    public int unreadCount { set; get; }
    public string lastUpdateTime { set; get; }
    public int chatId { set; get; }
    public int isfriend { set; get; }
    public int winCount { set; get; }
    public int loseCount { set; get; }

    /// <summary>
    /// A null backgroundType is repaired on read to "1", and backgroundIndex is reset to "1" along
    /// with it, so reading this getter can change the object. A non-null value, even an empty one,
    /// is returned unchanged.
    /// </summary>
    public string CardBackgroundType
    {
        get
        {
            if (backgroundType == null)
            {
                backgroundType = "1";
                backgroundIndex = "1";
            }
            return backgroundType;
        }
    }

    /// <summary>
    /// Indexes AppSettings.Colors directly, so color must lie from 0 to 10. For example, the
    /// default of 1 returns Colors[1].
    /// </summary>
    public Color BackgroundColor
    {
        get
        {
            return Conster.AppSettings.Colors[color];
        }
    }

    /// <summary>
    /// Only 1 counts as open; 0 or any other value reads as closed. The field defaults to 1, so a
    /// new player reports true.
    /// </summary>
    public bool IsCameraOpened
    {
        get
        {
            return openCamera == 1;
        }
    }

    /// <summary>
    /// Only 1 gives true; the field defaults to 0, so a new player reports false.
    /// </summary>
    public bool IsAutoHandicap
    {
        get
        {
            return autoHandicap == 1;
        }
    }

    public bool IsAutoHandicapInGame { set; get; }
    public bool IsFrontCamera { set; get; }

    /// <summary>
    /// Platform "0" (the default) reads as Android, "1" as iOS and "2" as PC. Any other string
    /// makes all three checks false.
    /// </summary>
    public bool IsAndroid
    {
        get
        {
            return Platform.Equals("0");
        }
    }

    public bool IsIOS
    {
        get
        {
            return Platform.Equals("1");
        }
    }

    public bool IsPC
    {
        get
        {
            return Platform.Equals("2");
        }
    }

    public bool IsBlurOpened
    {
        get
        {
            return blurOpened;
        }
        set
        {
            blurOpened = value;
        }
    }

    public bool IsAllBlur
    {
        get
        {
            return allBlur;
        }
        set
        {
            allBlur = value;
        }
    }

    /// <summary>
    /// A guest's id starts at -1 and is separate from the inherited userNo and playerId.
    /// </summary>
    public class Guest : PlayerEntity
    {
        public int id = -1;
    }
}

/// <summary>
/// The account record: profile fields plus a Players list, whose first entry Families leaves out,
/// and a Friends list.
/// </summary>
public class UserEntity
{
    public int pointBalance;
    public int friendCount;
    public int userNo = -1;
    public string language = "en";
    public string email = string.Empty;
    public string password = string.Empty;
    public string birthday = "20000000";
    public int gender = 1;
    public int countryCode = 1;
    public int provinceCode = 1;
    public string languageVersion = "0";
    public string backgroundIndex = "1";
    public int color = 1;
    public string backgroundType = "1";
    public string sns = string.Empty;
    public List<PlayerEntity> Players = new List<PlayerEntity>();
    public List<PlayerEntity> Friends = new List<PlayerEntity>();

    public string CardBackgroundType
    {
        get
        {
            if (backgroundType == null)
            {
                backgroundType = "1";
                backgroundIndex = "1";
            }
            return backgroundType;
        }
    }

    /// <summary>
    /// Builds a new list on every read from Players[1] onward, skipping index 0. With three players
    /// it returns the second and third; with zero or one it returns an empty list. Editing the
    /// returned list does not change Players.
    /// </summary>
    public List<PlayerEntity> Families
    {
        get
        {
            List<PlayerEntity> families = new List<PlayerEntity>();
            for (int i = 1; i < Players.Count; i++)
            {
                families.Add(Players[i]);
            }
            return families;
        }
    }

    public Color BackgroundColor
    {
        get
        {
            return Conster.AppSettings.Colors[color];
        }
    }

    /// <summary>
    /// The player's countryCode is overwritten with the account's even when the list is already
    /// full and the player is not added. With five players present, the call only changes
    /// countryCode. The same player can be added twice, since nothing checks for duplicates.
    /// </summary>
    public void AddPlayer(PlayerEntity player)
    {
        player.countryCode = countryCode;
        if (Players.Count < Conster.Info.MAX_PLAYER_NOMBER)
        {
            Players.Add(player);
        }
    }

    /// <summary>
    /// Returns the first match by dranetecId, or null. Throws if any player's dranetecId is null.
    /// </summary>
    public PlayerEntity GetPlayerById(string id)
    {
        foreach (PlayerEntity player in Players)
        {
            if (player.dranetecId.Equals(id))
            {
                return player;
            }
        }
        return null;
    }
}
