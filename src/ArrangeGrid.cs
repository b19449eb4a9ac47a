/*
 * Builds three label children under this grid when it wakes, lets callers write yellow text into
 * one grid child, and resets the cached labels to blank white text.
 */
using UnityEngine;

public class ArrangeGrid : MonoBehaviour {

	UILabel[] labelArray ;

	// 初始化便利容器，没有初始化便利容器会报错
	void Awake(){
		GameObject m_Countdown = Resources.Load<GameObject>("Prefabs/Game/ZeroOne/ArrangeLabel");
		labelArray = new UILabel[3];
		for (int i = 0; i < 3; i++) {
			GameObject countDown = NGUITools.AddChild(gameObject,m_Countdown);
			UILabel label = countDown.GetComponent<UILabel>();
			labelArray[i] = label;
		}
	}

	public void SetArrangeText(string text,int index){
		UIGrid grid = GetComponent<UIGrid>();
		// The child is found through UIGrid, so index follows the grid's child order.
		Transform childTransform = grid.GetChild(index);
		UILabel childlabel = childTransform.GetComponent<UILabel>();
		childlabel.text = text;
		childlabel.color = Color.yellow;
	}

	public void ClearAllTest(){
		for (int i = 0; i < labelArray.Length; i++) {
			UILabel label = labelArray[i];
			// The blank is a single space, the same text ArrangeLabel sets at start.
			label.text = " ";
			label.color = Color.white;
		}
	}
}
