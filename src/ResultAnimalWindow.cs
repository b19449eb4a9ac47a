/*
 * Shows the animal chosen by GBB.animal_id, which is 1-based. For example, id 3 reads localize key
 * index 2 and sprite "animal_3_win".
 */
using UnityEngine;

public class ResultAnimalWindow : MonoBehaviour
{
	public UISprite sprite;
	public UILocalize localize;
	void Awake()
	{
		localize.key = CommonConstants.ANIMAL_LOCALIZE_ARRAY[GBB.animal_id-1];
		sprite.spriteName = "animal_"+GBB.animal_id+"_win";
	}
}
