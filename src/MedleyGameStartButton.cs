/*
 * A start button that can be pressed by touch or by a board hit reported as "BTN@". Depending on
 * MedleyManager.Final, it starts either a regular medley game or the final one.
 */
using UnityEngine;
using TeldaDor;
public class MedleyGameStartButton : MonoBehaviour
{
    bool clicked;

    // Use this for initialization
    void Awake()
    {
        transform.localPosition = new Vector3(0, -111, 0);
        Hide();
		GetComponent<Collider>().enabled = false;
		
    }

    void OnEnable()
    {
        // Board hits are only listened for while the button is active, so a hidden button ignores
        // them.
        GM.GJ.hitTargetSetEvent += OnHitBoard;
    }
    
    void OnDisable()
    {
        GM.GJ.hitTargetSetEvent -= OnHitBoard;
    }
    
    
    
    
    public void Show()
    {
        clicked = false;
        gameObject.SetActive(true);
		GetComponent<Collider>().enabled = true;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
    void OnHitBoard(string key)
    {
        if (key != "BTN@")
            return;
        OnClick();
    }
    void OnClick()
    {
        // Repeat presses are ignored until Show resets the flag, so a touch and a board hit
        // together start the game only once.
        if (clicked)
            return;
        clicked = true;
		if (MonoSingleton<MedleyManager>.instance.Final)
        {
			GetComponentInParent<MedleyMatchModeUIManager>().OnFinalGameStartButtonClicked();
		}
        else
        {
            GetComponentInParent<MedleyMatchModeUIManager>().OnGameStartButtonClicked();
        }

    }

	public void PlayFrameOutAnimation()
	{
		iTween.MoveTo(gameObject,iTween.Hash("y",-400,"islocal",true,"time",0.3f,"easetype",iTween.EaseType.easeInBack));
	}
}
