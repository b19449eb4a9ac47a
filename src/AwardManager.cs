/*
 * Watches the dart hits of the current player's turn and raises award events. HitDartsEvent
 * appends each area key to a per-turn list and raises SBull or DBull for bull hits. It then asks
 * AwardMovieChecker for a movie name. A non-empty name is mapped to an Award.Type by
 * NotifyPlayAwardEvent, and its play length is stored in AwardTime. ChangePlayerEvent clears the
 * list and AwardTime, so each turn is judged only on its own hits.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using static TeldaDor.GM;

public class AwardManager : MonoBehaviour
{
  static Dictionary<string, int> ts;
  /// <summary>
  /// Area keys hit since the last player change, in hit order. It is replaced with a new list, not
  /// cleared, on each change.
  /// </summary>
  List<string> mHitAreaKeyList = new List<string>();


  //
  // event
  //

  public static event Action<Award.Type, string> achieveAwardEvent;
  public static event Action<Award.Type> addAwardEvent;


  //
  // property
  //

  public static float AwardTime { get; set; }


  //
  // function
  //

  void OnEnable()
  {
    GJ.hitDartsEvent += HitDartsEvent;
    DartsManager.changePlayerEvent += ChangePlayerEvent;
  }

  void OnDisable()
  {
    GJ.hitDartsEvent -= HitDartsEvent;
    DartsManager.changePlayerEvent -= ChangePlayerEvent;
  }

  void HitDartsEvent(string areaKey)
  {
    mHitAreaKeyList.Add(areaKey);

    // The key is still recorded, but from the fourth hit of a turn onward nothing is checked, so
    // awards come only from the first three darts.
    if (mHitAreaKeyList.Count >= 4) return;

    if (GBB.ble_nm_dic[areaKey] == "S-BULL")
    {
      achieveAwardEvent?.Invoke(Award.Type.SBull, string.Empty);
    }
    if (GBB.ble_nm_dic[areaKey] == "D-BULL")
    {
      achieveAwardEvent?.Invoke(Award.Type.DBull, string.Empty);
    }

    string movieName = AwardMovieChecker.CheckAward(mHitAreaKeyList);

    if (string.IsNullOrEmpty(movieName)) return;


    // NotifyPlayAwardEvent invokes achieveAwardEvent without a null check, so this guard is what
    // makes that call valid. With no subscribers, AwardTime is also left unchanged.
    if (achieveAwardEvent != null)
    {
      NotifyPlayAwardEvent(movieName);
      AwardTime = WaitAwardTime(movieName);
    }
  }


  void ChangePlayerEvent()
  {
    mHitAreaKeyList = new List<string>();
    AwardTime = 0;
  }

  void NotifyPlayAwardEvent(string movieName)
  {
    switch (movieName)
    {
      case "intheblack":
        achieveAwardEvent(Award.Type.ThreeInTheBlack, movieName);
        break;

      case "HAT_TRICK":
        achieveAwardEvent(Award.Type.HatTrick, movieName);
        break;

      case "TON80_data":
        achieveAwardEvent(Award.Type.TonEighty, movieName);
        // This is the only case that also raises addAwardEvent.
        addAwardEvent?.Invoke(Award.Type.ThreeInABed);
        break;

      case "BED":
        achieveAwardEvent(Award.Type.ThreeInABed, movieName);
        break;

      case "HIGHTON":
        achieveAwardEvent(Award.Type.HighTon, movieName);
        break;

      case "LOWTON":
        achieveAwardEvent(Award.Type.LowTon, movieName);
        break;

      case "white_horse":
        achieveAwardEvent(Award.Type.WhiteHorse, movieName);
        break;
    }
  }

  /// <summary>
  /// Returns seconds: 9 for "TON80_data" and 7.5 for any other name, including names
  /// NotifyPlayAwardEvent does not recognise.
  /// </summary>
  public float WaitAwardTime(string awardName)
  {
    switch (awardName)
    {
      case "TON80_data":
        return 9f;

      default:
        return 7.5f;
    }
  }
}
