/*
 * Turns a cricket throw key into a sound and, for bulls, T20 and over-kill, a visual effect.
 * Nothing plays when PrefsUtil.AwardMovieEnable is false. ShowEffect handles the "Close" and
 * "OverKill" keys directly and otherwise classifies the dart label returned by GetDart. Bull and
 * T20 effects prefer an effect supplied by the theme at mPosition and fall back to a prefab loaded
 * from Resources and spawned at position 0.
 */
using UnityEngine;
using System;
using DRAVOVIA.Game;

namespace DRAVOVIA.Game
{
	public class StandardCREffectController : NomalEffectControllor
	{
		/// <summary>
		/// Parent under which each over-kill prefab instance is added.
		/// </summary>
		public GameObject overkillPosition;
		public GameObject overkillEffectPrefab;
		
		/// <summary>
		/// Found by child name in Awake; Transform.Find leaves them null when no such child exists.
		/// </summary>
		protected Transform _Anchor_Center1 = null;
		protected Transform _Anchor_Center2 = null;
		protected Transform _Anchor_Center3 = null;
		
		public StandardCREffectController ()
		{
		}
		
		protected override void Awake()
		{
			base.Awake();
			_Anchor_Center1 = transform.Find("center1");
			_Anchor_Center2 = transform.Find("center2");
			_Anchor_Center3 = transform.Find("center3");
		}
		
		public override void ShowEffect(string key)
		{
			if (!PrefsUtil.AwardMovieEnable) return; 
			
			if (key.Equals("Close"))
			{
				PlayCRCloseEffect();
			}
			else if (key.Equals("OverKill")) 
			{
				PlayCROverKillEffect();
			}
			else 
			{
				// Exact labels are tested before the substring checks because "S-BULL" contains
				// "S", "D-BULL" contains "D" and "OUT" contains "T". A label that matches none of
				// the checks plays nothing.
				if(TeldaDor.GM.GJ.GetDart(key).Equals("S-BULL"))
				{
					PlayCRSBullEffect();
				}
				else if(TeldaDor.GM.GJ.GetDart(key).Equals("D-BULL"))
				{
					PlayCRDBullEffect();
				}else if(TeldaDor.GM.GJ.GetDart(key).Equals("T20")){
					PlayCRT20Effect();
				}else if(TeldaDor.GM.GJ.GetDart(key).Equals("OUT")||TeldaDor.GM.GJ.GetDart(key).Equals("-")){
					PlayCROutEffect();
				}else if(TeldaDor.GM.GJ.GetDart(key).Contains("S")){
					PlayCRSEffect();
				}else if(TeldaDor.GM.GJ.GetDart(key).Contains("D")){
					PlayCRDEffect();
				}else if(TeldaDor.GM.GJ.GetDart(key).Contains("T")){
					PlayCRTEffect();
				}
				
			}
			
		}
		
		public void PlayCRSBullEffect()
		{   
			TeldaDor.GM.Sound.PlaySE(SE.Channel.OUTER_BULL);
			
			// Only the outer bull checks the theme id first. With id 0 it goes straight to the
			// built-in prefab, while the inner bull and T20 always ask the theme.
			if ((TeldaDor.GM.DBM.GetNativeThemeId(1)) != 0)
			{
				GameObject throwAnim = TeldaDor.GM.DBM.GetNativeEffectFromTheme("sbull", ref mPosition);
				if (throwAnim != null)
				{
					SpawnEffect(throwAnim, mPosition);
					return;
				}
			}
			
			GameObject spull = Resources.Load<GameObject>("Prefabs/Animation/prkt_sbull");
			SpawnEffect(spull, 0);
		}
		
		public void PlayCRDBullEffect()
		{
			TeldaDor.GM.Sound.PlaySE(SE.Channel.INNER_BULL);
			
			GameObject dbull = TeldaDor.GM.DBM.GetNativeEffectFromTheme("dbull", ref mPosition);
			if (dbull != null)
			{
				SpawnEffect(dbull, mPosition);
				return;
			}
			
			GameObject staticEffect_double = Resources.Load<GameObject>("Prefabs/Animation/prkt_dbull");
			SpawnEffect(staticEffect_double, 0);
		}
		
		
		public void PlayCRT20Effect()
		{
			TeldaDor.GM.Sound.PlaySE(SE.Channel.CRICKET_TRIPLE);
			
			GameObject dbull = TeldaDor.GM.DBM.GetNativeEffectFromTheme("t20", ref mPosition);
			
			if (dbull != null)
			{
				SpawnEffect(dbull, mPosition);
				return;
			}
			
			GameObject staticEffect_double = Resources.Load<GameObject>("Prefabs/Animation/prkt_t20");
			SpawnEffect(staticEffect_double, 0);
		}
		
		public void PlayCROutEffect()
		{
			TeldaDor.GM.Sound.PlaySE(SE.Channel.CRICKET_OUT);
		}
		
		public void PlayCRSEffect(){
			
			TeldaDor.GM.Sound.PlaySE(SE.Channel.CRICKET_SINGLE);
		}
		
		public void PlayCRDEffect()
		{
			TeldaDor.GM.Sound.PlaySE(SE.Channel.CRICKET_DOUBLE);
		}
		
		public void PlayCRTEffect()
		{
			TeldaDor.GM.Sound.PlaySE(SE.Channel.CRICKET_TRIPLE);
		}
		
		public void PlayCROverKillEffect()
		{
			TeldaDor.GM.Sound.PlaySE(SE.Channel.OVER_KILL);
			// A new instance is added on every over-kill; this code never removes it.
			NGUITools.AddChild(overkillPosition,overkillEffectPrefab);
		}
		
		public void PlayCRCloseEffect()
		{
			TeldaDor.GM.Sound.PlaySE(SE.Channel.CRICKET_CLOSE);
		}
		
	}
}
