/*
 * Holds the rules for a dart landing in a block. Each class handles one current block colour, and
 * its Hit plays a sound, may add score for the current player, and returns the block's new colour.
 * The result depends on whether the current player from TwoLineSceneManager owns the colour, and
 * on the area type. Owners score on any hit. An opponent takes the block with a triple, grays it
 * with a double, or makes it flash with a single. For example, three Red singles on an Orange
 * block go Orange, FlashingOrange, Gray, Red.
 */
using System;

using static TeldaDor.GM;

public class TwoLineBlockStateFlashingOrange : TwoLineBlockState
{
  public TwoLineColor Hit(int score, AreaType areaType)
  {
    Sound.PlaySE(SE.Channel.HitTwoLine, true);

    switch (areaType)
    {
      case AreaType.Single:
        return HitSingle(score, areaType);

      case AreaType.Double:
        return HitDouble(score, areaType);

      case AreaType.Triple:
        return HitTriple(score, areaType);
      // Unlisted area types set the block to None, which TwoLineBlock.Hit then ignores on later
      // hits and the table draws as gray.
      default:
        return TwoLineColor.None;
    }
  }

  /// <summary>
  /// A single from Orange restores the block without score; from anyone else it drops the block to
  /// Gray.
  /// </summary>
  TwoLineColor HitSingle(int score, AreaType areaType)
  {
    if (MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor == TwoLineColor.Orange)
    {
      return TwoLineColor.Orange;
    }

    return TwoLineColor.Gray;
  }

  /// <summary>
  /// Only Orange scores on a double here; anyone else's double turns the block Red without score.
  /// </summary>
  TwoLineColor HitDouble(int score, AreaType areaType)
  {
    if (MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor == TwoLineColor.Orange)
    {
      MonoSingleton<TwoLineScoreManager>.instance.AddScore(
        MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerNumber, score);
      return TwoLineColor.Orange;
    }

    return TwoLineColor.Red;
  }

  /// <summary>
  /// A triple scores for whoever throws it. Orange keeps the block, and anyone else turns it Red.
  /// </summary>
  TwoLineColor HitTriple(int score, AreaType areaType)
  {
    if (MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor == TwoLineColor.Orange)
    {
      MonoSingleton<TwoLineScoreManager>.instance.AddScore(
        MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerNumber, score);
      return TwoLineColor.Orange;
    }

    MonoSingleton<TwoLineScoreManager>.instance.AddScore(
      MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerNumber, score);
    return TwoLineColor.Red;
  }
}

/// <summary>
/// Mirror of the flashing orange rules with Red and Orange swapped.
/// </summary>
public class TwoLineBlockStateFlashingRed : TwoLineBlockState
{
  public TwoLineColor Hit(int score, AreaType areaType)
  {
    Sound.PlaySE(SE.Channel.HitTwoLine, true);

    switch (areaType)
    {
      case AreaType.Single:
        return HitSingle(score, areaType);

      case AreaType.Double:
        return HitDouble(score, areaType);

      case AreaType.Triple:
        return HitTriple(score, areaType);

      default:
        return TwoLineColor.None;
    }
  }

  TwoLineColor HitSingle(int score, AreaType areaType)
  {
    if (MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor == TwoLineColor.Red)
    {
      return TwoLineColor.Red;
    }

    return TwoLineColor.Gray;
  }

  TwoLineColor HitDouble(int score, AreaType areaType)
  {
    if (MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor == TwoLineColor.Red)
    {
      MonoSingleton<TwoLineScoreManager>.instance.AddScore(
        MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerNumber, score);
      return TwoLineColor.Red;
    }

    return TwoLineColor.Orange;
  }

  TwoLineColor HitTriple(int score, AreaType areaType)
  {
    if (MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor == TwoLineColor.Red)
    {
      MonoSingleton<TwoLineScoreManager>.instance.AddScore(
        MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerNumber, score);
      return TwoLineColor.Red;
    }

    MonoSingleton<TwoLineScoreManager>.instance.AddScore(
      MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerNumber, score);
    return TwoLineColor.Orange;
  }
}

public class TwoLineBlockStateGray : TwoLineBlockState
{
  public TwoLineColor Hit(int score, AreaType areaType)
  {
    Sound.PlaySE(SE.Channel.HitTwoLine, true);

    // Singles claim the block without scoring.
    if (areaType == AreaType.Double || areaType == AreaType.Triple)
    {
      MonoSingleton<TwoLineScoreManager>.instance.AddScore(
        MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerNumber, score);
    }

    // The block takes the current player's colour whatever the area type, including types other
    // than single, double and triple.
    return MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor;
  }
}

public class TwoLineBlockStateOrange : TwoLineBlockState
{
  public TwoLineColor Hit(int score, AreaType areaType)
  {
    // The owner scores on every area type, and the block stays Orange.
    if (MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor == TwoLineColor.Orange)
    {
      Sound.PlaySE(SE.Channel.HitTwoLine, true);
      MonoSingleton<TwoLineScoreManager>.instance.AddScore(
        MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerNumber, score);
      return TwoLineColor.Orange;
    }

    // An opponent's hit never scores here. Only a single plays the BlockLighting sound.
    switch (areaType)
    {
      case AreaType.Single:
        Sound.PlaySE(SE.Channel.BlockLighting, true);
        return TwoLineColor.FlashingOrange;

      case AreaType.Double:
        Sound.PlaySE(SE.Channel.HitTwoLine, true);
        return TwoLineColor.Gray;

      case AreaType.Triple:
        Sound.PlaySE(SE.Channel.HitTwoLine, true);
        return TwoLineColor.Red;
      default:
        Sound.PlaySE(SE.Channel.HitTwoLine, true);
        return TwoLineColor.None;
    }
  }
}

/// <summary>
/// Mirror of the Orange rules with Red and Orange swapped.
/// </summary>
public class TwoLineBlockStateRed : TwoLineBlockState
{
  public TwoLineColor Hit(int score, AreaType areaType)
  {
    if (MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerColor == TwoLineColor.Red)
    {
      Sound.PlaySE(SE.Channel.HitTwoLine, true);
      MonoSingleton<TwoLineScoreManager>.instance.AddScore(
        MonoSingleton<TwoLineSceneManager>.instance.CurrentPlayerNumber, score);
      return TwoLineColor.Red;
    }

    switch (areaType)
    {
      case AreaType.Single:
        Sound.PlaySE(SE.Channel.BlockLighting, true);
        return TwoLineColor.FlashingRed;

      case AreaType.Double:
        Sound.PlaySE(SE.Channel.HitTwoLine, true);
        return TwoLineColor.Gray;

      case AreaType.Triple:
        Sound.PlaySE(SE.Channel.HitTwoLine, true);
        return TwoLineColor.Orange;

      default:
        Sound.PlaySE(SE.Channel.HitTwoLine, true);
        return TwoLineColor.None;
    }
  }
}
