/*
 * Wraps the server's user, push, beacon, profile and QR-code endpoints as client calls. Each
 * request method builds its fields with MakeURLData, mostly taking the user number and dranetecId
 * from GM.DBM, and passes them to GM.NM.CallNet. The callback it passes is the one callers
 * attached or replaced beforehand through the matching Reg_/UnReg_ pair. Login and registration
 * also pass SaveUser as a handler for the returned JSON. SaveUser stores the user and players in
 * GM.DBM, flags a mismatch in player ids, registers for push notifications when the user was not
 * yet logged in, and starts the notification heartbeat. A separate registry keyed by
 * CallbackAction lives in mActionTable; it is kept apart from the per-endpoint fields that the
 * requests here pass on.
 */
namespace DRAVOVIA.NET
{
    using System;
    using System.Collections;
    using LitJson;
    using TeldaDor;
    using SA.Common.Pattern;
    using UnityEngine;
    using Del_RequestBack = TeldaDor.NetManager.Del_RequestBack;

    public class UserNetController : NetController
    {
        // net.user method name.
        private const string VERIFY_VERSION = "user/verifyVersion";
        private const string LOGIN = "user/login";
        private const string EMAIL_CHECK = "user/check";
        private const string BEACON = "gateway/beacon";
        private const string NOTIFICATION_REGISTER = "push/upload";
        private const string USER_REGISTER = "user/registermaster";
        private const string USER_SET_LANGUAGE = "user/language";
        private const string USER_DATA = "user/get";
        private const string USER_UPDATE = "user/update";
        private const string GETCOUNTRY = "user/getcountry";
        private const string USER_GET_LANGUAGE = "user/getlanguage";
        private const string USER_COMMONT = "player/commont";
        private const string GET_USER_COMMONT = "player/getcommont";
        private const string USER_GET_COUNTRYCODE = "user/getCountryCode";
        private const string USER_SET_COUNTRYCODE = "user/setCountryCode";
        private const string USER_SET_COUNTRYCODEV2 = "user/setCountryCode_v2";
        private const string TRANSFER = "user/transfer";
        private const string BACKGROUND = "user/background";
        private const string SNS = "user/sns";
        private const string SET_PROFILE = "user/card";
        private const string GET_PROFILE = "user/getcard";
        private const string GET_QR = "qrcode/gen";
        private const string GET_QR_STATUS = "qrcode/status";
        private const string SCAN_QR = "qrcode/scanning";
        private const string CONFIRM_QR_LOGIN = "qrcode/confirm";

        /// <summary>
        /// Keys for mActionTable, used only by Reg_CallbackAction and UnReg_CallbackAction. The
        /// explicit values fix each member's number at 0 to 15.
        /// </summary>
        public enum CallbackAction
        {
            OnVerifyVersionCallback = 0,
            OnUserLoginCallback = 1,
            OnVerifyEmailCallback = 2,
            OnUserRegisterCallback = 3,
            OnGetUserDataCallback = 4,
            OnChangeUserInfoCallback = 5,
            OnChangeUserMottoCallback = 6,
            OnGetUserMottoCallback = 7,
            OnSetLanguageCallback = 8,
            OnGetCountryCallback = 9,
            OnGetUserCountryCodeCallback = 10,
            OnSetUserCountryCodeCallback = 11,
            OnTransferCallback = 12,
            OnSetBackgroundCallback = 13,
            OnSetSNSCallback = 14,
            OnSetProfileCallback = 15,
        }

        /// <summary>
        /// Each field holds the multicast delegate for one endpoint and is null while nothing is
        /// registered. A request passes the field's current value to CallNet. Because delegates are
        /// immutable, a callback added or removed after the request method runs does not change
        /// what that request was given.
        /// </summary>
        private Del_RequestBack OnVerifyVersionCallback;
        private Del_RequestBack OnUserLoginCallback;
        private Del_RequestBack OnVerifyEmailCallback;
        private Del_RequestBack OnUserRegisterCallback;
        private Del_RequestBack OnGetUserDataCallback;
        private Del_RequestBack OnChangeUserInfoCallback;
        private Del_RequestBack OnChangeUserMottoCallback;
        private Del_RequestBack OnSetLanguageCallback;
        private Del_RequestBack OnGetCountryCallback;
        private Del_RequestBack OnGetUserCountryCodeCallback;
        private Del_RequestBack OnSetUserCountryCodeCallback;
        private Del_RequestBack OnTransferCallback;
        private Del_RequestBack OnSetBackgroundCallback;
        private Del_RequestBack OnSetSNSCallback;
        private Del_RequestBack OnSetProfileCallback;
        private Del_RequestBack OnGetProfileCallback;
        private Del_RequestBack OnGetQRCallback;
        private Del_RequestBack OnGetQRStatusCallback;
        private Del_RequestBack OnQRScanCallback;
        private Del_RequestBack OnConfirmQRLoginCallback;
        private Del_RequestBack OnGetFileMD5Callback;

