/*
 * Loads the soft and hard finish tables from JSON text into two lists and looks entries up by
 * score. It also maps dart area keys to fixed integer indexes and forwards sound calls to a
 * CoinGameSoundManager. Start runs in this order: it sets the static instance, creates the lists,
 * loads both files and builds the index table. Each file is read from the persistent data path
 * when it is there, otherwise from streaming assets, which may finish in a later frame through a
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using TeldaDor;
using System.Collections.Generic;
using System;
using System.IO;
using LitJson;


public class ArrangePracticeDataManager : MonoBehaviour
{
	private const string FILE_NAME = "ArrangePracticeData.txt";
	private const string ARRANGE_FILE_NAME = "TotalCalculationArrange_SoftMode.txt";
	private const string ARRANGE_HARD_FILE_NAME = "TotalCalculationArrange_HardMode.txt";
	/// <summary>
	/// Set in Start, not Awake, so a script that reads it in its own Awake, or before this Start
	/// has run, gets null.
	/// </summary>
	public static ArrangePracticeDataManager instance;
	
	private List<ArrangePracticeEntity> mEntityList;
	
	private List<TotalArrangeEntity> mArrangeList;
	
	private List<TotalArrangeEntity> mArrangeHardList;
	
	public CoinGameSoundManager _SoundManager;
	
	private Hashtable mTargetIndexDic = new Hashtable();
	
	void Start ()
	{
		instance = this;
		mEntityList = new List<ArrangePracticeEntity> ();
		mArrangeList = new List<TotalArrangeEntity> ();
		mArrangeHardList = new List<TotalArrangeEntity> ();
		// Both loads go through the same code; the list each one fills is chosen by comparing the
		// file name with ARRANGE_HARD_FILE_NAME.
		LoadData (ARRANGE_FILE_NAME);
		LoadData (ARRANGE_HARD_FILE_NAME);
		
		CreateTargetIndex ();
	}
	
	/// <summary>
	/// The six sound methods pass straight to _SoundManager with no check of their own.
	/// </summary>
	public void PlaySE(SE.CoinGameChannel channel)
	{
		_SoundManager.PlaySE(channel);
	}
	
	public void PlayBGM(BGM.CoinGameChannel channel)
	{
		_SoundManager.PlayBGM(channel);
	}
	
	public void StopSE()
	{
		_SoundManager.StopSE();
	}
	
	public void StopBGM()
	{
		_SoundManager.StopBGM();
	}
	
	public void PauseBGM()
	{
		_SoundManager.PauseBGM();
	}
	
	public void UnPauseBGM()
	{
		_SoundManager.UnPauseBGM();
	}
	
	/// <summary>
	/// Each number n from 1 to 20 takes four consecutive values: n_out gets 4n-3, Sn gets 4n-2, Dn
	/// gets 4n-1 and Tn gets 4n, so for n = 3 they are 9, 10, 11 and 12. The remaining five keys
	/// take 81 to 85. Hashtable.Add throws on a key that is already present, so this may run only
	/// once per instance, as Start does.
	/// </summary>
	public void CreateTargetIndex ()
	{
		mTargetIndexDic.Add ("S1", 2);
		mTargetIndexDic.Add ("S1_out", 1);
		mTargetIndexDic.Add ("D1", 3);
		mTargetIndexDic.Add ("T1", 4);
		
		mTargetIndexDic.Add ("S2", 6);
		mTargetIndexDic.Add ("S2_out", 5);
		mTargetIndexDic.Add ("D2", 7);
		mTargetIndexDic.Add ("T2", 8);
		
		mTargetIndexDic.Add ("S3", 10);
		mTargetIndexDic.Add ("S3_out", 9);
		mTargetIndexDic.Add ("D3", 11);
		mTargetIndexDic.Add ("T3", 12);
		
		mTargetIndexDic.Add ("S4", 14);
		mTargetIndexDic.Add ("S4_out", 13);
		mTargetIndexDic.Add ("D4", 15);
		mTargetIndexDic.Add ("T4", 16);

		mTargetIndexDic.Add ("S5", 18);
		mTargetIndexDic.Add ("S5_out", 17);
		mTargetIndexDic.Add ("D5", 19);
		mTargetIndexDic.Add ("T5", 20);

		mTargetIndexDic.Add ("S6", 22);
		mTargetIndexDic.Add ("S6_out", 21);
		mTargetIndexDic.Add ("D6", 23);
		mTargetIndexDic.Add ("T6", 24);

		mTargetIndexDic.Add ("S7", 26);
		mTargetIndexDic.Add ("S7_out", 25);
		mTargetIndexDic.Add ("D7", 27);
		mTargetIndexDic.Add ("T7", 28);

		mTargetIndexDic.Add ("S8", 30);
		mTargetIndexDic.Add ("S8_out", 29);
		mTargetIndexDic.Add ("D8", 31);
		mTargetIndexDic.Add ("T8", 32);

		mTargetIndexDic.Add ("S9", 34);
		mTargetIndexDic.Add ("S9_out", 33);
		mTargetIndexDic.Add ("D9", 35);
		mTargetIndexDic.Add ("T9", 36);

		mTargetIndexDic.Add ("S10", 38);
		mTargetIndexDic.Add ("S10_out", 37);
		mTargetIndexDic.Add ("D10", 39);
		mTargetIndexDic.Add ("T10", 40);

		mTargetIndexDic.Add ("S11", 42);
		mTargetIndexDic.Add ("S11_out", 41);
		mTargetIndexDic.Add ("D11", 43);
		mTargetIndexDic.Add ("T11", 44);

		mTargetIndexDic.Add ("S12", 46);
		mTargetIndexDic.Add ("S12_out", 45);
		mTargetIndexDic.Add ("D12", 47);
		mTargetIndexDic.Add ("T12", 48);

		mTargetIndexDic.Add ("S13", 50);
		mTargetIndexDic.Add ("S13_out", 49);
		mTargetIndexDic.Add ("D13", 51);
		mTargetIndexDic.Add ("T13", 52);

		mTargetIndexDic.Add ("S14", 54);
		mTargetIndexDic.Add ("S14_out", 53);
		mTargetIndexDic.Add ("D14", 55);
		mTargetIndexDic.Add ("T14", 56);

		mTargetIndexDic.Add ("S15", 58);
		mTargetIndexDic.Add ("S15_out", 57);
		mTargetIndexDic.Add ("D15", 59);
		mTargetIndexDic.Add ("T15", 60);

		mTargetIndexDic.Add ("S16", 62);
		mTargetIndexDic.Add ("S16_out", 61);
		mTargetIndexDic.Add ("D16", 63);
		mTargetIndexDic.Add ("T16", 64);

		mTargetIndexDic.Add ("S17", 66);
		mTargetIndexDic.Add ("S17_out", 65);
		mTargetIndexDic.Add ("D17", 67);
		mTargetIndexDic.Add ("T17", 68);

		mTargetIndexDic.Add ("S18", 70);
		mTargetIndexDic.Add ("S18_out", 69);
		mTargetIndexDic.Add ("D18", 71);
		mTargetIndexDic.Add ("T18", 72);

		mTargetIndexDic.Add ("S19", 74);
		mTargetIndexDic.Add ("S19_out", 73);
		mTargetIndexDic.Add ("D19", 75);
		mTargetIndexDic.Add ("T19", 76);

		mTargetIndexDic.Add ("S20", 78);
		mTargetIndexDic.Add ("S20_out", 77);
		mTargetIndexDic.Add ("D20", 79);
		mTargetIndexDic.Add ("T20", 80);
		
		mTargetIndexDic.Add ("SBULL", 81);
		mTargetIndexDic.Add ("DBULL", 82);
		
		mTargetIndexDic.Add ("OUT", 84);
		mTargetIndexDic.Add ("-", 83);
		mTargetIndexDic.Add ("BULL", 85);
	}
	
	/// <summary>
	/// A null or unknown key logs a warning and returns 0, which no key maps to, so callers can
	/// treat 0 as not found.
	/// </summary>
	public int GetTargetIndex(string key)
	{
		if (key == null)
		{
			Log.w ("there is no this key in dictonary");
			return 0;
		}
		
		if (mTargetIndexDic.ContainsKey (key)) {
			return (int)mTargetIndexDic [key];
		} else {
			Log.w ("there is no this key in dictonary");
			return 0;
		}
	}
	
	/// <summary>
	/// The three lookups scan their list in order and return the first entity whose score matches.
	/// That is the stored object itself, so changes to it stick. With no match, or while a list is
	/// still empty, they return a new entity with default fields rather than null.
	/// </summary>
	public ArrangePracticeEntity getData(int score)
	{
		foreach (var entity in mEntityList) {
			if (entity.score == score) {
				return entity;
			}
		}
		
		return new ArrangePracticeEntity ();
	}
	
	public TotalArrangeEntity getArrangeData (int score)
	{
		foreach (var entity in mArrangeList) {
			if (entity.score == score) {
				return entity;
			}
		}
		
		return new TotalArrangeEntity ();
	}
	
	public TotalArrangeEntity getHardArrangeData (int score)
	{
		foreach (var entity in mArrangeHardList) {
			if (entity.score == score) {
				return entity;
			}
		}
		
		return new TotalArrangeEntity ();
	}
	
	/// <summary>
	/// Uses a copy in the persistent data path first, and falls back to streaming assets only when
	/// no such copy exists.
	/// </summary>
	private void LoadData (string fileName)
	{
		string path = GetFilePath (fileName);
		
		if (File.Exists (path)) {
			string text = File.ReadAllText (path);
			loadArrangeText (text, fileName.Equals (ARRANGE_HARD_FILE_NAME));
		} else {
			//file not exit in persistant data path load the stream asset
			StartCoroutine (LoadDataFromNative (fileName));
		}
	}
	
	/// <summary>
	/// StartCoroutine runs this at once up to its first yield, so a plain file path is read before
	/// LoadData returns. A path with a scheme, like Android's streaming assets path, goes through
	/// WWW and fills the list only after the download completes.
	/// </summary>
	private IEnumerator LoadDataFromNative (string fileName)
	{
		string tPath = GetFilePath (fileName, true);
		if (tPath.Contains ("://")) {
			WWW www = new WWW (tPath);
			yield return www;
			
			loadArrangeText (www.text, fileName.Equals (ARRANGE_HARD_FILE_NAME));
		} else {
			string text = File.ReadAllText (tPath);
			loadArrangeText (text, fileName.Equals (ARRANGE_HARD_FILE_NAME));
		}
	}
	
	/// <summary>
	/// native picks streaming assets, otherwise the persistent data path. The iOS persistent case
	/// adds a Data subfolder and creates it if it is missing, so on iOS even building the path can
	/// write to disk.
	/// </summary>
	private string GetFilePath (string fileName, bool native = false)
	{
		string path = fileName;
		if (MoMoUtils.AndroidPlatform) {
			if (native) {
				path = System.IO.Path.Combine (Application.streamingAssetsPath, path);
			} else {
				path = System.IO.Path.Combine (Application.persistentDataPath, path);
			}
		} else if (MoMoUtils.iOSPlatform) {
			if (native) {
				path = System.IO.Path.Combine (Application.streamingAssetsPath, path);
			} else {
				if (!Directory.Exists (Application.persistentDataPath + "/Data")) {
					Directory.CreateDirectory (Application.persistentDataPath + "/Data");
				}
				
				path = Application.persistentDataPath + "/Data/" + path;
			}
		} else {
			if (native) {
				path = System.IO.Path.Combine (Application.streamingAssetsPath, path);
			} else {
				path = System.IO.Path.Combine (Application.persistentDataPath, path);
			}
		}
		
		return path;
	}
	
	/// <summary>
	/// Parses a JSON array and appends each element to mEntityList, the list getData searches;
	/// LitJson maps each element by its property names.
	/// </summary>
	private void loadLanguageFromText (string txt)
	{
		JsonData jsonData = JsonMapper.ToObject (txt);
		if (jsonData == null) {
			return;
		}
		
		for (int i = 0; i < jsonData.Count; i++) {
			ArrangePracticeEntity entity = JsonMapper.ToObject<ArrangePracticeEntity> (jsonData [i].ToJson ());
			
			mEntityList.Add (entity);
		}
	}
	
	/// <summary>
	/// Each array element is written back to JSON, mapped to a TotalArrangeEntity and appended to
	/// the hard or the soft list. Loading the same file twice doubles its entries, and lookups
	/// still return the first match.
	/// </summary>
	private void loadArrangeText (string txt, bool hard)
	{
		JsonData jsonData = JsonMapper.ToObject (txt);
		if (jsonData == null) {
			return;
		}
		
		if (hard) {
			for (int i = 0; i < jsonData.Count; i++) {
				TotalArrangeEntity entity = JsonMapper.ToObject<TotalArrangeEntity> (jsonData [i].ToJson ());
				
				mArrangeHardList.Add (entity);
			}
		} else {
			for (int i = 0; i < jsonData.Count; i++) {
				TotalArrangeEntity entity = JsonMapper.ToObject<TotalArrangeEntity> (jsonData [i].ToJson ());
				
				mArrangeList.Add (entity);
			}
		}
	}
}
