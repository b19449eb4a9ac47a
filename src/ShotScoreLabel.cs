/*
 * Writes the same score text to several labels and hides them for the first half second after they
 * appear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShotScoreLabel : MonoBehaviour {
	
	public UILabel[] scoreLabelArray;


    IEnumerator Start()
    {
        // The labels are disabled first so the score stays hidden until the 0.5 second wait ends.
        foreach (var item in scoreLabelArray)
        {
            item.enabled = false;
        }
        yield return new WaitForSeconds(.5f);
        foreach (var item in scoreLabelArray)
        {
            item.enabled = true;
        }
    }

    public string text 
	{
		set 
		{
			foreach (UILabel item in scoreLabelArray)
			{
				item.text = value;
			}
		}
	}

	/// <summary>
	/// Reads only the first label, relying on the text setter having kept all labels equal. An
	/// empty array throws.
	/// </summary>
	public int Length
	{
		get
		{
			UILabel label = scoreLabelArray[0];
			string text = label.text;
			return text.Length;
		}

	}

}
