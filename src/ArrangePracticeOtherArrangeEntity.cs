/*
 * Three target names of one other finish, filled by LitJson inside ArrangePracticeEntity.
 */
using UnityEngine;

public class ArrangePracticeOtherArrangeEntity
{	
	public ArrangePracticeOtherArrangeEntity ()
	{
		
	}
	
	public string target_1 { get; set; }
	public string target_2 { get; set; }
	public string target_3 { get; set; }
}