        private Del_RequestBack OnRegisterNotificationCallback;

        /// <summary>
        /// Maps a boxed CallbackAction to a Del_RequestBack. A key never registered reads back as
        /// null from the Hashtable indexer. Entries written here are separate from the per-endpoint
        /// fields above, so registering through the table does not change what the request methods
        /// pass to CallNet.
        /// </summary>
        private Hashtable mActionTable = new Hashtable();

        /// <summary>
        /// Runs the base release first, then drops the subscribers held in the endpoint fields.
        /// Requests already handed to CallNet keep the delegate value they were given.
        /// </summary>
        public override void ReleaseDelegate()
        {
            base.ReleaseDelegate();
            this.OnVerifyVersionCallback = null;
            this.OnUserLoginCallback = null;
            this.OnVerifyEmailCallback = null;
            this.OnUserRegisterCallback = null;
            this.OnGetUserDataCallback = null;
            this.OnChangeUserInfoCallback = null;
            this.OnChangeUserMottoCallback = null;
            this.OnSetLanguageCallback = null;
            this.OnGetCountryCallback = null;
            this.OnGetUserCountryCodeCallback = null;
            this.OnSetUserCountryCodeCallback = null;
            this.OnTransferCallback = null;
            this.OnSetBackgroundCallback = null;
            this.OnSetSNSCallback = null;
            this.OnSetProfileCallback = null;
            this.OnGetProfileCallback = null;
            this.OnGetQRCallback = null;
            this.OnGetQRStatusCallback = null;
            this.OnQRScanCallback = null;
            this.OnConfirmQRLoginCallback = null;
            OnRegisterNotificationCallback = null;
        }

        /// <summary>
        /// With plus true, back is appended to whatever is stored for actionName; with plus false
        /// it replaces every earlier subscriber. For example, registering A and then B with plus
        /// true stores A+B, while a later call with C and plus false leaves only C.
        /// </summary>
        public void Reg_CallbackAction(CallbackAction actionName, Del_RequestBack back, bool plus = true)
        {
            // For a key not yet in the table this is null, and null += back yields back alone.
            Del_RequestBack action = (Del_RequestBack)mActionTable[actionName];

            if (plus)
                action += back;
            else
                action = back;

            // The Remove is needed because Hashtable.Add throws ArgumentException when the key
            // already exists. Remove on a missing key does nothing, so the pair works for both
            // first and later registrations.
            mActionTable.Remove(actionName);
            mActionTable.Add(actionName, action);
        }

        /// <summary>
        /// A null back clears every subscriber for the action. Removing a delegate that is not in
        /// the list leaves the list unchanged. The key stays in the table even when the stored
        /// value becomes null.
        /// </summary>
        public void UnReg_CallbackAction(CallbackAction actionName, Del_RequestBack back = null)
        {
            Del_RequestBack action = (Del_RequestBack)mActionTable[actionName];

            if (null != back)
                action -= back;
            else
                action = null;

            mActionTable.Remove(actionName);
            mActionTable.Add(actionName, action);
        }

