/*
 * One rule caption row with a title, body text and a URL-loaded image, filled from one parsed help
 * item.
 */
using UnityEngine;

namespace DRAVOVIA.Main.UI.Rule
{
	public class RuleCaption : MonoBehaviour 
	{
		public TeldaDor.NGUI.URLTexture _Tex_Img;
		public UILabel _lab_Title;
		public UILabel _lab_Content;

		public struct RuleCaptionEntity{
			public string content;
			public string title;
			public string image;
		}


		public void Init(RuleCaptionEntity data)
		{
			// The old texture is cleared first so a previous picture doesn't show while the new
			// one loads.
			_Tex_Img.Photo.mainTexture = null;

			_lab_Title.text = data.title;
			_lab_Content.text = data.content;
			_Tex_Img.LoadPic(data.image, true);
		}

	}

}
