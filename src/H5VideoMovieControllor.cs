/*
 * Media player with a play/pause tip button. Tapping a playing movie shows a pause tip for three
 * seconds, and the button's current sprite decides whether TogglePlay pauses or plays.
 */
using System;
using UnityEngine;

public class H5VideoMovieControllor : MediaPlayerCtrl {

	bool mTip = false;
	public UISprite _BtnTip;

	public void OnMovieClick()
	{
		if(!mTip)
		{
			if(m_CurrentState == MEDIAPLAYER_STATE.PLAYING)
			{
				mTip = true;
				_BtnTip.spriteName = "h5video_pause";
				NGUITools.SetActive(_BtnTip.gameObject,true);

				Invoke("CloseTip",3);
			}
		}
	}

	public void TogglePlay()
	{
		if(_BtnTip.spriteName.Equals("h5video_pause"))
		{
			OnPauseClick();
		}
		else
		{
			OnPlayClick();
		}
	}

	public void OnPlayClick()
	{
		Play();
		_BtnTip.spriteName = "h5video_pause";

		Invoke("CloseTip",3);
	}

	public void OnPauseClick()
	{
		Pause();
		_BtnTip.spriteName = "h5video_play";

		// Pausing cancels the pending hide so the play tip stays visible.
		if(IsInvoking("CloseTip"))
			CancelInvoke("CloseTip");
	}

	void CloseTip()
	{
		mTip = false;
		NGUITools.SetActive(_BtnTip.gameObject,false);
	}
}