        /// <summary>
        /// Maps a login or registration response into GM.DBM and then brings up the logged-in
        /// state. The whole response becomes the UserEntity, and its "player" array is mapped a
        /// second time into PlayerEntity objects.
        /// </summary>
        private void SaveUser(JsonData data)
        {
            UserEntity user = JsonMapper.ToObject<UserEntity>(data.ToJson());
            PlayerEntity[] players = JsonMapper.ToObject<PlayerEntity[]>(data["player"].ToJson());

            // The list is cleared first so that it holds only the players from this response's
            // "player" array, each with the country code copied in below.
            user.Players.Clear();
            bool check = false;
            int i = 0;
            foreach(PlayerEntity entity in players)
            {
                // Every player takes the user's countryCode, overwriting whatever the player entry
                // carried.
                entity.countryCode = user.countryCode;
                user.Players.Add(entity);
                // Every player after the first should have a dranetecId that starts with the first
                // player's dranetecId plus "-". For example, with a first dranetecId of "A12", "A12-1"
                // passes and "B7" sets the flag. One player that does not fit is enough to mark
                // the old player system.
                if(i != 0 && !entity.dranetecId.Contains(players[0].dranetecId + "-"))
                {
                    check = true;
                }
                i++;
            }

            // This is written on every save, so a later login with matching dranetecIds clears the
            // flag again.
            PlayerPrefsX.SetBool("OldPlayerSystem", check);

            // The entity must be stored before DranetecId and CurrentPlayer are read below, because
            // both come from it.
            GM.DBM.UserEntity = user;
            // for guest ID.
            PlayerPrefs.SetString("PlayerDefaultId", GM.DBM.DranetecId);

            // The current player is read from GM.DBM, so these lines depend on the UserEntity
            // assignment above.
            GBB.user_no = user.userNo;
            GBB.parse_UserJson(GM.DBM.CurrentPlayer);
            // Push registration runs only while Logined is still false. The assignment further
            // down sets it true, so later saves in the same session skip this block unless
            // something resets the flag.
            if (!GM.DBM.Logined)
            {
                if (MoMoUtils.iOSPlatform)
                {
                    // The token is sent from inside the callback, once the registration result
                    // arrives. On failure only the error code and message are logged, and no token
                    // is uploaded.
                    Singleton<ISN_RemoteNotificationsController>.Instance.RegisterForRemoteNotifications((result) => {
                        if (result.IsSucceeded)
                        {
                            Debug.Log("DeviceId: " + result.Token.DeviceId);
                            GM.NM.UserNet.RegisterNotification(result.Token.DeviceId);
                        }
                        else
                        {
                            Debug.Log("Error: " + result.Error.Code + " / " + result.Error.Message);
                        }
                    });
                }
                else if (MoMoUtils.AndroidPlatform && GooglePlayManager.Instance.GetPlayServicesStatus() == GP_PlayServicesStatus.SUCCESS)
                {
                    // The handler is attached before Init and RgisterDevice so it is already in
                    // place when the registration result event fires.
                    GoogleCloudMessageService.ActionCMDRegistrationResult += HandleActionCMDRegistrationResult;
                    GoogleCloudMessageService.Instance.Init();
                    GoogleCloudMessageService.Instance.RgisterDevice();
                }
            }
            // Both flags are set on every successful save, including the first.
            GM.DBM.Logined = GM.DBM.IsAutoLogin = true;
            // A heartbeat coroutine is started on GM.Me each time this method runs.
            GM.Me.StartCoroutine(GM.NM.SyncNet.StartNotificationHeart());
            // Guests are cleared on the current player taken from the entity just stored.
            GM.DBM.CurrentPlayer.PlayGuests.Clear();
        }

        /// <summary>
        /// On success the token is read from the service instance's registrationId, not from res. A
        /// failed result is ignored.
        /// </summary>
        private void HandleActionCMDRegistrationResult(GP_GCM_RegistrationResult res)
        {
            if (res.IsSucceeded)
            {
                GM.NM.UserNet.RegisterNotification(GoogleCloudMessageService.Instance.registrationId);
            }
        }

        // API - user/verifyVersion
        public void Reg_VerifyVersion(Del_RequestBack back, bool plus = true)
        {
            // The Reg_ methods for the other endpoints all follow this shape. With plus true, back
            // is added to the existing subscribers; with plus false, every earlier subscriber is
            // replaced. Registration must happen before the request call, because the request
            // passes the field's value at that moment.
            if (plus)
                this.OnVerifyVersionCallback += back;
            else
                this.OnVerifyVersionCallback = back;
        }

        /// <summary>
        /// A null back removes every subscriber. A back that was never added leaves the field
        /// unchanged.
        /// </summary>
        public void UnReg_VerifyVersion(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnVerifyVersionCallback -= back;
            else
                this.OnVerifyVersionCallback = null;
        }

        /// <summary>
        /// Only this request takes an exception delegate, and it is passed in CallNet's last slot.
        /// The version is sent with the current GM.DBM user number.
        /// </summary>
        public void VerifyVersion(string version, Del_RequestBack exception = null)
        {
            // The arguments alternate field name and value, so this request carries two fields:
            // userNo and version.
            Hashtable requestData = this.MakeURLData("userNo", GM.DBM.UserNo, "version", version);
            GM.NM.CallNet(VERIFY_VERSION, requestData, this.OnVerifyVersionCallback, false, 0, null, null, exception);
        }

        // 刪除登入緩存，登出時需要。
        public void RemoveLoginCache()
        {
            // These three fields match exactly what the parameterless Login sends: PlayerNo from
            // PlayerPrefs, the stored password and the translated language name. The data given to
            // RemoveDataFromCache therefore matches that login request. A login made through
            // Login(no, pwd) with other values uses different data.
            Hashtable hashtable = this.MakeURLData(
                    "userNo", PlayerPrefs.GetInt("PlayerNo").ToString(),
                    "password", GM.DBM.UserPWD,
                    "language", LanguageTranslator.GetLanguageName(GM.DBM.Language));
            GM.NM.RemoveDataFromCache(LOGIN, hashtable);
        }

