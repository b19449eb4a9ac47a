using UnityEngine;
using DRAVOVIA.PlayerSelect.UI;

namespace DRAVOVIA.PlayerSelect.UI
{
	/// <summary>
	/// Selected double team.
	/// </summary>
	public class SelectedDoublesTeam : MonoBehaviour {
		
		// Use this for initialization
		void Start () {
			
		}
	}
}
