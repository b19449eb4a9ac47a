/*
 * A team panel in a doubles selection grid. On Start it fills its single-player sub-windows by its
 * own index in the parent UIGrid. Once the roulette has finished, a click marks it as batting
 * first and stores that index as the first player and first team.
 */
using UnityEngine;
using TeldaDor;

public class DoublesMatchModeWindow : MonoBehaviour {

	public GameObject batFirstLabelObject;
	public GameObject[] singleMatchModeWindowPrefab;
	public GameObject activeFrameObject;

	void Start() {
		var parent = GetComponentInParent<UIGrid>();
		int order = parent.GetIndex(transform);

		batFirstLabelObject.SetActive( false );
		activeFrameObject.SetActive( false );

		int cullingOffset = 0;
		// Steps i over 1, 3, 5 and so on. Slot 0 shows player i and slot 1 shows player i+1, each
		// in the next sub-window. With 3 players, slot 0 fills windows 0 and 1 with players 1 and
		// 3, and slot 1 shows player 2, then skips i=3.
		for (int i = 1; i <= GM.GJ.PlayerCount; i+=2) {
			var obj = singleMatchModeWindowPrefab[cullingOffset];

			SingleMatchModeWindow script = obj.GetComponent<SingleMatchModeWindow>();
			switch (order) {
				case 0:
					script.CreateWindow(i);
					break;
				case 1:
					if (i == 3 && GM.GJ.PlayerCount == 3) {
						continue;
					}
					script.CreateWindow(i+1);
					break;
			}
			cullingOffset ++;
		}
	}

	#region event
	void OnClick() {
		if ( MonoSingleton<MedleyReferee>.instance.IsFinishedRoulette ) {
			GM.Sound.PlaySE( SE.Channel.CORK_SENKOU_SENTAKU, true );
			BatFirst = true;
			UIGrid parent = GetComponentInParent<UIGrid>();
			int order = parent.GetIndex(transform);
			MonoSingleton<MedleyReferee>.instance.FirstPlayerId = order;
			GM.DBM.gameInfo.FirstTeamNumber = MonoSingleton<MedleyReferee>.instance.FirstPlayerId;
		}
	}
	#endregion

	public bool First {
		set {
			activeFrameObject.SetActive( value );
		}
	}

	public bool BatFirst {
		set {
			batFirstLabelObject.SetActive( value );
		}
	}
}
