/*
 * Places the option button at a fixed spot, moving it for the ZeroOne and StandardCricket scenes.
 * It forwards clicks to UIManager, and PlayExitAnimation moves it by 5 on y over one second.
 */
using UnityEngine;
using DRAVOVIA;

public class OptionButton : MonoBehaviour {

	void Awake () {
		transform.localPosition = new Vector3 (516, 272, 0.0f);
    string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    // The active scene's name is compared with the enum members' string forms.
    if (sceneName == CommonConstants.SceneName.ZeroOne.ToString() ||
        sceneName == CommonConstants.SceneName.StandardCricket.ToString()) {
			transform.localPosition = new Vector3(620f,325f,0f);
    }
  }

	void OnClick() {
    MonoSingleton<UIManager>.instance.OnOptionButtonClicked();
  }

  public void PlayExitAnimation(){
    iTween.MoveAdd(gameObject,iTween.Hash(
          "y",5,
          "time" , 1,
          "easetype" , iTween.EaseType.linear
    ));
  }
}
