/*
 * Moves this object with iTween over ten seconds to an x of minus twice its starting x, then
 * destroys it when the tween completes.
 */
using UnityEngine;

namespace DRAVOVIA.Online.Game
{
	public class OnlineResultInfo : MonoBehaviour
	{
		private void Start()
		{
			iTween.MoveTo(base.gameObject, iTween.Hash("time", 10f, "x", base.transform.position.x * -2f, "oncomplete", "Dismiss"));
		}

		public void Dismiss()
		{
			Object.Destroy(base.gameObject);
		}
	}
}
