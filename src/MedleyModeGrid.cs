/*
 * Builds the two side windows for choosing who throws first, and runs a roulette that flashes
 * between them. Awake creates doubles windows for three or more players and single windows
 * otherwise, wiring each window's button to OnClickWindow. StartRoulette alternates the First
 * highlight every 0.1 seconds and settles on a random side. It then tells MedleyReferee the
 * roulette is over, after which a window click can record the first team.
 */
using UnityEngine;
using System.Collections;

public class MedleyModeGrid : MonoBehaviour
{
    public GameObject[] singleMatchModeWindowPrefab;
    public GameObject[] doublesMatchModeWindowPrefab;
    private UIGrid mGrid;
    private int mRouletteSize; 
    // Use this for initialization
    void Awake()
    {
        mGrid = GetComponent<UIGrid>();
        // Three players also use the doubles layout, with the right window holding a single
        // player.
        if (TeldaDor.GM.GJ.PlayerCount >= 3)
        {
            CreateDoublesMatchWindow();

        }
        else
        {
            CreateSingleMatchWindow();
        }
    }
    void Start()
    {
    }

    public void PlayFrameOutAnimation()
    {

    }

    /// <summary>
    /// A call while the roulette is running sets mRouletteSize to 0, which ends the flashing at the
    /// next loop check; the final random pick still runs.
    /// </summary>
    public void SelectFirst()
    {
        if (mRouletteSize == 0)
        {
            StartCoroutine(StartRoulette());
        }
        else
        {
            mRouletteSize = 0;
        }
    }

    IEnumerator StartRoulette()
    {
        // Unity's integer Random.Range excludes the upper bound, so 10 to 24 flashes are shown,
        // lasting 1.0 to 2.4 seconds.
        mRouletteSize = Random.Range(10, 25);
        while (mRouletteSize > 0)
        {
            if (TeldaDor.GM.GJ.PlayerCount >= 3)
            {
                // Even counts light window 0 and odd counts light window 1, so the highlight swaps
                // on each tick.
                if (mRouletteSize % 2 == 0)
                {
                    mGrid.GetChild(0).GetComponent<MedleyDoublesModeWindow>().First = true;
                    mGrid.GetChild(1).GetComponent<MedleyDoublesModeWindow>().First = false;
                }
                else
                {
                    mGrid.GetChild(0).GetComponent<MedleyDoublesModeWindow>().First = false;
                    mGrid.GetChild(1).GetComponent<MedleyDoublesModeWindow>().First = true;
                }
            }
            else
            {
                if (mRouletteSize % 2 == 0)
                {
                    mGrid.GetChild(0).GetComponent<MedleySingleModeWindow>().First = true;
                    mGrid.GetChild(1).GetComponent<MedleySingleModeWindow>().First = false;
                }
                else
                {
                    mGrid.GetChild(0).GetComponent<MedleySingleModeWindow>().First = false;
                    mGrid.GetChild(1).GetComponent<MedleySingleModeWindow>().First = true;
                }
            }
            mRouletteSize--;
            yield return new WaitForSeconds(0.1f);
        }
        // The settled side comes from a fresh random number, not from where the flashing stopped:
        // an even value such as 14 picks window 0, and an odd one picks window 1.
        mRouletteSize = Random.Range(10, 25);
        if (TeldaDor.GM.GJ.PlayerCount >= 3)
        {
            if (mRouletteSize % 2 == 0)
            {
                mGrid.GetChild(0).GetComponent<MedleyDoublesModeWindow>().First = true;
                mGrid.GetChild(1).GetComponent<MedleyDoublesModeWindow>().First = false;
            }
            else
            {
                mGrid.GetChild(0).GetComponent<MedleyDoublesModeWindow>().First = false;
                mGrid.GetChild(1).GetComponent<MedleyDoublesModeWindow>().First = true;
            }
        }
        else
        {
            if (mRouletteSize % 2 == 0)
            {
                mGrid.GetChild(0).GetComponent<MedleySingleModeWindow>().First = true;
                mGrid.GetChild(1).GetComponent<MedleySingleModeWindow>().First = false;
            }
            else
            {
                mGrid.GetChild(0).GetComponent<MedleySingleModeWindow>().First = false;
                mGrid.GetChild(1).GetComponent<MedleySingleModeWindow>().First = true;
            }
        }
        // Only after this call does a click on a MedleyDoublesModeWindow record the first team.
        MonoSingleton<MedleyReferee>.instance.FinishedRoulette();
    }

    private void CreateSingleMatchWindow()
    {
        for (int i = 0; i < 2; i++)
        {
            GameObject obj = NGUITools.AddChild(gameObject, singleMatchModeWindowPrefab[i]);            
            UIButton button = obj.GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, OnClickWindow);
            MedleySingleModeWindow window = obj.GetComponent<MedleySingleModeWindow>();
            // Single windows get indexes 0 and 1 here, while doubles windows work out their own
            // player slots in their own Start.
            window.CreateWindow(i);
        }
    }

    private void CreateDoublesMatchWindow()
    {
        for (int i = 0; i < 2; i++)
        {
            GameObject obj = NGUITools.AddChild(gameObject, doublesMatchModeWindowPrefab[i]);            
            UIButton button = obj.GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, OnClickWindow);
        }
    }

    private void Create3PlayerDoublesMatchWindow()
    {
		for(int i = 0; i < 2;i++)
		{
			GameObject obj = new GameObject();
			UIButton button = new UIButton();
			switch (i)
			{
				case 0:
					obj = NGUITools.AddChild(gameObject, doublesMatchModeWindowPrefab[i]);            
					button = obj.GetComponent<UIButton>();
					EventDelegate.Add(button.onClick, OnClickWindow);
					break;
				case 1:
					obj = NGUITools.AddChild(gameObject, singleMatchModeWindowPrefab[i]);            
					button = obj.GetComponent<UIButton>();
					EventDelegate.Add(button.onClick, OnClickWindow);
					MedleySingleModeWindow window = obj.GetComponent<MedleySingleModeWindow>();
					window.CreateWindow(i);
					break;
			}
		}
    }

    /// <summary>
    /// Clears the bat-first label of the window that was not clicked. The PlayerCount above 2 test
    /// matches the doubles layout chosen in Awake.
    /// </summary>
    private void OnClickWindow()
    {
        GameObject obj = UIButton.current.gameObject;
        int index = mGrid.GetIndex(obj.transform);
        int otherIndex = 0;
        if (index == 0)
        {
            otherIndex = 1;
        }
        else
        {
            otherIndex = 0;
        }
        if (TeldaDor.GM.GJ.PlayerCount > 2)
        {
            mGrid.GetChild(otherIndex).GetComponent<MedleyDoublesModeWindow>().BatFirst = false;
        }
        else
        {
            mGrid.GetChild(otherIndex).GetComponent<MedleySingleModeWindow>().BatFirst = false;
        }
    }
}
