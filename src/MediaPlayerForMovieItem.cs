/*
 * A movie player that removes its parent object. With _DestroyOnClick set, a mouse click hides the
 * game GUI animation and destroys the parent unless an online game is running. Reaching END or
 * ERROR destroys the parent when _AutoDestroy is set.
 */
using UnityEngine;
using TeldaDor;
using static TeldaDor.GM;

public class MediaPlayerForMovieItem : MediaPlayerCtrl
{

    public bool _AutoDestroy = true;
    public bool _DestroyOnClick = true;

    protected override void Update()
    {

        base.Update();

        if (_DestroyOnClick && Input.GetMouseButtonDown(0))
        {
            if (GJ.GameCtl)
                GJ.GameCtl.GUI.HideAnimation();
            // During an online game the click returns early, so the parent survives and the
            // end-state check is skipped for that frame.
            if (GJ.OnlineGame)
                return;
            Destroy(transform.parent.gameObject);
        }
        

        if (m_CurrentState == MEDIAPLAYER_STATE.END)
        {
            if (_AutoDestroy)
                Destroy(transform.parent.gameObject);
        }
		else if (m_CurrentState == MEDIAPLAYER_STATE.ERROR)
		{
			if(_AutoDestroy)
				Destroy(transform.parent.gameObject);
		}
    }
}