        // API - user/login
        public void Reg_Login(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnUserLoginCallback += back;
            else
                this.OnUserLoginCallback = back;
        }

        public void UnReg_Login(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnUserLoginCallback -= back;
            else
                this.OnUserLoginCallback = null;
        }
        
        /// <summary>
        /// PlayerPrefs.GetInt returns 0 when "PlayerNo" was never saved, so a missing key is sent
        /// as the user number "0".
        /// </summary>
        public void Login()
        {
            Login(PlayerPrefs.GetInt("PlayerNo").ToString(), GM.DBM.UserPWD);
        }

        /// <summary>
        /// The language is taken from GM.DBM.Language and converted with
        /// LanguageTranslator.GetLanguageName, so callers provide only the number and password.
        /// </summary>
        public void Login(string no, string pwd)
        {
            Hashtable hashtable = this.MakeURLData(
                    "userNo", no,
                    "password", pwd,
                    "language", LanguageTranslator.GetLanguageName(GM.DBM.Language));
            // SaveUser is handed to CallNet as the handler for the returned data, alongside the
            // registered login callback.
            GM.NM.CallNet(LOGIN, hashtable, this.OnUserLoginCallback, true, 60, null,
                login_data => SaveUser(login_data));
        }

        // API - user/check
        public void Reg_VerifyEmail(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnVerifyEmailCallback += back;
            else
                this.OnVerifyEmailCallback = back;
        }

        public void UnReg_VerifyEmail(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnVerifyEmailCallback -= back;
            else
                this.OnVerifyEmailCallback = null;
        }
        
        /// <summary>
        /// Only the email and the current language name are sent. No user number is included, so
        /// this request does not depend on a logged-in user.
        /// </summary>
        public void CheckEmail(string email)
        {
            Hashtable hashtable = this.MakeURLData(
                    "email", email,
                    "language", LanguageTranslator.GetLanguageName(GM.DBM.Language));
            GM.NM.CallNet(EMAIL_CHECK, hashtable, this.OnVerifyEmailCallback, true);
        }

        // 取得商家訊息
        public void GetShopInfoByBeacon(string uuid, int major, int minor, Del_RequestBack back = null)
        {
            // The beacon identity is the uuid/major/minor triple, sent together with the current
            // player's dranetecId.
            Hashtable hashtable = this.MakeURLData(
                    "dranetecId", GM.DBM.DranetecId,
                    "uuid", uuid,
                    "major", major,
                    "minor", minor);
            GM.NM.CallNet(BEACON, hashtable, back, true);
        }
        
        // 關聯登入
        public void LoginByBeacon(string dranetecId, int machineId, Del_RequestBack back = null)
        {
            // The dranetecId and machineId come from the caller rather than from GM.DBM. The
            // callback is given per call, and the endpoint path is written inline rather than
            // taken from a constant.
            Hashtable hashtable = this.MakeURLData(
                    "dranetecId", dranetecId,
                    "machineId", machineId);
            GM.NM.CallNet("gateway/beaconlogin", hashtable, back, true);
        }

        // 關聯登出
        public void LogoutByBeacon(string dranetecId, int machineId, Del_RequestBack back = null)
        {
            // This mirrors LoginByBeacon with the same two fields, sent to the logout path.
            Hashtable hashtable = this.MakeURLData(
                    "dranetecId", dranetecId,
                    "machineId", machineId);
            GM.NM.CallNet("gateway/beaconlogout", hashtable, back, true);
        }

        #region UPLOAD DEVICE INFORMATION

        public void Reg_RegisterNotification(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnRegisterNotificationCallback += back;
            else
                this.OnRegisterNotificationCallback = back;
        }

        public void UnReg_RegisterNotification(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnRegisterNotificationCallback -= back;
            else
                this.OnRegisterNotificationCallback = null;
        }

        /// <summary>
        /// SaveUser calls this on both the iOS and the Android path. The device field is always the
        /// literal "android", and the token is paired with the current GM.DBM user number.
        /// </summary>
        public void RegisterNotification(string token)
        {
            Hashtable hashtable = this.MakeURLData("userNo", GM.DBM.UserNo, "deviceToken", token, "device", "android");
            GM.NM.CallNet(NOTIFICATION_REGISTER, hashtable, this.OnRegisterNotificationCallback, true);
        }

        #endregion

