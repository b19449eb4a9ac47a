/*
 * Builds two side-by-side match windows: for two or fewer players they are instantiated from a
 * prefab, otherwise the two assigned doubles windows are used. The windows slide in from the sides
 * and back out. A roulette flickers the First flag between them, then settles on one and reports
 * to the Referee singleton. Every step reaches the windows through the grid as children 0 and 1.
 */
using UnityEngine;
using System.Collections;

public class MatchModeGrid : MonoBehaviour
{
	public GameObject singleMatchModeWindowPrefab;
	public GameObject[] doublesMatchModeWindowPrefab;
	
	UIGrid mGrid;
	/// <summary>
	/// Serves as both the roulette countdown and its running flag, where 0 means idle.
	/// </summary>
	int mRouletteSize;

	void Awake()
	{
		mGrid = GetComponent<UIGrid>();
		
		if (GBB.player_num > 2)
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
		// MoveFrom starts child 0 at local x -300 and child 1 at x 300 and eases each back to its
		// laid-out position over 0.5 s.
		for ( int i = 0; i < 2; i++ )
		{
			float x = 0;
			if ( i == 0 )
			{
				x = -300;
			}
			else
			{
				x = 300;
			}
			
			GameObject obj = mGrid.GetChild(i).gameObject;
			iTween.MoveFrom(obj, iTween.Hash(
				"x", x, 
				"time", 0.5f, 
				"easetype", iTween.EaseType.easeOutBack, 
				"islocal", true
				));
		}
	}

	public void PlayFrameOutAnimation()
	{
		// Mirrors Start: each window moves out to its side over 0.3 s.
		for ( int i = 0; i < 2; i++ )
		{
			float x = 0;
			if ( i == 0 )
			{
				x = -300;
			}
			else
			{
				x = 300;
			}
			
			GameObject obj = mGrid.GetChild(i).gameObject;
			iTween.MoveTo(obj, iTween.Hash(
				"x", x, 
				"time", 0.3f, 
				"easetype", iTween.EaseType.easeInBack, 
				"islocal", true
				));
		}
	}

	// ロレット
	public void SelectFirst()
	{
		// Zeroing the counter during a run ends the while loop at its next check, and the final
		// random pick still happens. The finished coroutine leaves the counter nonzero, so the
		// next call only resets it and the call after that starts a new roulette.
		if ( mRouletteSize == 0 )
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
		// Random.Range with ints excludes the max, giving 10 to 24 steps of 0.1 s each, or 1.0 to
		// 2.4 s.
		mRouletteSize = Random.Range(10, 25);
		Log.i(mRouletteSize);
		
		while ( mRouletteSize > 0 )
		{
			if (GBB.player_num > 2)
			{
				// An even count marks the left window and an odd count marks the right, so the
				// mark alternates on every step.
				if ( mRouletteSize % 2 == 0 )
				{
					mGrid.GetChild(0).GetComponent<DoublesMatchModeWindow>().First = true;
					mGrid.GetChild(1).GetComponent<DoublesMatchModeWindow>().First = false;
				}
				else
				{
					mGrid.GetChild(0).GetComponent<DoublesMatchModeWindow>().First = false;
					mGrid.GetChild(1).GetComponent<DoublesMatchModeWindow>().First = true;
				}
			}
			else
			{
				if ( mRouletteSize % 2 == 0 )
				{
					mGrid.GetChild(0).GetComponent<SingleMatchModeWindow>().First = true;
					mGrid.GetChild(1).GetComponent<SingleMatchModeWindow>().First = false;
				}
				else
				{
					mGrid.GetChild(0).GetComponent<SingleMatchModeWindow>().First = false;
					mGrid.GetChild(1).GetComponent<SingleMatchModeWindow>().First = true;
				}
			}
			
			mRouletteSize--;
			
			yield return new WaitForSeconds(0.1f);
		}
		
		// The winner comes from a fresh random number, not from where the flicker stopped; even
		// means the left window goes first.
		mRouletteSize = Random.Range(10, 25);
		bool leftFirst = mRouletteSize % 2 == 0;
		if (GBB.player_num > 2)
		{
			mGrid.GetChild(0).GetComponent<DoublesMatchModeWindow>().First = leftFirst;
			mGrid.GetChild(1).GetComponent<DoublesMatchModeWindow>().First = !leftFirst;
		}
		else
		{
			mGrid.GetChild(0).GetComponent<SingleMatchModeWindow>().First = leftFirst;
			mGrid.GetChild(1).GetComponent<SingleMatchModeWindow>().First = !leftFirst;
		}
		
		MonoSingleton<Referee>.instance.FinishedRoulette();
	}

	void CreateSingleMatchWindow()
	{
		for (int i = 0; i < 2; i++ )
		{ 
			// Each instantiated window is given OnClickWindow as a click handler and its own index
			// 0 or 1.
			GameObject obj = NGUITools.AddChild(gameObject, singleMatchModeWindowPrefab);
			
			UIButton btn = obj.GetComponent<UIButton>();
			EventDelegate.Add(btn.onClick, OnClickWindow);
			
			SingleMatchModeWindow wMatchWindow = obj.GetComponent<SingleMatchModeWindow>();
			wMatchWindow.CreateWindow(i);
		}
	}

	void CreateDoublesMatchWindow()
	{
		for ( int i = 0; i < 2; i++ )
		{
			// The doubles windows are used as assigned rather than instantiated.
			GameObject obj = doublesMatchModeWindowPrefab[i];

			UIButton btn = obj.GetComponent<UIButton>();
			EventDelegate.Add(btn.onClick, OnClickWindow);
		}
	}

	void OnClickWindow()
	{
		// UIButton.current is the button whose onClick is firing, and its grid index picks the
		// other window as 1 - index.
		GameObject obj = UIButton.current.gameObject;
		
		int index = mGrid.GetIndex(obj.transform);
		int indexNeg = 0;

		if ( index == 0 )
		{
			indexNeg = 1;
		}
		else
		{
			indexNeg = 0;
		}
		
		// Only doubles windows change here: the window that was not clicked gets BatFirst false.
		if (GBB.player_num > 2)
		{
			mGrid.GetChild(indexNeg).GetComponent<DoublesMatchModeWindow>().BatFirst = false;
		}
		
	}
}
