/*
 * Keeps one SpriteStudio animal object at a time and plays its animations. CreateAnimalSSObject
 * destroys any earlier instance and instantiates Resources prefab Prefabs/AnimalSSPJ/Animal_<id>.
 * PlayAnimation starts a coroutine that finds the parts root under the first child's first child
 * and plays the chosen clip. After each play it assigns the AnimationEnd field as the play-end
 * callback and records the clip in nowPlayAnimationType, which _AnimationEndCallBack logs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimalSSPJController : MonoSingleton<AnimalSSPJController> {

	/// <summary>
	/// Each value is cast to int and used as the clip index in AnimationPlay, so the member order
	/// must match the clip order.
	/// </summary>
	public enum AnimalAnimations
	{
		Anger,
		Crying,
		Happy,
		Nomal,
		Trouble,
	}
	public AnimalAnimations nowPlayAnimationType;

	public Library_SpriteStudio.FunctionCallBackPlayEnd AnimationEnd;

	GameObject _animalSSObject;
	Script_SpriteStudio_PartsRoot sspr;
	public GameObject CreateAnimalSSObject(int animalID){

		if (_animalSSObject != null) {
			GameObject.Destroy (_animalSSObject);
		}
    // An id of 0 throws only after the previous animal has already been destroyed.
    if (animalID == 0) {
      throw new System.Exception("アニマルIDが入力されていません : GBB.animal_id = " + animalID );
    }
    string sspjPath = "Prefabs/AnimalSSPJ/Animal_" + animalID;
		_animalSSObject = Instantiate (Resources.Load(sspjPath)) as GameObject;
		return _animalSSObject;
	}

	public void PlayAnimation(AnimalAnimations animType,int playCount){
		StartCoroutine (_PlayAnimation (animType, playCount));
	}

	IEnumerator _PlayAnimation(AnimalAnimations animType,int playCount){
    // The parts root is looked up once, after a 0.01-second wait, and cached in sspr for later
    // plays.
    if (sspr == null) {
      yield return new WaitForSeconds (0.01f);
      sspr = _animalSSObject.transform.GetChild (0).transform.GetChild (0).GetComponent<Script_SpriteStudio_PartsRoot> ();
		}
		sspr.AnimationPlay ((int)animType, playCount, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);
		nowPlayAnimationType = animType;
		SetAnimationEndCallBack (AnimationEnd);
	}


	public void SetAnimationEndCallBack(Library_SpriteStudio.FunctionCallBackPlayEnd callback){
		sspr.FunctionPlayEnd = callback;
	}

	public bool _AnimationEndCallBack(GameObject ob){
		Log.i("アニマルアニメーション終了。");
		Log.i ("AnimalAnimationType = " + nowPlayAnimationType);
		return true;
	}

	public void DestroyAnimal(){


		GameObject.Destroy (_animalSSObject);
		_animalSSObject = null;
	}
}