        // API - user/registermaster
        public void Reg_Register(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnUserRegisterCallback += back;
            else
                this.OnUserRegisterCallback = back;
        }

        public void UnReg_Register(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnUserRegisterCallback -= back;
            else
                this.OnUserRegisterCallback = null;
        }
        
        /// <summary>
        /// The text fields are sent as form data. The two byte arrays go separately in filePass
        /// under the keys imagePass and backgroundPass.
        /// </summary>
        public void UserRegister(string email, string pwd, string birthday, int gender, int countryCode, int provinceCode, string dranetecId, int color, string backgroundType, string backgroundIndex, string userName, string language, byte[] imagePass, byte[] backgroundPass)
        {
            Hashtable hashtable = this.MakeURLData(
                    "email", email,
                    "password", pwd,
                    "birthdayStr", birthday,
                    "gender", gender,
                    "countryCode", countryCode,
                    "provinceCode", provinceCode,
                    "nickname", userName,
                    "dranetecId", dranetecId,
                    "color", color,
                    "backgroundType", backgroundType,
                    "backgroundIndex", backgroundIndex,
                    "language", language);
            // A null image becomes an empty array, so both filePass entries always hold a byte
            // array and never null.
            if(imagePass == null)
            {
                imagePass = new byte[0];
            }
            if(backgroundPass == null)
            {
                backgroundPass = new byte[0];
            }
            // The file table is built fresh on each call, so images from an earlier registration
            // are never carried over.
            Hashtable filePass = new Hashtable();
            filePass.Add("imagePass", imagePass);
            filePass.Add("backgroundPass", backgroundPass);

            // On the response, SaveUser runs just as it does for login, so a new account
            // immediately becomes the current user in GM.DBM.
            GM.NM.CallNet(USER_REGISTER, hashtable, this.OnUserRegisterCallback, true, 0, filePass,
                user_data => SaveUser(user_data));
        }

        // API - user/language
        public void Reg_ChangeLanguage(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnSetLanguageCallback += back;
            else
                this.OnSetLanguageCallback = back;
        }

        public void UnReg_ChangeLanguage(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnSetLanguageCallback -= back;
            else
                this.OnSetLanguageCallback = null;
        }
        
        /// <summary>
        /// The language string is sent as given, with no LanguageTranslator mapping, and the user
        /// number comes from the caller.
        /// </summary>
        public void SetLanguage(string no, string language)
        {
            Hashtable hashtable = this.MakeURLData(
                    "userNo", no,
                    "language", language);
            GM.NM.CallNet(USER_SET_LANGUAGE, hashtable, this.OnSetLanguageCallback, true);
        }

        // API - user/get
        public void Reg_GetUserData(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnGetUserDataCallback += back;
            else
                this.OnGetUserDataCallback = back;
        }

        public void UnReg_GetUserData(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnGetUserDataCallback -= back;
            else
                this.OnGetUserDataCallback = null;
        }
        
        /// <summary>
        /// Any user number can be asked for. Nothing here stores the result; only the registered
        /// callback sees it.
        /// </summary>
        public void GetUserData(string no)
        {
            Hashtable hashtable = this.MakeURLData("userNo", no);
            GM.NM.CallNet(USER_DATA, hashtable, this.OnGetUserDataCallback, true);
        }

        // API - user/update
        public void Reg_ChangeUserInfo(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnChangeUserInfoCallback += back;
            else
                this.OnChangeUserInfoCallback = back;
        }

        public void UnReg_ChangeUserInfo(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnChangeUserInfoCallback -= back;
            else
                this.OnChangeUserInfoCallback = null;
        }
        
        /// <summary>
        /// The password is sent together with the profile fields. The birthday goes under the field
        /// name "birthdayStr", the same name used in UserRegister.
        /// </summary>
        public void ChangeUserInfo(string no, string email, string pwd, string birthday, int gender, int countryCode, int provinceCode)
        {
            Hashtable hashtable = this.MakeURLData(
                    "userNo", no,
                    "email", email,
                    "password", pwd,
                    "birthdayStr", birthday,
                    "gender", gender,
                    "countryCode", countryCode,
                    "provinceCode", provinceCode);
            GM.NM.CallNet(USER_UPDATE, hashtable, this.OnChangeUserInfoCallback, true);
        }

        // API - user/getcountry
        public void Reg_GetCountries(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnGetCountryCallback += back;
            else
                this.OnGetCountryCallback = back;
        }

        public void UnReg_GetCountries(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnGetCountryCallback -= back;
            else
                this.OnGetCountryCallback = null;
        }
        
