/// <summary>
/// Holds one grid cell's label, colour and Reach/Bingo flags. Hit picks a state object for the
/// current colour and replaces the colour with what that state returns. Blue and any unlisted
/// colour ignore hits entirely, with no sound or score. Reach and Bingo are only stored here.
/// </summary>
public class TwoLineBlock
{
  string mLabel;
  TwoLineColor mColor;

  // コンストラクタ
  public TwoLineBlock(string label, TwoLineColor color)
  {
    mLabel = label;
    mColor = color;
  }

  // プロパティ
  public string Label { get { return mLabel; } }
  public TwoLineColor Color { get { return mColor; } set { mColor = value; } }

  public bool Reach { get; set; }
  public bool Bingo { get; set; }


  // 関数


  /// <summary>コピーを作る</summary>
  public TwoLineBlock Clone()
  {
    // Shallow copy. The fields are a string, an enum and two bools, so the copy shares nothing
    // mutable with the original.
    return (TwoLineBlock)MemberwiseClone();
  }

  /// <summary>ブロックにダーツが入った時の処理</summary>
  public void Hit(int score, AreaType areaType)
  {
    TwoLineBlockState state;

    switch (mColor)
    {
      case TwoLineColor.Red:
        state = new TwoLineBlockStateRed();
        break;

      case TwoLineColor.Orange:
        state = new TwoLineBlockStateOrange();
        break;

      case TwoLineColor.FlashingRed:
        state = new TwoLineBlockStateFlashingRed();
        break;

      case TwoLineColor.FlashingOrange:
        state = new TwoLineBlockStateFlashingOrange();
        break;

      case TwoLineColor.Gray:
        state = new TwoLineBlockStateGray();
        break;

      default:
        return;
    }

    mColor = state.Hit(score, areaType);
  }
}
