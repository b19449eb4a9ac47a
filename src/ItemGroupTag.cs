using UnityEngine;

/// <summary>
/// Horizontal alignment for a group of items; LEFT is zero and the default.
/// </summary>
public enum ItemGroupTag
{
	LEFT,	//左寄せ
	CENTER,	//中央寄せ
	RIGHT,	//右寄せ
}
