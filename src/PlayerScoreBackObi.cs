/*
 * Places the back panel at local y -237, or at -277 in the ZeroOne and StandardCricket scenes. It
 * then slides the panel in from local y -400 over 0.2 seconds with a linear ease.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerScoreBackObi : MonoBehaviour {

	// Use this for initialization
	void Start () {

		var sceneName = SceneManager.GetActiveScene().name;
		transform.localPosition = new Vector3(0f,-237f,0f);
		if(sceneName == CommonConstants.SceneName.ZeroOne.ToString() || sceneName == CommonConstants.SceneName.StandardCricket.ToString()){
			transform.localPosition = new Vector3(0f,-277f,0f);
		}
		iTween.MoveFrom(
			gameObject,
			iTween.Hash(
				"Y", -400,
				"time", 0.2f,
				"islocal", true,
				"easetype", iTween.EaseType.linear
			)
		);

	}

}
