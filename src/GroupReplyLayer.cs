/*
 * Shows pending replies one at a time. The agree button sends code 1 and the refuse button code 2
 * for the shown id, and the network callback moves to the next entry. After the last entry the
 * panel hides and calls Reload, but only if agree was pressed at least once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GroupReplyLayer : MonoBehaviour {
	public Image Head;
	public Text DranetecId;
	public Text Rating;
    public Image RatingBg;
	public Sprite[] RatingBgs;
	public Button BtnArgee;
	public Button BtnRefuse;
	public Action Reload;

	private GroupReplyData data;
	private int currentIndex;
	private bool needReload = false;
	void Start () {
		BtnArgee.onClick.AddListener (onBtnArgeeClick);
		BtnRefuse.onClick.AddListener (onBtnRefuseClick);
	}

	void Update () {

	}

	public void init() {
		data = PlayDataNetManager.Instance.GroupReplyDataList[currentIndex];

		DranetecId.text = data.dranetecId;

		// The avatar is requested only when a head path is set; otherwise the previous sprite
		// stays.
		if (data.head != string.Empty) {
			ImageManager.Instance.getImage ((Sprite sprite) => {
				Head.sprite = sprite;
			}, data.head, 256);
		}
	}

	void onBtnArgeeClick() {
		needReload = true;
		PlayDataNetManager.Instance.requestReply (netcallback, data.dranetecId, 1);
	}
	void onBtnRefuseClick() {
		PlayDataNetManager.Instance.requestReply (netcallback, data.dranetecId, 2);
	}

	void netcallback()
	{
		// The index advances only in the callback, so the next entry appears after the server
		// answers.
		currentIndex++;
		if (currentIndex < PlayDataNetManager.Instance.GroupReplyDataList.Count) {
			init ();
		} else {
			gameObject.SetActive (false);
			if (needReload) {
				Reload ();
			}
		}

	}

	public void onBtnCloseClick(){
		gameObject.SetActive (false);
	}
}
