/*
 * UIManager subclass for HalfIt whose initialisation only runs the base class.
 */
using UnityEngine;

public class HalfIt_UIManager : UIManager {

	public override void OnInitialize()
	{
		base.OnInitialize ();
	}
}
