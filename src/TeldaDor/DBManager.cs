/*
 * Holds the app's session, settings and asset state, and keeps most of it in PlayerPrefs so it
 * survives restarts and a user switch. Text lookup runs from a language file, taken from the
 * download or from streaming assets, through LoadLanguagesFile and LoadLanguageFromText into the
 * static sLanEntities list; GetLanValueByKey then answers from that list and caches hits in
 * mLanTable, which is cleared whenever the language changes or the file is reloaded. A purchase
 * starts in InitPurchase, which picks the iOS, Google or Wechat store, and goes on through Buy, a
 * server order, PurchaseById waiting for the store, the store callbacks, a server verify and
 * finally OnPurchaseCompleted. Chosen background, movie and theme ids are stored under keys that
 * include UserNo, and the matching files and asset bundles are read from the persistent data path
 * through FormerPath. SignOut wipes PlayerPrefs, so any state kept there is lost except the few
 * values it saves and writes back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using LitJson;
using UnityEngine;

using SA.IOSNative.StoreKit;
using SA.Common.Models;
using SA.Common.Pattern;

using System.Runtime.InteropServices;

namespace TeldaDor
{
	public class DBManager
	{
		/// <summary>
		/// Created on first read of gameInfo, so the getter never returns null.
		/// </summary>
		private GameInfo mGameInfo;
		
		/// <summary>
		/// Starts as an empty entity; the UserEntity setter replaces it and also saves its userNo
		/// as PlayerNo.
		/// </summary>
		private UserEntity mUserEntity = new UserEntity();

		private bool mIsLogin = false;

		private int mCurrentGameId = 0;

		/// <summary>
		/// Starts at 1 and is kept only in memory, unlike the PlayerPrefs-backed properties.
		/// </summary>
		private int mCameraIndex = 1;

		public GameObject _TextureLoadEffect;

		//通知阅读情况
		private Hashtable mAnnounceList = new Hashtable();

		//语言包
		private string mLanguageTxt = string.Empty;
		//语言列表
		private Hashtable mLanguageList = new Hashtable();
		//语言字典 key id  Value 显示文字信息
		
		private Hashtable mLanTable = new Hashtable();

		/// <summary>
		/// Upper bound of the SNS type numbers 1 to 6 that CheckMySNSMessage walks.
		/// </summary>
		public const int SNS_COUNT = 6;

		public DBManager()
		{
			// Resources.Load yields null when the prefab is missing, so users of
			// _TextureLoadEffect may get null.
			_TextureLoadEffect = Resources.Load<GameObject>("Prefabs/URLTextureLoadEffect");
		}

		public String AreaName { set; get; }

		public String AreaKey { set; get; }

		public GameInfo gameInfo
		{
			get
			{
				if (mGameInfo == null)
				{
					mGameInfo = new GameInfo();
				}
				return mGameInfo;
			}
			set { mGameInfo = value; }
		}

		public int Heart_MessageCount
		{
			get { return PlayerPrefs.GetInt("Heart_MessageCount", 0); }
			set { PlayerPrefs.SetInt("Heart_MessageCount", value); }
		}

		public int CameraIndex
		{
			get { return mCameraIndex; }
			set { mCameraIndex = value; }
		}

		/// <summary>
		/// Stored encrypted with Utils.Encrypt and decrypted again on each read; SignOut's
		/// PlayerPrefs.DeleteAll removes it.
		/// </summary>
		public string UserPWD
		{
			get { return Utils.Decrypt(PlayerPrefs.GetString("PlayerPwd")); }
            set { PlayerPrefs.SetString("PlayerPwd", Utils.Encrypt(value)); }
		}

		public int CurrentGameId
		{
			get { return mCurrentGameId; }
			set { mCurrentGameId = value; }
		}
            
		public bool Logined
		{
			get { return mIsLogin; }
			set { mIsLogin = value; }
		}

		public bool IsAnnounceNotOpen
		{
			set { PlayerPrefsX.SetBool("OpenAnnounce", value); }
			get { return PlayerPrefsX.GetBool("OpenAnnounce", true); }
		}

		public bool IsResultAnnounceNotOpen
		{
			set { PlayerPrefsX.SetBool("OpenResultAnnounce", value); }
			get { return PlayerPrefsX.GetBool("OpenResultAnnounce", true); }
		}

		public UserEntity UserEntity
		{
			get { return mUserEntity; }
			set
			{
				mUserEntity = value;
				PlayerPrefs.SetInt("PlayerNo", mUserEntity.userNo);
			}
		}

		public int UserNo
		{
			get
			{
				// When the entity has no number yet (-1) but auto-login is on, the number saved by
				// the UserEntity setter is used, so callers see the last user before a fresh login
				// completes.
				if (mUserEntity.userNo == -1 && GM.DBM.IsAutoLogin)
				{
					return PlayerPrefs.GetInt("PlayerNo", -1);
				}
				return mUserEntity.userNo;
			}
		}

		///dranetecId
		public String DranetecId
		{
			get
			{
				// Same fallback as UserNo, using the dranetecId saved when CurrentPlayer was last
				// switched.
				if (CurrentPlayer.dranetecId.Equals("-1") && GM.DBM.IsAutoLogin)
				{
					return PlayerPrefs.GetString("PlayerDefaultId", "-1");
				}
				return CurrentPlayer.dranetecId;
			}
		}

		public PlayerEntity CurrentPlayer
		{
			get 
			{ 
				// An empty list gets a default PlayerEntity, so the getter always returns an
				// element.
				if (mUserEntity.Players.Count == 0)
				{
					mUserEntity.Players.Add(new PlayerEntity());
				}
				return mUserEntity.Players[0]; 
			}
			set 
			{
				// Moves the matching player to the front. For [A, B, C] and a value matching B at
				// index 1: insert gives [value, A, B, C], then removal at index 2 drops the old B,
				// giving [value, A, C]. The passed object, not the old entry, is what ends up at
				// the front.
				foreach (PlayerEntity p in mUserEntity.Players)
				{
					if (p.dranetecId.Equals(value.dranetecId))
					{
						int origin = mUserEntity.Players.IndexOf(p);
						// A match already at the front changes nothing and does not save
						// PlayerDefaultId.
						if (origin == 0)
						{
							return;
						}
						mUserEntity.Players.Insert(0, value);
						PlayerPrefs.SetString("PlayerDefaultId", value.dranetecId);
						GBB.parse_UserJson(value);
						mUserEntity.Players.RemoveAt(origin + 1);
						// The loop must stop here because the list has just been changed; going on
						// with the foreach would throw. A value whose dranetecId matches no entry is
						// ignored.
						break;
					}
				} 
			}
		}

		public bool IsAutoLogin
		{
			set { PlayerPrefs.SetInt("IsLogin", value ? 1 : 0); }
			// Saved as 1 or 0 under IsLogin; any nonzero value reads back as true.
			get { return PlayerPrefs.GetInt("IsLogin", 0) == 0 ? false : true; }
		}

		public Texture2D DefaultPortrait
		{
			get
			{
				// Loaded again on every read, not cached; null is logged and returned when the
				// texture is missing.
				Texture2D ret = Resources.Load<Texture2D>("Textures/default_portrait");
				if (ret == null)
				{
					Log.e("no default portrait found");
				}
				return ret;
			}
		}
            
		public Hashtable LanguageList
		{
			get { return mLanguageList; }
			set { mLanguageList = value; }
		}


		public Hashtable AnnounceList
		{
			get { return mAnnounceList; }
			set { mAnnounceList = value; }
		}

		public int Heart_FriendCount;

		public void StartGame()
		{
			// All three calls report the current value of mCurrentGameId, so CurrentGameId must be
			// set before StartGame and left unchanged until FinishGame or StopGame.
			Umeng.GA.StartLevel(mCurrentGameId.ToString());
		}

		public void FinishGame()
		{
			Umeng.GA.FinishLevel(mCurrentGameId.ToString());
		}

		public void StopGame()
		{
			Umeng.GA.FailLevel(mCurrentGameId.ToString());
		}

		public void ReadAnnounce(int id)
		{
			// Only an id that already has an entry is marked read; an unknown id is ignored. The
			// return right after the write ends the enumeration of the table just changed. Keys
			// must be boxed ints or the cast throws.
			foreach (DictionaryEntry entry in mAnnounceList)
			{
				if ((int) entry.Key == id)
				{
					mAnnounceList[id] = true;
					// The read flag is also saved per id, so it can outlast this in-memory table.
					PlayerPrefsX.SetBool("announce_readed" + id, true);
					return;
				}
			}
		}


		/// <summary>
		/// 退出当前账户, 清除除SN外的全部的配置信息 完全初始化
		/// </summary>
		public void SignOut()
		{
            // These values are read before DeleteAll, because after it they would be gone.
            bool openTopAnnounce = PlayerPrefsX.GetBool("OpenTopAnnounce", false);
            int bluetoothConnecting = PlayerPrefs.GetInt("GB3_CONNECTING", 0);
			PlayerPrefs.DeleteAll();
            // After the wipe, the PassVersion_1 flag is written back as false and OpenTopAnnounce
            // as it was before.
            PlayerPrefsX.SetBool("PassVersion_" + 1, false);
            PlayerPrefsX.SetBool("OpenTopAnnounce", openTopAnnounce);
            // The connecting flag and the LED setting survive only while the Bluetooth core still
            // reports a connection; the second setting also needs a firmware version code of 3127
            // or higher.
            if (bluetoothConnecting == 1 && GBBleCore.Me.IsConnected)
            {
                PlayerPrefs.SetInt("GB3_CONNECTING", 1);
                PrefsUtil.LEDSettingEnable = true;
                int newfvc = GBBleCore.Me.FirmwareVersionCode;
                if (newfvc >= 3127)
                {
                    PrefsUtil.MattlessSettingEnable = true;
                }
            }
			// Setting a new entity also writes its userNo to PlayerNo in the freshly wiped prefs.
			GM.DBM.UserEntity = new UserEntity();
			// The chained assignment clears both flags, and IsAutoLogin also writes IsLogin as 0,
			// so UserNo and DranetecId stop falling back to saved values.
			Logined = IsAutoLogin = false;
            GM.GJ.CleanConfigur();
                
			GBB.InitUserData();
			GM.NM.Release();
			// The login scene is loaded last, after every reset above has run.
			GM.PM.LoadScene(Conster.SceneName.Login);
		}

		private Font mLocalizeFont;

		public Font GetLocalizeFont(string name)
		{
			if (mLocalizeFont == null)
			{
				// The bundle path is the same on every platform.
				string path = Path.Combine(Application.streamingAssetsPath, "Android/fonts.gbd");
				AssetBundle fontBundle = AssetBundle.LoadFromFile(path);
				if (fontBundle == null)
				{
					Debug.Log("Failed to load font AssetBundle!");
				}
				else
				{
					mLocalizeFont = fontBundle.LoadAsset<Font>(name);
					// Unload(false) frees the bundle but keeps the loaded font alive, so the
					// cached reference stays valid and the next load can open the bundle again.
					fontBundle.Unload(false);
				}
			}

			// One font is cached at a time; asking for a different name drops the cache and
			// reloads the bundle through recursion. If the bundle fails to load, or holds no asset
			// of that name, mLocalizeFont stays null and null is returned.
			if (mLocalizeFont == null)
			{
				return null;
			}
			if (mLocalizeFont.name.Equals(name))
			{
				return mLocalizeFont;
			}
			mLocalizeFont = null;
			return GetLocalizeFont(name);
		}
            
            
		public void ReNewLanguage()
		{
			// Writing an empty string makes the next Language read pick again from the system
			// language; the setter also clears mLanTable.
			Language = string.Empty;
		}
            
		/// <summary>
		/// 当前的语言
		/// </summary>
		public string Language
		{
			get
			{
				// Only when nothing is saved is a language chosen; once a value is stored it is
				// returned as is.
				if (PlayerPrefs.GetString("Language", string.Empty).Equals(string.Empty))
				{
					string sl = Application.systemLanguage.ToString();
					// When the file's header list has at least as many entries as the built-in
					// LANGUAGE table, the system language is matched against the header names;
					// otherwise it is matched against the built-in table.
					if (mLanguageList.Count >= LocalizationClasses.LANGUAGE.Length)
					{

						foreach (var v in mLanguageList.Keys)
						{
							if (v.ToString().Equals(sl))
							{
								Language = sl;
								return PlayerPrefs.GetString("Language");
							}
						}
						// A system language such as ChineseSimplified that matches no entry
						// exactly still maps to LANGUAGE[2], because its name contains Chinese.
						if (sl.Contains("Chinese"))
						{
							Language = LocalizationClasses.LANGUAGE[2];
							return PlayerPrefs.GetString("Language");
						}
						//如果没匹配上 直接选择英文
					}
					else
					{
						for (int i = 0; i < LocalizationClasses.LANGUAGE.Length; i++)
						{
							if (LocalizationClasses.LANGUAGE[i].Equals(sl))
							{
								Language = sl;
								return PlayerPrefs.GetString("Language");
							}
						}

						if (sl.Contains("Chinese"))
						{
							Language = LocalizationClasses.LANGUAGE[2];
							return PlayerPrefs.GetString("Language");
						}

						//如果没匹配上 直接选择英文
					}
					// Reached when nothing matched; the default English is saved, so this choice
					// runs only once.
					Language = DEFAULT_LANGUAGE_NAME;
				}

				return PlayerPrefs.GetString("Language");
			}
			set
			{
				// The cache must be cleared here, or lookups would keep returning text from the
				// previous language.
				PlayerPrefs.SetString("Language", value);
				mLanTable.Clear();
			}
		}

		public int LanguageVersion
		{
			get { return PlayerPrefs.GetInt("LanguageVersion", 0); }
			set { PlayerPrefs.SetInt("LanguageVersion", value); }
		}

		private const string LANGUAGE_FILE_NAME = "Language.txt";

		private const string DEFAULT_LANGUAGE_NAME = "English";

		public string GetLanguageFilePath(bool native = false)
		{
			string path = LANGUAGE_FILE_NAME;
			if (MoMoUtils.AndroidPlatform)
			{
				if (native)
				{
					path = System.IO.Path.Combine(Application.streamingAssetsPath, path);
				}
				else
				{
					path = Application.persistentDataPath + "/" + path;
				}
			}
			else if (MoMoUtils.iOSPlatform)
			{
				if (native)
				{
					path = "file://" + System.IO.Path.Combine(Application.streamingAssetsPath, path);
				}
				else 
				{
					// The Data folder is created on demand, so the returned path can be written to
					// at once.
					if (!Directory.Exists(Application.persistentDataPath + "/Data"))
					{
						Directory.CreateDirectory(Application.persistentDataPath + "/Data");
					}
					path = Application.persistentDataPath + "/Data/" + path;
				}
			}else
				if (native)
			{
				path = System.IO.Path.Combine(Application.streamingAssetsPath, path);
			}
			else
			{
				path = System.IO.Path.Combine(Application.persistentDataPath, path);
			}
			return path;
		}

		public string CheckLanguageData(string key)
		{
			// Returns the localized text; a key with no entry still yields an entity from
			// GetLanValueByKey.
			LocalizationClasses.LanguageInfoEntity entity = GetLanValueByKey(key);
			if (entity != null)
			{
				return entity.LanguageData;
			}

			return key;
		}


		/// <summary>
		/// Static, so every DBManager instance shares the same parsed language entries.
		/// </summary>
		static List<LocalizationClasses.LanguageEntity> sLanEntities = new List<LocalizationClasses.LanguageEntity>();


		public LocalizationClasses.LanguageInfoEntity GetLanValueByKey(string key)
		{
			if (mLanTable.ContainsKey(key))
			{
				return (LocalizationClasses.LanguageInfoEntity)mLanTable[key];
			}

			// With no entries loaded, a load from streaming assets is started as a coroutine. It
			// does not finish before the search below, so this call may still end in the not-found
			// branch.
			if (sLanEntities.Count <= 1)
			{
				Log.w("sLanEntities's count <= 1");
				GM.Me.StartCoroutine(LoadLanguagesFromNative());
			}

			foreach (LocalizationClasses.LanguageEntity v in sLanEntities)
			{
				if (v == null || v.Key == null)
				{
					Log.e("bad code");
					continue;
				}

				if (v.Key.Equals(key))
				{
					foreach (LocalizationClasses.LanguageInfoEntity e in v.Languages)
					{
						// An entry in the current language wins; failing that, the English entry
						// for the same key is used and cached in its place.
						if (e.LanguageName.Equals(Language))
						{
							if (mLanTable.Contains(key))
							{
								mLanTable[key] = e;
							}
							else
							{
								mLanTable.Add(key, e);
							}
							return e;
						}
					}
					Log.i("no find the key : " + key + " in language: " + Language);
					//if not find the language equal current language, to find the default language
					foreach (LocalizationClasses.LanguageInfoEntity e in v.Languages)
					{
						if (e.LanguageName.Equals(DEFAULT_LANGUAGE_NAME))
						{
							if (mLanTable.Contains(key))
							{
								mLanTable[key] = e;
							}
							else
							{
								mLanTable.Add(key, e);
							}
							return e;
						}
					}
				}
			}
			Log.w("sLanEntities's key not found :" + key);
			// A missing key gets an entity built from the key itself and is cached, so it is not
			// searched again until the cache is cleared by a language change or a reload.
			LocalizationClasses.LanguageInfoEntity newNotInLanguage = new LocalizationClasses.LanguageInfoEntity(Language, key, "NotoSansCJKjp-Light");
			if (!mLanTable.Contains(key))
			{
				mLanTable.Add(key, newNotInLanguage);
			}
			return newNotInLanguage;
		}

		/// <summary>
		/// Reverse lookup over every language: returns the key of the first entry whose text equals
		/// v, null when at most one entry is loaded, and v itself when nothing matches.
		/// </summary>
		public string GetLanKeyByValue(string v)
		{
			if (sLanEntities.Count <= 1)
			{
				return null;
			}

			foreach (LocalizationClasses.LanguageEntity entity in sLanEntities)
			{
				foreach (LocalizationClasses.LanguageInfoEntity data in entity.Languages)
				{
					if (data.LanguageData == null)
					{
						Log.i(data.LanguageName.ToString());
					}
					if (data.LanguageData != null && data.LanguageData.Equals(v))
					{
						return entity.Key;
					}
				}
			}

			return v;
		}

		/// <summary>
		/// Set while LoadLanguagesFromNative runs, so a second call during a load only logs a
		/// warning.
		/// </summary>
		private bool mIsLoaddingLanuguagesFile = false;

		private void LoadLanguagesFile(string info)
		{
			var raw_txt = info;
			// The expected format is a header of name:value lines, a '|', then the JSON body; text
			// without '|' is ignored and leaves the loaded data as it was.
			if (raw_txt.Contains("|"))
			{
				string[] tmpArry = raw_txt.Split('|');
				string languageList = tmpArry[0];
				string[] lListTmp = languageList.Split('\n');
				mLanguageList.Clear();
				foreach (string v in lListTmp)
				{
					if (v.Equals(string.Empty) || !v.Contains(":"))
					{
						continue;
					}
					// Only the first two colon-separated parts are used, so "English:en" stores
					// English with en. A name that repeats makes Hashtable.Add throw.
					mLanguageList.Add(v.Split(':')[0], v.Split(':')[1]);
				}
				// Only the text between the first and the second '|' is passed on as JSON.
				mLanguageTxt = raw_txt.Split('|')[1];
				LoadLanguageFromText(mLanguageTxt);
			}
		}

		public void DownloadLanguageFile(int version)
		{
			string localPath = GM.DBM.GetLanguageFilePath();
			// The file is saved to the writable path; the version is recorded only in the success
			// callback, just before the new file is parsed.
			GM.NM.CallNetByStream("/assets/lg/language" + version + ".txt", localPath,
							(JsonData data) =>
							{
								LanguageVersion = version;
								LoadLanguagesFromDownload();
							}
			, null, 2, 2);
		}


		public void LoadLanguagesFromDownload()
		{
			Log.i("load language from download");
			string path = GetLanguageFilePath();
			// Prefers a downloaded file; without one it falls back to the file shipped with the
			// app.
			if (File.Exists(path))
			{
				LoadLanguagesFile(File.ReadAllText(path));
				Log.i("load language from download finished");
			}
			else
			{
				GM.Me.StartCoroutine(LoadLanguagesFromNative());
			}
		}

		private const string LANGUAGE_DOWNLOAD = "/assets/lg/language2.txt";

		public IEnumerator LoadLanguagesFromNative()
		{
			if (!mIsLoaddingLanuguagesFile)
			{
				Log.i("load language from native");
				mIsLoaddingLanuguagesFile = true;
				var tPath = GetLanguageFilePath(true);
				// Paths containing :// are read through WWW and need a yield; plain paths are read
				// at once.
				if (tPath.Contains("://"))
				{
					WWW www = new WWW(tPath);
					yield return www;
					LoadLanguagesFile(www.text);
				}
				else
				{
					LoadLanguagesFile(File.ReadAllText(tPath));
				}
				Log.i("load language from native finished");
				mIsLoaddingLanuguagesFile = false;
			}
			else
			{
				Log.w("lanugae file loadding!");
			}
		}

		private void LoadLanguageFromText(string txt)
		{
			try
			{
				JsonData jd = JsonMapper.ToObject(txt);
				if (jd != null)
				{
					// Both the entries and the cache are emptied before parsing, so text from an
					// earlier file cannot mix with the new one.
					sLanEntities.Clear();
					mLanTable.Clear();
					// A JSON array gives one entry per element; a single object gives exactly one
					// entry.
					if (jd.IsArray)
					{
						for (int i = 0; i < jd.Count; i++)
						{
							LocalizationClasses.LanguageEntity entity =
								JsonMapper.ToObject<LocalizationClasses.LanguageEntity>(jd[i].ToJson());
							sLanEntities.Add(entity);
						}
					}
					else
					{
						LocalizationClasses.LanguageEntity entity = JsonMapper.ToObject<LocalizationClasses.LanguageEntity>(jd.ToJson());
						sLanEntities.Add(entity);
					}
				}
				else
				{
					Log.e("language json is null");
				}
			}
			catch (Exception e)
			{
				Log.e(e.ToString());
			}
			// The broadcast runs even after a parse error, so UI texts refresh against whatever
			// was loaded.
			UIRoot.Broadcast("OnLocalize");
		}


		//=======================
		//内购相关
		//=======================
		private bool mIsPurchaseInitialized = false;
		/// <summary>
		/// The position in this array, in Android_Products and in ProductPrice is the item id minus
		/// one used by Buy.
		/// </summary>
		public string[] iOS_Products = new string[] { "10C", "30C", "50C", "100C", "200C", "300C" };
		enum PaymentType
		{
			iOS,
			Google,
			Wechat,
			None
		}
		PaymentType mCurrentPaymentType = PaymentType.None;
		/// <summary>
		/// Set by a store init callback when setup fails, so PurchaseById stops waiting.
		/// </summary>
		private bool mStoreLoadFailed = false;
		/// <summary>
		/// Filled by position with localized price strings from the store or from the server's
		/// payItems; "0" stays until then.
		/// </summary>
		public string[] ProductPrice = new string[] { "0", "0", "0", "0", "0", "0" };

		public string[] Android_Products = new string[]
	{
		"jaldanix.item.coin1",
		"jaldanix.item.coin2",
		"jaldanix.item.coin3",
		"jaldanix.item.coin4",
		"jaldanix.item.coin5",
		"jaldanix.item.coin6"
	};


		public delegate void Del_PurchaseCompleted(bool success, JsonData data);
		public delegate void Del_PurchaseInitCompleted(bool success);
		public Del_PurchaseCompleted OnPurchaseCompleted;
		public Del_PurchaseInitCompleted OnPurchaseInitCompleted;

		string mOrderNo;

		/// <summary>
		/// 初始化内购系统
		/// </summary>
		public void InitPurchase()
		{
			// With no network, or once a store is ready, the call does nothing; a failed init
			// clears the flag, so it can be tried again.
			if (!GM.NM.IsNetReachable())
			{
				return;
			}

			if (mIsPurchaseInitialized)
			{
				return;
			}
			mStoreLoadFailed = mIsPurchaseInitialized = false;
			if (MoMoUtils.iOSPlatform)
			{
				mCurrentPaymentType = PaymentType.iOS;
				foreach (string s in iOS_Products)
				{
					PaymentManager.Instance.AddProductId(s);
				}

				// Results come back through the StoreKit init callback; the handlers are removed
				// again there when setup fails.
				PaymentManager.OnStoreKitInitComplete += OnIosStoreKitInitCompleted;
				PaymentManager.OnTransactionComplete += OnTransactionComplete;
				PaymentManager.Instance.LoadStore();
			}
			else if (MoMoUtils.AndroidPlatform)
			{
				// Google billing is used only when Play services report SUCCESS; otherwise Wechat
				// is tried, and without it the payment type stays None and Buy does nothing.
				if (GooglePlayManager.Instance.GetPlayServicesStatus() == GP_PlayServicesStatus.SUCCESS)
				{
					mCurrentPaymentType = PaymentType.Google;

					AndroidNativeSettings.Instance.base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_BASE64_PUBLIC_KEY";
					foreach (string sku in Android_Products)
					{
						AndroidInAppPurchaseManager.Client.AddProduct(sku);
					}

					AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
					AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
					AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnGooglePlayInitCompleted;
					AndroidInAppPurchaseManager.Client.Connect();
				}
				else
				{
					if (MonoSingleton<WechatPayCore>.instance.CheckWechatPay())
					{
						mCurrentPaymentType = PaymentType.Wechat;
						// With Wechat the store counts as ready once the server product list
						// arrives, and prices are taken from payItems by position.
						GM.NM.ShopNet.GetWechatProducts((data) =>
						{
							mIsPurchaseInitialized = true;
							mStoreLoadFailed = false;
							if (OnPurchaseInitCompleted != null)
							{
								OnPurchaseInitCompleted(mIsPurchaseInitialized);
							}
							int count = data["payItems"].Count;
							for (int i = 0; i < count; i++)
							{
								ProductPrice[i] = data["payItems"][i]["wxprice"].ToString();
							}
						});
					}
					else
					{
						mCurrentPaymentType = PaymentType.None;
					}
				}
			}
		}


		/// <summary>
		/// 执行一次购买流程
		/// </summary>
		/// <param name="id">Item</param>
		public void Buy(int id, int cost)
		{
			// The id is 1-based: id 3 selects iOS_Products[2] or Android_Products[2]. The
			// PaymentType.None case returns without calling OnPurchaseCompleted.
			switch (mCurrentPaymentType)
			{
				case PaymentType.Wechat:
					// Wechat skips the server order step, and its payment result goes straight
					// into the same verify handler.
					MonoSingleton<WechatPayCore>.instance.OnWePayCallback = delegate(bool result, JsonData data)
					{
						OnPurchaseVerify_CallBack(data);
					};
					MonoSingleton<WechatPayCore>.instance.PayByWechat(id);
					break;
				case PaymentType.iOS:
				case PaymentType.Google:
					// The prepare callback is registered before the request is sent, so the reply
					// cannot be missed. The callback unregisters itself, keeps the server order
					// number for the later verify calls and only then starts the store purchase.
					GM.NM.ShopNet.Reg_PurchasePrepare((data) =>
					{
						GM.NM.ShopNet.UnReg_PurchasePrepare();
						mOrderNo = data["orderNo"].ToString();
						if (MoMoUtils.iOSPlatform)
						{
							GM.Me.StartCoroutine(PurchaseById(iOS_Products[id - 1]));
						}
						else if (MoMoUtils.AndroidPlatform)
						{
							// On Android the order number also goes to Purchase as its second
							// argument.
							GM.Me.StartCoroutine(PurchaseById(Android_Products[id - 1], mOrderNo));
						}

					}, false);
					GM.NM.ShopNet.PurchasePrepare(id, cost.ToString());
					break;
				default:
					return;
			}
		}

		private IEnumerator PurchaseById(string productId, string playerLoad = "")
		{
			// The loading indicator shown here is hidden by the store callbacks, or below when
			// setup failed.
			GM.PM.Loading(true);
			if (!mIsPurchaseInitialized)
			{
				InitPurchase();
			}

			if (MoMoUtils.iOSPlatform)
			{
				// Polls every 0.2 seconds until the store is ready or an init callback has set
				// mStoreLoadFailed.
				while (!PaymentManager.Instance.IsStoreLoaded && !mStoreLoadFailed)
				{
					yield return new WaitForSeconds(0.2f);
				}
				if (mStoreLoadFailed)
				{
					GM.PM.Loading(false);
					if (OnPurchaseCompleted != null)
					{
						// A failed setup is reported as a failed purchase with null data.
						OnPurchaseCompleted(false, null);
					}
					yield break;
				}

				PaymentManager.Instance.BuyProduct(productId);
			}
			else if (MoMoUtils.AndroidPlatform)
			{
				while (!AndroidInAppPurchaseManager.Client.IsConnected && !mStoreLoadFailed)
				{
					yield return new WaitForSeconds(0.2f);
				}
				if (mStoreLoadFailed)
				{
					GM.PM.Loading(false);
					if (OnPurchaseCompleted != null)
					{
						OnPurchaseCompleted(false, null);
					}
					yield break;
				}

				AndroidInAppPurchaseManager.Client.Purchase(productId, playerLoad);
			}
		}

		private void OnIosStoreKitInitCompleted(SA.Common.Models.Result result)
		{
			// Prices are copied by position whether init succeeded or not, after
			// OnPurchaseInitCompleted has run.
			GM.PM.Loading(false);
			if (result.IsSucceeded)
			{
				mIsPurchaseInitialized = true;
				mStoreLoadFailed = false;
			}
			else
			{
				mIsPurchaseInitialized = false;
				mStoreLoadFailed = true;
				// On failure both handlers are removed, so a later InitPurchase can subscribe them
				// again without doubling them.
				PaymentManager.OnStoreKitInitComplete -= OnIosStoreKitInitCompleted;
				PaymentManager.OnTransactionComplete -= OnTransactionComplete;
			}
			if (OnPurchaseInitCompleted != null)
			{
				OnPurchaseInitCompleted(mIsPurchaseInitialized);
			}
			for (int i = 0; i < PaymentManager.Instance.Products.Count; i++)
			{
				ProductPrice[i] = PaymentManager.Instance.Products[i].LocalizedPrice;
			}
		}

		private void OnTransactionComplete(PurchaseResult result)
		{
			GM.PM.Loading(false);
			switch (result.State)
			{
				case PurchaseState.Purchased:
				case PurchaseState.Restored:
					GM.NM.ShopNet.Reg_PurchaseVerify(OnPurchaseVerify_CallBack, false);
					// Purchased and Restored are verified with result code 1, Failed with 2, both
					// with the order number from the last Buy. Deferred sends nothing to the
					// server and only hides the loading indicator.
					GM.NM.ShopNet.PurchaseVerify(1, mOrderNo, result.Receipt, ((SA.IOSNative.StoreKit.PurchaseResult)result).TransactionIdentifier);
					break;
				case PurchaseState.Deferred:
					break;
				case PurchaseState.Failed:
					GM.NM.ShopNet.Reg_PurchaseVerify(OnPurchaseVerify_CallBack, false);
					GM.NM.ShopNet.PurchaseVerify(2, mOrderNo, result.Receipt, ((SA.IOSNative.StoreKit.PurchaseResult)result).TransactionIdentifier);
					break;
			}
		}

		private void OnGooglePlayInitCompleted(BillingResult result)
		{
			GM.PM.Loading(false);
			if (result.IsSuccess)
			{
				mIsPurchaseInitialized = true;
				mStoreLoadFailed = false;
				// The handler is subscribed before details are requested, so the reply is caught;
				// it removes itself when the reply arrives.
				AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += this.OnRetrieveProductsFinised;
				AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
			}
			else
			{
				mIsPurchaseInitialized = false;
				mStoreLoadFailed = true;
				// On failure the three handlers are removed, so a later InitPurchase can subscribe
				// them again without doubling them.
				AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
				AndroidInAppPurchaseManager.ActionProductConsumed -= OnProductConsumed;
				AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnGooglePlayInitCompleted;
			}
			if (OnPurchaseInitCompleted != null)
			{
				OnPurchaseInitCompleted(mIsPurchaseInitialized);
			}
		}

		private void OnRetrieveProductsFinised(BillingResult result)
		{
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;

			if (result.IsSuccess)
			{
				for (int i = 0; i < AndroidInAppPurchaseManager.Client.Inventory.Products.Count; i++)
				{
					ProductPrice[i] = AndroidInAppPurchaseManager.Client.Inventory.Products[i].LocalizedPrice;
				}
			}
		}

		private void OnProductPurchased(BillingResult result)
		{
			if (result.IsSuccess)
			{
				// A successful purchase is first consumed; the server is told only in
				// OnProductConsumed. A failed purchase is reported at once and never verified.
				AndroidInAppPurchaseManager.Client.Consume(result.Purchase.SKU);
			}
			else if (OnPurchaseCompleted != null)
			{
				OnPurchaseCompleted(false, null);
			}
		}

		private void OnProductConsumed(BillingResult result)
		{
			if (result.IsSuccess)
			{
				// The purchase fields are packed into JSON and sent as the receipt, with the store
				// order id as the transaction id.
				JsonData jd = new JsonData();
				jd["sku"] = result.Purchase.SKU;
				jd["orderId"] = result.Purchase.OrderId;
				jd["signature"] = result.Purchase.Signature;
				jd["token"] = result.Purchase.Token;
				jd["json"] = result.Purchase.OriginalJson;
				Log.i("product consumed: " + result.Purchase.SKU + " order: " + result.Purchase.OrderId);
				GM.NM.ShopNet.Reg_PurchaseVerify(OnPurchaseVerify_CallBack, false);
				GM.NM.ShopNet.PurchaseVerify(1, mOrderNo, jd.ToJson(), result.Purchase.OrderId);
			}
			else
			{
				GM.NM.ShopNet.Reg_PurchaseVerify(OnPurchaseVerify_CallBack, false);
				// A failed consume is still sent to the server with result code 2 and empty
				// receipt fields.
				GM.NM.ShopNet.PurchaseVerify(2, mOrderNo, string.Empty, string.Empty);
			}
		}

		private void OnPurchaseVerify_CallBack(JsonData data)
		{
			// Unregistered first, so each verify reply is handled once.
			GM.NM.ShopNet.UnReg_PurchaseVerify();
			switch ((int)data["status"])
			{
				///复值成功
				case 0:
					// Only status 0 counts as success and passes the server data; every other
					// status reports false with null.
					if (OnPurchaseCompleted != null)
						OnPurchaseCompleted(true, data);
					break;
				case 1:
					if (OnPurchaseCompleted != null)
						OnPurchaseCompleted(false, null);
					break;
				case 2:
					if (OnPurchaseCompleted != null)
						OnPurchaseCompleted(false, null);
					break;
				case 3:
					if (OnPurchaseCompleted != null)
						OnPurchaseCompleted(false, null);
					break;
				case 4:
					if (OnPurchaseCompleted != null)
						OnPurchaseCompleted(false, null);
					break;
				default:
					if (OnPurchaseCompleted != null)
						OnPurchaseCompleted(false, null);
					break;
			}
		}

        
		AssetBundle mThemeAseetBundle;

		AssetBundle mGameAseetBundle;

		/// <summary>
		/// One entry of the Effect array in the theme's ThemeConfigur; the empty constructor lets
		/// JsonMapper create instances from JSON.
		/// </summary>
		public class EffectEntity
		{
			public EffectEntity()
			{
				
			}
			public String name;
			public int position;
			
		}
		/// <summary>
		/// Maps an effect asset name to its position; rebuilt on each LoadTheme.
		/// </summary>
		Hashtable mEffectDatas = new Hashtable();
		
    public void LoadTheme()
    {

	    int id = GetNativeThemeId();
		// Id 0 means no theme is chosen. An already loaded bundle is reused, so a theme change
		// needs UnloadTheme first.
		if (id !=0)
		{
			if (CheckFileExist(id))
			{
				if (mThemeAseetBundle == null)
				{
					mThemeAseetBundle = AssetBundle.LoadFromFile(GM.DBM.FormerPath(id + ".assetBundle"));
				}
			}
		}
			
		
        if (mThemeAseetBundle == null)
        {
                return;
        }
        // Line breaks and every space are stripped before parsing, including spaces inside JSON
        // string values.
        string data = mThemeAseetBundle.LoadAsset<TextAsset>("ThemeConfigur").text.Replace("\r\n", string.Empty).Replace(" ", string.Empty);
        JsonData jd = JsonMapper.ToObject(data);
		
		
		EffectEntity[] entitys = JsonMapper.ToObject<EffectEntity[]>(jd["Effect"].ToJson());
		mEffectDatas = new Hashtable();
		foreach (EffectEntity v in entitys)
		{
			// An effect name that repeats makes Hashtable.Add throw.
			mEffectDatas.Add(v.name, v.position);
		}
    }

    public void UnloadTheme()
    {
        if (mThemeAseetBundle != null)
        {
            // Unload(true) also destroys assets already loaded from the bundle, such as effects
            // and audio clips. Clearing the field lets LoadTheme load a bundle again.
            mThemeAseetBundle.Unload(true);
            mThemeAseetBundle = null;
        }
    }

    public void LoadGame(int id)
    {
        if (id != 0)
        {
            if (CheckFileExist(id))
            {
                // Id 0 or a missing file leaves mGameAseetBundle as it was.
                mGameAseetBundle = AssetBundle.LoadFromFile(GM.DBM.FormerPath(id + ".assetBundle"));
            }
        }
        if (mGameAseetBundle == null)
        {
            return;
        }
    }

    public void UnloadGame()
    {
        if (mGameAseetBundle != null)
        {
            mGameAseetBundle.Unload(true);
        }
    }




    /// <summary>
    /// 设置Good内容Id
    /// </summary>
    /// <param name="type"></param>
    /// <param name="id"></param>
	public void SetNativeGoodId(int type, int order, int id, int itemType = 0, string preview = "")
	{
		// The preview URL is stored under the plain id, before any offset is added for item types.
		if (!preview.Equals(string.Empty))
		{
			SetNativeGoodPreview(id, preview);
		}
		Log.i("set good id with : type: " + type + " order: " + order + " id: " + id +" category: " + itemType);
		// Only types 1, 2 and 5 store anything; 3, 4 and other types only log.
		switch (type)
		{
			case 1:
				SetNativeBackGroundId(order, id, itemType);
				break;
		    case 2:
				SetNativeMovieId(order,id, itemType);
		        break;
		    case 3:
		        break;
		    case 4:
		        break;
		    case 5:
               SetNativeThemeId(order,id);
		        break;
		    default:
		        break;
		}
	}

    /// <summary>
    /// 获取Good的ID
    /// </summary>
    /// <param name="type"></param>
    /// <param name="order">这里是顺序, 因为每个主题包有3种顺序的背景视频</param>
    /// <returns></returns>
	public int GetNativeGoodId(int type, int order)
	{
		// Unknown types and slots never set both give 0.
		int value = 0;
		switch (type)
		{
			case 1:
				value = GM.DBM.GetNativeBackGroundId(order);
				break;
			case 2:
				value = GM.DBM.GetNativeMovieId(order);
				break;
			case 5:
				value = GM.DBM.GetNativeThemeId(order);
				break;
			default:
				return 0;
		}

		return value;
	}

    /// <summary>
    /// 获取预览视频或者图片的网址:默认情况下  ID +1000000 是图片 否则就是视频 商城那一套
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetNativeGoodPreview(int id)
	{
		// Ids above 1000000 lose the offset, so 1000015 reads NativeGoodPreview_15; exactly
		// 1000000 is not changed.
		if (id > 1000000)
		{
			return PlayerPrefs.GetString("NativeGoodPreview_" + (id-1000000), string.Empty);
		}
		return PlayerPrefs.GetString("NativeGoodPreview_" + id, string.Empty);
	}

    /// <summary>
    /// 设置预览视频或者图片的网址: 默认情况下 id + 1000000 是图片 否则 就是视频 商城那一套
    /// </summary>
    /// <param name="id"></param>
    /// <param name="url"></param>
    public void SetNativeGoodPreview(int id, string url)
    {
        PlayerPrefs.SetString("NativeGoodPreview_" + id, url);
    }


	
	public void SetNativeBackGroundId(int order, int id, int itemType = 0)
	{
		// A nonzero itemType adds 1000000: order 2, id 15, itemType 1 stores 1000015 under
		// Game_Background_<UserNo>_2. Because UserNo is in the key, each user has separate
		// choices.
		PlayerPrefs.SetInt("Game_Background_" + GM.DBM.UserNo + "_" + order, itemType==0?id:id + 1000000);
	}
	public int GetNativeBackGroundId(int order)
	{
		return PlayerPrefs.GetInt("Game_Background_" + GM.DBM.UserNo + "_" + order, 0);
	}

	public void SetNativeMovieId(int order, int id, int itemType = 0)
	{
        PlayerPrefs.SetInt("Game_Movie_" + GM.DBM.UserNo + "_" + order, itemType == 0 ? id : id + 1000000);
	}
	public int GetNativeMovieId(int order)
	{
		return PlayerPrefs.GetInt("Game_Movie_" + GM.DBM.UserNo + "_" + order, 0);
	}

	public void SetNativeThemeId(int order, int id, int itemType = 0)
	{
        // Both theme accessors use slot 1, whatever order is passed.
        PlayerPrefs.SetInt("Game_Theme_" + GM.DBM.UserNo + "_" + 1, itemType == 0 ? id : id + 1000000);
	}
	public int GetNativeThemeId(int order = 1)
	{
		return PlayerPrefs.GetInt("Game_Theme_" + GM.DBM.UserNo + "_" + 1, 0);
	}

	public GameObject GetNativeEffectFromTheme(string name, ref int position)
	{
		if (mThemeAseetBundle != null)
		{
			// Effect assets are named with an e prefix before the theme name, and the same
			// prefixed name is looked up in mEffectDatas.
			string temp = "e" + name;
			if (mEffectDatas.ContainsKey(temp))
			{
				// position is changed only when the config has an entry; otherwise the caller's
				// value stays. The asset is loaded either way and may be null.
				position = (int)mEffectDatas[temp];
			}
			return mThemeAseetBundle.LoadAsset<GameObject>(temp);
		}
		Log.w("theme bundle is null");
		return null;
	}

	public AudioClip GetNativeAudioFromTheme(string name)
	{
		if (mThemeAseetBundle != null)
		{
			return mThemeAseetBundle.LoadAsset<AudioClip>(name);
		}
		Log.w("theme bundle is null");
		return null;
	}

	public string FormerPath(string name)
	{
		string path = string.Empty;
		if (MoMoUtils.AndroidPlatform)
		{
			// Android and other platforms join with "//", giving a path that ends in a doubled
			// slash before name; iOS puts files in a Data subfolder, created on demand.
			path = Application.persistentDataPath + "//" + name;
		}
		else if (MoMoUtils.iOSPlatform)
		{
			if (!Directory.Exists(Application.persistentDataPath + "/Data"))
			{
				Directory.CreateDirectory(Application.persistentDataPath + "/Data");
			}
			path = Application.persistentDataPath + "/Data/" + name;
		}
		else
		{
			path = Application.persistentDataPath + "//" + name;
		}
		return path;
	}

	public string GetAndMakeGoodFile(int type, int itemType, int id)
	{
		string name = id.ToString();
		// A nonzero itemType always gives .assetBundle. Otherwise the type decides: type 2 with id
		// 42 gives 42.mp4, and types outside 1 to 4 get no extension. The directory part follows
		// the same rules as FormerPath.
		if (itemType!=0)
		{
			name += ".assetBundle";
		}
		else
		{
			switch (type)
			{
				case 1:
					name += ".jpg";
					break;
				case 2:
					name += ".mp4";
					break;
				case 3:
					name += ".assetBundle";
					break;
                case 4:
                    name += ".wav";
                    break;
			}

		}
	   
		string path = string.Empty;
		if (MoMoUtils.AndroidPlatform)
		{
			path = Application.persistentDataPath + "//" + name;
		}
		else if (MoMoUtils.iOSPlatform)
		{
			if (!Directory.Exists(Application.persistentDataPath + "/Data"))
			{
				Directory.CreateDirectory(Application.persistentDataPath + "/Data");
			}
			path = Application.persistentDataPath + "/Data/" + name;
		}
		else
		{
			path = Application.persistentDataPath + "//" + name;
		}
		return path;
	}

	public bool CheckFileExist(int id, string suffix = "")
	{
		string path = FormerPath(id.ToString());
        Log.i("check file path" +path);
		// With no suffix, any of the four known extensions counts; a suffix must include its dot.
		if (suffix == string.Empty)
		{
			return File.Exists(path + ".jpg") || File.Exists(path + ".mp4") || File.Exists(path + ".assetBundle") || File.Exists(path + ".wav");
		}
		return File.Exists(path + suffix);
	}
    public bool CheckFileExist(string name, string suffix = "")
    {
        string path = FormerPath(name);
        if (suffix == string.Empty)
        {
            return File.Exists(path + ".jpg") || File.Exists(path + ".mp4") || File.Exists(path + ".assetBundle") || File.Exists(path + ".wav");
        }
        return File.Exists(path + suffix);
    }
	public void SaveSelfBackground(int order, byte[] data)
	{
		// The file name does not include UserNo, so the same file for an order is shared by every
		// user on the device.
		string name = "-100_" + order + ".jpg";
		var filePath = FormerPath(name);
		if (File.Exists(filePath))
		{
			File.WriteAllBytes(filePath, data);
		}
		else
		{
			var fileStream = File.Create(filePath);
			fileStream.Write(data, 0, data.Length);
			fileStream.Close();
			fileStream.Dispose();
		}
	}


	public bool CheckMySNSMessage()
	{
		for (int i = 1; i <= SNS_COUNT; i++)
		{
			// True when any SNS type from 1 to SNS_COUNT has a saved id.
			if (!GetMySNSMessage(i).Equals(string.Empty))
			{
				return true;
			}
		}

		return false;
	}

	public bool CheckMySNSMessageShowIcon(int index)
	{
		if (!GetMySNSMessage(index).Equals(string.Empty))
		{
			return true;
		}
		return false;
	}


	#region  共通接口


    /// <summary>
    /// 当你想获取当前SNSid时 请使用此函数
    /// </summary>
    /// <param name="snsType"></param>
    /// <returns></returns>
	public string GetMySNSMessage(int snsType)
	{
		// An unset type reads as the empty string, which the check methods treat as having no id.
		return PlayerPrefs.GetString("SNSMessageId" + snsType, string.Empty);
	}

    /// <summary>
    /// 保存SNSID
    /// </summary>
    /// <param name="snsType"></param>
    /// <param name="id"></param>
	public void SaveMySNSMessage(int snsType, string id)
	{
		// An empty id is refused with a warning and leaves any saved id in place.
		if (id.Equals(string.Empty))
		{
			Log.w("you just can not enter a empty sns id for save");
			return;
		}
		PlayerPrefs.SetString("SNSMessageId" + snsType, id);
	}


    public void SendMySNSMessageToRival(int snsType)
    {
        string id = GetMySNSMessage(snsType);
    }

	#endregion

	#region  某个平台的接口 (为了视觉上的整齐)
	public void SendMyFacebookMessageToRival(){
		SendMySNSMessageToRival(1);
	}
	public void SendMyMessageTwitterToRival(){
		SendMySNSMessageToRival(2);
	}
	public void SendMyInstagramMessageToRival(){
		SendMySNSMessageToRival(3);
	}
	public void SendMyWechatMessageToRival(){
		SendMySNSMessageToRival(4);
	}
	public void SendMyLineMessageToRival(){
		SendMySNSMessageToRival(5);
	}
	public void SendMyWhatsAppMessageToRival(){
		SendMySNSMessageToRival(6);
	}


    /// <summary>
    /// 获取FBId
    /// </summary>
    /// <returns></returns>
	public void GetMyFacebookMessage(){
		GetMySNSMessage(1);
	}
	public void GetMyMessageTwitter(){
		GetMySNSMessage(2);
	}
	public void GetMyInstagramMessage(){
		GetMySNSMessage(3);
	}
	public void GetMyWechatMessage(){
		GetMySNSMessage(4);
	}
	public void GetMyLineMessage(){
		GetMySNSMessage(5);
	}
	public void GetMyWhatsAppMessage(){
		GetMySNSMessage(6);
	}

    /// <summary>
    /// 保存FBId---目前不需要此功能 留作备用
    /// </summary>
    /// <param name="id"></param>
	public void SaveMyFacebookMessage(string id){
		SaveMySNSMessage(1, id);
	}
	public void SaveMyMessageTwitter(string id){
		SaveMySNSMessage(2, id);
	}
	public void SaveMyInstagramMessage(string id){
		SaveMySNSMessage(3, id);
	}
	public void SaveMyWechatMessage(string id){
		SaveMySNSMessage(4, id);
	}
	public void SaveMyLineMessage(string id){
		SaveMySNSMessage(5, id);
	}
	public void SaveMyWhatsAppMessage(string id){
		SaveMySNSMessage(6, id);
	}
	#endregion


	#region SDK
	public void FacebookShare(string message, Texture2D pic)
	{
		if (MoMoUtils.AndroidPlatform)
		{
			string path = Application.persistentDataPath + "//share";
			// On Android the picture is saved as JPG, read back and decoded into a new texture;
			// LoadImage resizes that texture to the image, so the screen size passed first does
			// not stay. The share callback removes itself after its first call.
			var data = pic.EncodeToJPG();
			if (File.Exists(path))
			{
				File.WriteAllBytes(path, data);
			}
			else
			{
				var fileStream = File.Create(path);
				fileStream.Write(data, 0, data.Length);
				fileStream.Close();
				fileStream.Dispose();
			}
			data = File.ReadAllBytes(path);
			var someTexture = new Texture2D(Screen.width, Screen.height);
			someTexture.LoadImage(data);
			AndroidSocialGate.OnShareIntentCallback += AndroidSocialGate_OnShareIntentCallback;
			AndroidSocialGate.StartShareIntent("Jaldanix is great!", message, someTexture, "facebook.katana");
		}
		else if(MoMoUtils.iOSPlatform)
		{
			IOSSocialManager.Instance.ShareMedia(message, pic);
		}
	}

	void AndroidSocialGate_OnShareIntentCallback(bool arg1, string arg2)
	{
		AndroidSocialGate.OnShareIntentCallback -= AndroidSocialGate_OnShareIntentCallback;
	}

	void IOSSocialManager_OnFacebookPostResult(SA.Common.Models.Result obj)
	{
		IOSSocialManager.OnFacebookPostResult -= IOSSocialManager_OnFacebookPostResult;
	}

	public void TwitterShare(string message, Texture2D pic)
	{
		if (MoMoUtils.AndroidPlatform)
		{
			// Same flow as FacebookShare, with a different file name and target filter.
			string path = Application.persistentDataPath + "//share.png";
			var data = pic.EncodeToJPG();
			if (File.Exists(path))
			{
				File.WriteAllBytes(path, data);
			}
			else
			{
				var fileStream = File.Create(path);
				fileStream.Write(data, 0, data.Length);
				fileStream.Close();
				fileStream.Dispose();
			}
			data = File.ReadAllBytes(path);
			var someTexture = new Texture2D(Screen.width, Screen.height);
			someTexture.LoadImage(data);
			AndroidSocialGate.OnShareIntentCallback += AndroidSocialGate_OnShareIntentCallback;
			AndroidSocialGate.StartShareIntent(message, message, someTexture, "twi");
		}
		else if (MoMoUtils.iOSPlatform)
		{
			IOSSocialManager.Instance.ShareMedia(message, pic);
		}
	}

	void IOSSocialManager_OnTwitterPostResult(SA.Common.Models.Result obj)
	{
		IOSSocialManager.OnTwitterPostResult -= IOSSocialManager_OnTwitterPostResult;
	}

	public void InstagramShare(string message, Texture2D pic, Texture2D pic2)
	{
		// Android shares pic as is; iOS shares pic2.
		if (MoMoUtils.AndroidPlatform)
		{
			AndroidSocialGate.OnShareIntentCallback += AndroidSocialGate_OnShareIntentCallback;
			AndroidSocialGate.StartShareIntent(message, message, pic, "insta");
		}
		else if (MoMoUtils.iOSPlatform)
		{
			IOSSocialManager.Instance.ShareMedia(message, pic2);
		}
	}

	void IOSSocialManager_OnInstagramPostResult(SA.Common.Models.Result obj)
	{
		IOSSocialManager.OnInstagramPostResult -= IOSSocialManager_OnInstagramPostResult;
	}

	#endregion
    }
}
