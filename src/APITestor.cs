/*
 * A debug button runs Calculate and logs Order. Calculate always sets Order to 51: the counter
 * starts at 1 and rises once per pass, so at i == 50 it holds 51.
 */
using UnityEngine;

public class APITestor : MonoBehaviour
{
	void Start () 
    {
	}

    int Order { get; set; }

	void OnGUI()
    {
        if (GUI.Button(new Rect(50, 50, 100, 50), "Fire"))
        {
            Calculate();
            Log.i(Order);
        }
    }

    public void Calculate()
    {
        var fuck = 1;
        for (int i = 0; i < 100; i++)
        {
            if (i == 50) Order = fuck;
            fuck++;
        }
    }
}
