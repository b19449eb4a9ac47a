/*
 * Shows one game's rules from a help JSON file cached on the device. OpenWith hides the old
 * captions, then checks a cached copy's MD5 against the server and either reuses it or downloads
 * it again. With no cached copy it downloads straight away. LoadHelpFile then fills the title, the
 * description and the caption slots for the current language. Delete runs on every open so
 * captions from a previous rule don't stay on screen.
 */
using System;
using TeldaDor;
using UnityEngine;

namespace DRAVOVIA.Main.UI.Rule
{
	public class Panel_New_Rules : AirPanel 
	{
		public UIGrid _Grid;

		public UIScrollView _ScrollView;

		public UILabel _lab_GameName;

		public UILabel _lab_GameDescription;

		/// <summary>
		/// Pre-made caption slots, filled in order, one per JSON item. The array must have at least
		/// as many slots as the longest items list.
		/// </summary>
		public RuleCaption[] _Pre_Caption;

		public override void Open ()
		{
			base.Open (); 

			Delete ();
		}

		public override void OpenWith (object info)
		{
			base.OpenWith (info);

			Delete ();


			string name = ( string )info;

			string rolePath = GM.DBM.FormerPath( "help" );
			// The help folder is created first so there is somewhere to write the cached file.
			if( !System.IO.Directory.Exists( rolePath ) )
			{
				System.IO.Directory.CreateDirectory( rolePath );
			}
			
			rolePath = GM.DBM.FormerPath( "help/" + name + ".txt" );
			if(System.IO.File.Exists(rolePath))
			{
				// Registered before the request is sent. The handler unregisters itself on its
				// first reply, so it serves only this request.
				GM.NM.UserNet.Reg_GetFileMD5( data =>
				                             {
				                             	GM.NM.UserNet.UnReg_GetFileMD5(null);
				                             	
				                             	string same = data[ "md5" ].ToString();
				                             	
				                             	string localMD5 = MoMoUtils.GetMD5HashFromFile(rolePath);
				                             	// Matching hashes reuse the cached text. Any
				                             	// mismatch downloads the file again over the same
				                             	// path.
				                             	if(same.Equals(localMD5))
				                             	{
				                             		Log.i("same md5!!");
				                             		LoadHelpFile(System.IO.File.ReadAllText(rolePath));
				                             		
				                             	}
				                             	else
				                             	{
				                             		Log.i("wrong md5");
				                             		DownloadHelpFile(name,rolePath);
				                             	}				                             	

				                             }, false );
				                             
				                             GM.NM.UserNet.GetFileMD5(NetManager.HELP_HOST + "/assets/help/"+name+".txt");
			}
			else
			{
				//之前没有下载过文件，则需要下载
				DownloadHelpFile(name,rolePath);
			}

		}

		void DownloadHelpFile(string name,string path)
		{
			// Streams the server file into the cache path and parses it once it has been written.
			GM.NM.CallNetByStream( "/assets/help/" + name + ".txt",path,
			                      data =>
			                      {
				LoadHelpFile(System.IO.File.ReadAllText(path));
			},
			                      null, 5, 60 );
		}

		void LoadHelpFile(string data)
		{
			// Falls back to English whenever the language name is not a top-level key of the JSON.
			LitJson.JsonData tOrgData = LitJson.JsonMapper.ToObject(data);

			string tLanguage = GM.DBM.Language;

			if(!((System.Collections.IDictionary)tOrgData).Contains(tLanguage))
			{
				tLanguage = "English";
				Log.i("not contains language");
			}

			// Only the chosen language object is used from here on. It must contain title, remark
			// and items.
			tOrgData = tOrgData[tLanguage];

			_lab_GameName.text = tOrgData ["title"].ToString();
			_lab_GameDescription.text = tOrgData ["remark"].ToString();

			LitJson.JsonData items = tOrgData["items"];
			// Items are serialized again and mapped to caption entities through their content,
			// title and image fields.
			Rule.RuleCaption.RuleCaptionEntity[] entitys = LitJson.JsonMapper.ToObject<Rule.RuleCaption.RuleCaptionEntity[]> (items.ToJson());
			
			for(int i =0;i < entitys.Length; i++)
			{
				_Pre_Caption[i].gameObject.SetActive(true);
				_Pre_Caption[i].gameObject.GetComponent<Rule.RuleCaption>().Init(entitys[i]);
			}
			
			// Asks the grid to lay out the newly activated slots.
			_Grid.repositionNow = true;
			
			_ScrollView.MoveToTop();
		}

		public void Delete()
		{
			// Deactivates every child of the grid, which means every caption slot, ready for the
			// next load.
			foreach (Transform t in _Grid.GetChildList())
			{
				t.gameObject.SetActive(false);
			}

		}
	}








}