        public void GetCountryList()
        {
            // The user number is fixed at 0, so every call sends the same data no matter who is
            // logged in.
            Hashtable hashtable = this.MakeURLData("userNo", 0);
            GM.NM.CallNet(GETCOUNTRY, hashtable, this.OnGetCountryCallback, true, 600 /* 10 分鐘 */);
        }

        // API - user/getlanguage
        public void GetLanguage()
        {
            // No data and no callback are passed, so any response from this endpoint is not
            // handled here.
            GM.NM.CallNet(USER_GET_LANGUAGE, null);
        }

        // API - player/commont
        public void Reg_ChangeUserMotto(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnChangeUserMottoCallback += back;
            else
                this.OnChangeUserMottoCallback = back;
        }

        public void UnReg_ChangeUserMotto(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnChangeUserMottoCallback -= back;
            else
                this.OnChangeUserMottoCallback = null;
        }
        
        /// <summary>
        /// A no of 0, the default, is replaced by the current user's number. For example,
        /// ChangeUserCommont("A12", "hi") sends the logged-in user's number with dranetecId A12.
        /// </summary>
        public void ChangeUserCommont(string dranetecId, string commont, int no = 0)
        {
            if (0 == no)
                no = GM.DBM.UserNo;
            Hashtable hashtable = this.MakeURLData("userNo", no, "dranetecId", dranetecId, "commont", commont);
            GM.NM.CallNet(USER_COMMONT, hashtable, this.OnChangeUserMottoCallback, true);
        }

        // API - player/getcommont
        public void GetUserCommont(string dranetecId, int no, Del_RequestBack back)
        {
            // Like ChangeUserCommont, a no of 0 means the current user. The callback is given per
            // call instead of being stored in a field.
            if (0 == no)
                no = GM.DBM.UserNo;
            Hashtable hashtable = this.MakeURLData("userNo", no, "dranetecId", dranetecId);
            GM.NM.CallNet(GET_USER_COMMONT, hashtable, back, true);
        }

        // API - user/getCountryCode
        public void Reg_GetUserCountry(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnGetUserCountryCodeCallback += back;
            else
                this.OnGetUserCountryCodeCallback = back;
        }

        public void UnReg_GetUserCountry(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnGetUserCountryCodeCallback -= back;
            else
                this.OnGetUserCountryCodeCallback = null;
        }
        
        public void GetUserCountryCode(string dranetecId, int no = 0)
        {
            // With the default no of 0, the current user's number is sent.
            if (0 == no)
                no = GM.DBM.UserNo;
            Hashtable hashtable = this.MakeURLData("userNo", no, "dranetecId", dranetecId);
            GM.NM.CallNet(USER_GET_COUNTRYCODE, hashtable, this.OnGetUserCountryCodeCallback, true);
        }

        // API - user/setCountryCode
        public void Reg_SetUserCountry(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnSetUserCountryCodeCallback += back;
            else
                this.OnSetUserCountryCodeCallback = back;
        }
        public void UnReg_SetUserCountry(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnSetUserCountryCodeCallback -= back;
            else
                this.OnSetUserCountryCodeCallback = null;
        }
        
        public void SetUserCountryCode(int country)
        {
            // The country is set for the current user and current dranetecId from GM.DBM.
            Hashtable hashtable = this.MakeURLData("userNo", GM.DBM.UserNo, "dranetecId", GM.DBM.DranetecId, "country", country);
            GM.NM.CallNet(USER_SET_COUNTRYCODE, hashtable, this.OnSetUserCountryCodeCallback, true);
        }

        /// <summary>
        /// This adds a province string and uses the v2 path, but it reports to the same
        /// OnSetUserCountryCodeCallback as SetUserCountryCode. A single subscriber therefore sees
        /// results from both.
        /// </summary>
        public void SetUserCountryCodeV2(int country, string province)
        {
            Hashtable hashtable = this.MakeURLData("userNo", GM.DBM.UserNo, "dranetecId", GM.DBM.DranetecId, "country", country, "province", province);
            GM.NM.CallNet(USER_SET_COUNTRYCODEV2, hashtable, this.OnSetUserCountryCodeCallback, true);
        }

        // API - user/transfer
        public void Reg_Transfer(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnTransferCallback += back;
            else
                this.OnTransferCallback = back;
        }

        public void UnReg_Transfer(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnTransferCallback -= back;
            else
                this.OnTransferCallback = null;
        }
        
        /// <summary>
        /// Sends the master player and three family slots for the current user. On the response,
        /// F2G runs as well as the registered transfer callback.
        /// </summary>
        public void Transfer(string masterPlayer, string family1, string family2, string family3)
        {
            Hashtable hashtable = this.MakeURLData("userNo", GM.DBM.UserNo, "masterPlayer", masterPlayer, "family1", family1, "family2", family2, "family3", family3);
            GM.NM.CallNet(TRANSFER, hashtable, this.OnTransferCallback, true, 0, null, data => F2G(data));
        }

