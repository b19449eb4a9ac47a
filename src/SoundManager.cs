/*
 * Plays sound effects and background music, honoring a saved on/off setting. A sound effect comes
 * from the active theme when a themed sound is mapped for its channel; otherwise it comes from a
 * clip preloaded into the Android native player, or else from Resources under Sounds/SE. Music
 * loads from Sounds/BG and loops. Both enums become clip names by indexing SENames and BGNames
 * with the channel value, and effects and music use two separate AudioSources added in Awake.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// サウンドマネージャークラス
/// </summary>
public class SoundManager : MonoBehaviour
{
	AudioSource mSEAudioSource;
	AudioSource mBGMAudioSource;

    /// <summary>
    /// Java object that PreLoadSound, UnLoadSound and PlayByNative call into by method name.
    /// </summary>
    AndroidJavaObject mAndroidSoundPlayer = new AndroidJavaObject("com.wiki.utils.AudioCenter", 11);
	
	string[] SENames = { //別途制定してあるEnum(SE.Channel)のChannelの順番をNameとして定義しておくこと
		"00_50_point",
		"01_beyond_clear",
		"02_beyond_not_clear",
		"03_bust",
		"04_cork_button",
		"05_cork_senkou_sentaku",
		"06_cricket_close",
		"07_cricket_double",
		"08_cricket_mark",
		"09_cricket_out",
		"10_cricket_single",
		"11_cricket_triple",
		"12_double",
		"13_game_finish",
		"14_game_select_swipe",
		"15_PlayerSerectBtn",
		"16_game_start_button",
		"17_halfit_sound",
		"18_inbull",
		"19_inner_bull",
		"20_outer_bull",
		"21_player_change_button1",
		"22_player_change_button2",
		"23_player_select",
		"24_round_display",
		"25_single",
		"26_surprise",
		"27_TopBtn",
		"28_triple",
		"29_option_button",
		"30_option_menu_button",
		"31_game_start",
		"32_final_round",
		"33_overkill",
		"34_hit",
		"35_miss",
		"36_excellent",
		"37_clear",
		"38_failed",
		"39_one_line_complete",
		"40_two_line_complete",
		"41_bull@two_line",
		"42_hit@two_line",
		"43_block_lighting",
		"44_bull_shuffle",
		"45_game_end",
		"46_target_value",
		"47_bull@hide_and_seek",
		"48_not_found@hide_and_seek",
		"49_half@hide_and_seek",
		"50_crack@hide_and_seek",
		"51_minus_100@hide_and_seek",
		"52_break_window@hide_and_seek",
		"53_open_window@hide_and_seek",
		"54_single_bonus@hide_and_seek",
		"55_double_bonus@hide_and_seek",
		"56_triple_bonus@hide_and_seek",
		"57_special_bonus@hide_and_seek",
		"58_plus_200@hide_and_seek",
		"59_penalty@hide_and_seek",
		"60_exist_animal_low@hide_and_seek",
		"61_exist_animal_high@hide_and_seek",
		"62_blip",
		"63_Triple_bonus@shoot_force",
		"64_all_target_open_bonus@shoot_force",
		"65_hit_inbull_bonus_animation@shoot_force",
		"66_hit_outerbull_bonus_animation@shoot_force",
		"67_FireAttack",
		"68_Winner",
		"69_online_match_up",
		"70_online_match",
		"71_Category_Select",
		"72_Game_Select",
		"73_SubMenuBtn",
		"74_OptionBtn",
		"75_PlayDataBtn",
		"76_CategoryBtn",
        "77_PlayerAttack@Spider", //SpiderMode
		"78_DestroySpider@Spider",
		"79_SpiderAttack@Spider",
		"80_GameClear@Spider",
		"81_PlayerAttack@Pirates", //pirates
		"82_PiratesAttack@Pirates",
		"83_MoveAiming@Pirates",
		"84_DestroyPirates@Pirates",
		"85_BonusTime@Pirates",
		"86_BonusHit@Pirates",
        "87_Extermination@Spider",//Spidermode Extermination bonus
		"88_pirates_finish@Pirates",
        "89_MissShot@Pirates",
        "90_MissShot@Spider",
        "91_DbullHit@Pirates",
        "92_Success@Funmission",//Funmission
        "93_Miss@Funmission",
        "94_Life0@Funmission",
        "95_Life1@Funmission",
        "96_Life2@Funmission",
        "97_Life3@Funmission",
        "98_MissionPanel@Funmission",
        "99_GameClear@Funmission",
        "100_HalfBombMiss@Funmission",
        "101_SlotCoin@Funmission",
        "102_HitRabbit@Funmission",
        "103_NoRabbit@Funmission",
        "104_Slotreel@Funmission",
        "105_miss@MultipleCR",
        "106_SingleDouble@MultipleCR",
        "107_Triple@MultipleCR",
        "108_Success@Funmission",
        "109_Failure@Funmission",
        "110_ScoreShot@Funmission",
        "111_SHit@Rotation",
        "112_DHit@Rotation",
        "113_THit@Rotation",
        "114_Sbull@Rotation",
        "115_Dbull@Rotation",
        "116_Round@Rotation"
    };
	
	 string[] BGNames = { //別途定義しているBGM.ChannelのChannelの順番をNameとして定義しておくこと
		"main_bg",  //00
		"animal_bg",
		"hide_and_seek_bg",
		"bull_animation_shoot_force",
        "spider_bg",//spider
		"pirates_bg",//pirates
		"pirates_storm",
		"pirates_bonus_bg",
        "funmission _halfbomb", //funmission
        "funmission_bg",
        "funmission_timer",
        "multiplecr_bg",//multiplocr
        "rotation_bg" //rotation
	};

    /// <summary>
    /// Keyed by the channel's integer value, which matches its SENames index, with the theme sound
    /// name as the value; for example, 25 ("25_single") maps to "single" and 19 ("19_inner_bull")
    /// maps to "dbull".
    /// </summary>
    System.Collections.Hashtable mSoundRecorder = new System.Collections.Hashtable(); //独自音を保存する
    /// <summary>
    /// Maps a file name without its extension to the id returned by the native loadSound call.
    /// </summary>
    System.Collections.Hashtable mSoundListForNative = new System.Collections.Hashtable();
    void Awake()
	{
		// Effects do not loop and music does; neither plays on its own when the object wakes.
		mSEAudioSource = gameObject.AddComponent<AudioSource>();
		mSEAudioSource.loop = false;
		mSEAudioSource.playOnAwake = false;
		
		mBGMAudioSource = gameObject.AddComponent<AudioSource>();
		mBGMAudioSource.loop = true;
		mBGMAudioSource.playOnAwake = false;

        mSoundRecorder.Add(25, "single");
        mSoundRecorder.Add(12, "double");
        mSoundRecorder.Add(28, "triple");
        mSoundRecorder.Add(19, "dbull");
        mSoundRecorder.Add(20, "sbull");
        mSoundRecorder.Add(21, "pc1");
        mSoundRecorder.Add(22, "pc2");
        mSoundRecorder.Add(23, "pc3");
        mSoundRecorder.Add(10, "smark");
        mSoundRecorder.Add(7, "dmark");
        mSoundRecorder.Add(11, "tmark");

        // These names carry extensions; PreLoadSound stores them without, so PlaySE's lookup by
        // the bare SENames entry matches and reaches PlayByNative. Only Android has the native
        // player; elsewhere these channels play from Resources.
        if (TeldaDor.MoMoUtils.AndroidPlatform)
        {
            PreLoadSound(new string[]{"07_cricket_double.wav", "10_cricket_single.wav",
            "11_cricket_triple.wav","12_double.wav","19_inner_bull.mp3","20_outer_bull.wav","25_single.wav","28_triple.wav"});
        }
    }

    /// <summary>
    /// Each file is loaded from the /AndroidOnly/ folder, and its id is stored under the name
    /// without its extension, so "12_double.wav" is stored as "12_double". Hashtable.Add throws on
    /// a name that is already stored.
    /// </summary>
    public void PreLoadSound(string[] name)
    {
        foreach (string sn in name)
        {
            int i= mAndroidSoundPlayer.Call<int>("loadSound", "/AndroidOnly/" + sn);
            mSoundListForNative.Add(System.IO.Path.ChangeExtension(sn, null), i);
        }
    }

    /// <summary>
    /// Names that were never preloaded are skipped; the extension is stripped the same way as in
    /// PreLoadSound.
    /// </summary>
    public void UnLoadSound(string[] name)
    {
        foreach (string sn in name)
        {
            string key = System.IO.Path.ChangeExtension(sn, null);
            if (mSoundListForNative.ContainsKey(key))
            {
                mAndroidSoundPlayer.Call("unloadSound", (int)mSoundListForNative[key]);
            }
        }
    }

    /// <summary>
    /// Does nothing for a name the native player has not loaded.
    /// </summary>
    void PlayByNative(string name)
    {
        if (mSoundListForNative.ContainsKey(name))
        {
            mAndroidSoundPlayer.Call("playSound",(int)mSoundListForNative[name]);
        }
    }
    /// <summary>
    /// サウンドの ON / OFF
    /// </summary>
    public bool SoundEnable
	{
		// Saved through PlayerPrefsX under "Sound"; with no saved value, sound counts as on.
		get {return PlayerPrefsX.GetBool("Sound",true);}
		set {PlayerPrefsX.SetBool("Sound",value);}
	}



    /// <summary>
    /// Only the game-select tap plays at half volume. The volume is set on the effect AudioSource,
    /// which the native player does not use.
    /// </summary>
    void ChangeSeVolume(SE.Channel channel)
    {
         switch (channel)
         {
             case SE.Channel.GAME_SELECT_TAP: mSEAudioSource.volume = 0.5f; break;
             default: mSEAudioSource.volume = 1f; break;
         }
    }

    /// <summary>
    /// SEの再生
    /// </summary>
	public void PlaySE(SE.Channel channel, bool UseCustomize = true)
	{
        if (!SoundEnable)
        {
            return;
        }

        try
        {
            ChangeSeVolume(channel);
            // Themed sounds apply only when GetNativeThemeId(1) is non-zero, the caller allows
            // them and the channel has an entry in mSoundRecorder. A null theme clip falls through
            // to the normal sources.
            if (TeldaDor.GM.DBM.GetNativeThemeId(1) != 0 && UseCustomize)
            {
                if (mSoundRecorder.ContainsKey((int)channel))
                {
                    AudioClip myClip = TeldaDor.GM.DBM.GetNativeAudioFromTheme(mSoundRecorder[(int)channel].ToString());
                    if (myClip != null)
                    {
                        // PlayOneShot lets the themed sound overlap others on the same source,
                        // while the Resources path below replaces the source's clip.
                        mSEAudioSource.PlayOneShot(myClip);
                        return;
                    }
                }
            }

            if (mSoundListForNative.ContainsKey(SENames[(int)channel]))
            {
                PlayByNative(SENames[(int)channel]);
                return;
            }
            // The clip is loaded on each call; a channel beyond SENames, or any other failure, is
            // caught and logged rather than thrown.
            AudioClip se = Resources.Load<AudioClip>("Sounds/SE/" + SENames[(int)channel]);
            mSEAudioSource.clip = se;
            mSEAudioSource.Play();
        }
        catch (System.Exception e)
        {
            Log.e("play se error" + e.ToString());
        }
    }

	/// <summary>
	/// SEの停止
	/// </summary>
	public void StopSE(SE.Channel channel)
	{
		// The channel is ignored: the whole effect source stops, and sounds from the native player
		// keep playing.
		mSEAudioSource.Stop();
	}

	/// <summary>
	/// BGMの再生
	/// </summary>
    public void PlayBGM(BGM.Channel channel)
	{
        try
        {
            if (!SoundEnable)
            {
                return;
            }
            
            // Volume is reset to full on each call, and only the main music lowers it to 0.5; the
            // other cases change nothing.
            BGMVolumeChange(1f);

            switch (channel)
            {
				case BGM.Channel.Animal:
                    break;
                case BGM.Channel.Main:
                    BGMVolumeChange(0.5f);
                    break;
				case BGM.Channel.HideAndSeek:
					break;
				case BGM.Channel.ShootForceBullAnimation:
					break;
				default:
					break;
            }

            // Assigning the clip and calling Play restarts the looping source with the new track.
            AudioClip bgm = Resources.Load<AudioClip>("Sounds/BG/" + BGNames[(int)channel]);
            mBGMAudioSource.clip = bgm;
            mBGMAudioSource.Play();
        }
        catch (System.Exception e)
        {
            Log.e("play bgm error" + e.ToString());
        }
    }

	/// <summary>
	/// BGMの停止
	/// </summary>
	public void StopBGM()
	{
        try
        {
            mBGMAudioSource.Stop();
            // With the clip cleared, a later Play on this source has nothing to play until PlayBGM
            // loads a track.
            mBGMAudioSource.clip = null;
        }
        catch (System.Exception e)
        {
            Log.e("stop bgm error" + e.ToString());
        }
    }

    public void BGMVolumeChange(float level)
    {
        // The level lasts only until the next PlayBGM call, which resets it.
        mBGMAudioSource.volume = level;
    }
}
