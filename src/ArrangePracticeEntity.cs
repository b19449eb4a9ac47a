/*
 * Record looked up by score, mapped by LitJson from JSON keys that match these property names.
 */
using UnityEngine;

public class ArrangePracticeEntity
{
	public ArrangePracticeEntity ()
	{
		
	}
		
	public int score { get; set; }
	public string about_master_out { get; set; }
	public string about_double_out { get; set; }
	public ArrangePracticeOtherArrangeEntity[] other_arranges { get; set; }
}