        /// <summary>
        /// The response data is not read; the handler only calls GuestNet.F2GUEST.
        /// </summary>
        private void F2G(JsonData data)
        {
            GM.NM.GuestNet.F2GUEST();
        }

        // API - user/background
        public void Reg_SetBackground(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnSetBackgroundCallback += back;
            else
                this.OnSetBackgroundCallback = back;
        }
        public void UnReg_SetBackground(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnSetBackgroundCallback -= back;
            else
                this.OnSetBackgroundCallback = null;
        }
        
        public void SetBackground(int color, string backgroundType, string backgroundIndex, byte[] backgroundPass)
        {
            // The background is set for the current user. A null backgroundPass is replaced below
            // with an empty array so that filePass always carries a byte array.
            Hashtable hashtable = this.MakeURLData("userNo", GM.DBM.UserNo, "color", color, "backgroundType", backgroundType, "backgroundIndex", backgroundIndex);
            if(backgroundPass == null)
            {
                backgroundPass = new byte[0];
            }
            Hashtable filePass = new Hashtable();
            filePass.Add("backgroundPass", backgroundPass);
            GM.NM.CallNet(BACKGROUND, hashtable, this.OnSetBackgroundCallback, true, 0, filePass);
        }

        // API - user/sns
        public void Reg_SetSNS(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnSetSNSCallback += back;
            else
                this.OnSetSNSCallback = back;
        }

        public void UnReg_SetSNS(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnSetSNSCallback -= back;
            else
                this.OnSetSNSCallback = null;
        }
        
        public void SetSNS(string sns)
        {
            Hashtable hashtable = this.MakeURLData("userNo", GM.DBM.UserNo, "sns", sns);
            GM.NM.CallNet(SNS, hashtable, this.OnSetSNSCallback, true);
        }

        // API - user/card
        public void Reg_SetProfile(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnSetProfileCallback += back;
            else
                this.OnSetProfileCallback = back;
        }

        public void UnReg_SetProfile(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnSetProfileCallback -= back;
            else
                this.OnSetProfileCallback = null;
        }
        
        /// <summary>
        /// All text fields go into the form data with the current user number. The six image arrays
        /// are sent separately through filePass.
        /// </summary>
        public void SetProfile(string introduce, int gender, string birthday, string address, string playAge, string manufactor, string shape, string likeGame, string dartsArea, string likePlayer, string playWeek, string playTime, byte[] image1, byte[] image2, byte[] image3, byte[] image4, byte[] image5, byte[] image6)
        {
            Hashtable hashtable = this.MakeURLData("userNo", GM.DBM.UserNo, "introduce", introduce, "gender", gender, "birthday", birthday, "address", address, "playAge", playAge, "manufactor", manufactor, "shape", shape, "likeGame", likeGame, "dartsArea", dartsArea, "likePlayer", likePlayer, "playWeek", playWeek, "playTime", playTime);
            // Each null image becomes an empty array, so all six keys are always present with a
            // byte array.
            if(image1 == null)
            {
                image1 = new byte[0];
            }
            if (image2 == null)
            {
                image2 = new byte[0];
            }
            if (image3 == null)
            {
                image3 = new byte[0];
            }
            if (image4 == null)
            {
                image4 = new byte[0];
            }
            if (image5 == null)
            {
                image5 = new byte[0];
            }
            if (image6 == null)
            {
                image6 = new byte[0];
            }
            // The keys image1 to image6 keep the same order as the parameters.
            Hashtable filePass = new Hashtable();
            filePass.Add("image1", image1);
            filePass.Add("image2", image2);
            filePass.Add("image3", image3);
            filePass.Add("image4", image4);
            filePass.Add("image5", image5);
            filePass.Add("image6", image6);
            GM.NM.CallNet(SET_PROFILE, hashtable, this.OnSetProfileCallback, true, 0, filePass);
        }

        // API - user/getcard
        public void Reg_GetProfile(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnGetProfileCallback += back;
            else
                this.OnGetProfileCallback = back;
        }

        public void UnReg_GetProfile(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnGetProfileCallback -= back;
            else
                this.OnGetProfileCallback = null;
        }
        
        /// <summary>
        /// The user number comes from the caller, so other users' profiles can be requested.
        /// </summary>
        public void GetProfile(int userNo)
        {
            Hashtable hashtable = this.MakeURLData("userNo", userNo);
            GM.NM.CallNet(GET_PROFILE, hashtable, this.OnGetProfileCallback, true);
        }

