/*
 * Shows one team's members in a player panel. InitTeam writes each member's nickname and portrait
 * into the parallel _Names and _Portraits arrays, and the mask helpers mark which member is
 * active. By default the masks cover every member; TurnPlayerMaskState uncovers one and, with
 * UseFrame, shows its frame.
 */
using System.Collections.Generic;
using static TeldaDor.GM;
using TeldaDor.NGUI;
using UnityEngine;

namespace DRAVOVIA.Game.UI
{
	public class DoublesPlayerItem : GamePlayerItem
	{
		public URLTexture[] _Portraits;
		public UILabel[] _Names;
		public GameObject[] _PlayerMask;
		public GameObject[] _PlayerFrame;

		public bool UseFrame = false;

		List<PlayerEntity> mTeamList= new List<PlayerEntity>();

		void Start ()
		{
	
		}
        
        /// <summary>
        /// Does nothing; this item is filled through InitTeam.
        /// </summary>
        public override void Init (int index, PlayerEntity info, bool self = false)
        {
            
        }

		public void ResetMask()
		{
			foreach (GameObject item in _PlayerMask)
				item.SetActive(true);
			
			if (UseFrame)
			{
				foreach (GameObject item in _PlayerFrame)
					item.SetActive(false);
			}
		}

		/// <summary>
		/// index must lie within _PlayerMask and, when UseFrame is set, within _PlayerFrame too.
		/// </summary>
		public void TurnPlayerMaskState(int index)
		{
			ResetMask();
			_PlayerMask[index].SetActive(false);

			if (UseFrame)
			{
				_PlayerFrame[index].SetActive(true);
			}
		}
		//重新载入头像
		public void InitTeam(int index, List<PlayerEntity> mPlayerTeam, bool self = false)
		{
			ResetMask();

			mTeamList = mPlayerTeam;

			mIndex = index;
			for (int i = 0; i < mTeamList.Count; i++)
			{
				//呢称
				_Names[i].text = mTeamList[i].nickname;
				//如果有头像就载入头像图片
				if (string.IsNullOrEmpty(mTeamList[i].imagePass)==false)
					_Portraits[i].LoadPic(mTeamList[i].imagePass, false, -1);
				//如果是原先没有头像，则载入默认头像
				else
				{
					int playNumber = index;
					if(GJ.AnimalGame == false)
					{
						// Outside the animal game, the default portrait number is read from the
						// last character of the nickname; any other nickname keeps the player's
						// own number.
						string numStr = mTeamList [i].nickname.Substring(Mathf.Max(mTeamList [i].nickname.Length - 1, 0));
						if (!int.TryParse(numStr, out playNumber) || playNumber < 1 || playNumber > _DefaultPortraits.Length) playNumber = index;
					}
					//如果用Default头像，则使用默认头像
					_Portraits[i].LoadPic(_DefaultPortraits[playNumber-1]);
				}
			}
			//如果只有一人，就清空另一个名称
			if (mTeamList.Count == 1)
			{
				_Names[1].text = string.Empty;
			}
		}
	}
}
