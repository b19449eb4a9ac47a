/*
 * A singleton cork button that hides itself on initialization and, once shown, stays unpressable
 * until UpdateState enables it; PlayFrameOutAnimation slides it down off screen.
 */
using UnityEngine;
using TeldaDor;
namespace DRAVOVIA { namespace PlayerSelect { namespace UI
{

public class MedleyCorkButton : MonoSingleton<MedleyCorkButton>
{
	public override void OnInitialize()
	{
		gameObject.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		GetComponent<Collider>().enabled = false;
	}

	/// <summary>
	/// Enables the collider and white tint only when GBB.player_num is 2 or more; below that the
	/// button stays gray and cannot be pressed.
	/// </summary>
	public void UpdateState()
	{
		if(GBB.player_num >= 2)
		{
			GetComponent<Collider>().enabled = true;
			GetComponent<UITexture>().color = Color.white;
		}
		else
		{
			GetComponent<Collider>().enabled = false;
			GetComponent<UITexture>().color = Color.gray;
		}
	}

	void OnClick()
	{
		
	}

	public void PlayFrameOutAnimation()
	{
		iTween.MoveTo(gameObject,iTween.Hash("y",-400,"islocal",true,"time",0.3f,"easetype",iTween.EaseType.easeInBack));
	}
}

}}} // end of namespace