        // 刪除卡片訊息緩存，更新卡片資料時要做。
        public void RemoveProfileCache(int userNo)
        {
            // The data is built exactly as in GetProfile, so it matches that user's profile
            // request when passed to RemoveDataFromCache.
            Hashtable hashtable = this.MakeURLData("userNo", userNo);
            GM.NM.RemoveDataFromCache(GET_PROFILE, hashtable);
        }

        // API - qrcode/gen
        public void Reg_GetQR(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnGetQRCallback += back;
            else
                this.OnGetQRCallback = back;
        }

        public void UnReg_GetQR(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnGetQRCallback -= back;
            else
                this.OnGetQRCallback = null;
        }
        
        public void GetQR()
        {
            // The code is requested for the current user and dranetecId with the fixed action
            // "guestlogin".
            Hashtable hashtable = this.MakeURLData("userNo", GM.DBM.UserNo, "dranetecId", GM.DBM.DranetecId, "action", "guestlogin");
            GM.NM.CallNet(GET_QR, hashtable, this.OnGetQRCallback, true);
        }

        // API - qrcode/status
        public void Reg_GetQRStatus(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnGetQRStatusCallback += back;
            else
                this.OnGetQRStatusCallback = back;
        }

        public void UnReg_GetQRStatus(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnGetQRStatusCallback -= back;
            else
                this.OnGetQRStatusCallback = null;
        }
        
        public void GetQRStatus(string qrCode)
        {
            // Only the user number and the code are sent. This call passes false in the fourth
            // CallNet argument, as VerifyVersion does, where the other requests pass true.
            Hashtable hashtable = this.MakeURLData("userNo", GM.DBM.UserNo, "qrcode", qrCode);
            GM.NM.CallNet(GET_QR_STATUS, hashtable, this.OnGetQRStatusCallback, false);
        }

        // API - qrcode/scanning
        public void Reg_ScanQR(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnQRScanCallback += back;
            else
                this.OnQRScanCallback = back;
        }

        public void UnReg_ScanQR(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnQRScanCallback -= back;
            else
                this.OnQRScanCallback = null;
        }
        
        public void ScanQR(string qrCode)
        {
            // The scanning side sends its own user number and dranetecId along with the code that was
            // read.
            Hashtable hashtable = this.MakeURLData("userNo", GM.DBM.UserNo, "dranetecId", GM.DBM.DranetecId, "qrcode", qrCode);
            GM.NM.CallNet(SCAN_QR, hashtable, this.OnQRScanCallback, true);
        }

        // API - qrcode/confirm
        public void Reg_ConfirmQRLogin(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnConfirmQRLoginCallback += back;
            else
                this.OnConfirmQRLoginCallback = back;
        }
        public void UnReg_ConfirmQRLogin(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnConfirmQRLoginCallback -= back;
            else
                this.OnConfirmQRLoginCallback = null;
        }

        public void ConfirmQRLogin(string qrCode)
        {
            // Unlike ScanQR, the confirmation sends no dranetecId, only the current user number
            // and the code.
            Hashtable hashtable = this.MakeURLData("userNo", GM.DBM.UserNo, "qrcode", qrCode);
            GM.NM.CallNet(CONFIRM_QR_LOGIN, hashtable, this.OnConfirmQRLoginCallback, true);
        }

        // API - assetsmd5
        public void Reg_GetFileMD5(Del_RequestBack back, bool plus = true)
        {
            if (plus)
                this.OnGetFileMD5Callback += back;
            else
                this.OnGetFileMD5Callback = back;
        }

        public void UnReg_GetFileMD5(Del_RequestBack back = null)
        {
            if (null != back)
                this.OnGetFileMD5Callback -= back;
            else
                this.OnGetFileMD5Callback = null;
        }
        public void GetFileMD5(string path)
        {
            // Only the path is sent. The endpoint "assetsmd5" is written inline, and CallNet's
            // later parameters keep their defaults.
            Hashtable hashtable = this.MakeURLData("path", path);
            GM.NM.CallNet("assetsmd5", hashtable, this.OnGetFileMD5Callback);
        }

        public void BleChannelRecord(int channel)
        {
            // The device name and OS string come from Unity's SystemInfo. No callback is passed,
            // so the response is not handled here.
            Hashtable hashtable = this.MakeURLData("userNo", GM.DBM.UserNo, "dranetecId", GM.DBM.DranetecId, "device", SystemInfo.deviceName, "os", SystemInfo.operatingSystem, "channel", channel);
            GM.NM.CallNet("player/blechannelRecord", hashtable);
        }
    }
}
