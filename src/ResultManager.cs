/*
 * Shared holder for each mode's result arrays; OnirenScoreManager.SetResult fills
 * OnirenResultArray.
 */
using UnityEngine;

public class ResultManager : MonoSingleton<ResultManager>
{
	public OnirenResult[] OnirenResultArray { get; set; }

	public TwoLineScore[] TwoLineScoreArray { get; set; }

	public StandardCRResult[] StandardCRResultArray { get; set; }

	public HideAndSeekScore[] HideAndSeekScoreArray { get; set; }

	public override void OnInitialize()
	{
		
	}
}
