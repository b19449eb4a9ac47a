/*
 * Shows a player's destroyed count as fire markers. SetSpiderList clears every marker and then
 * adds one copy of the Fire prefab to each of the first Count positions. Clear walks eight
 * positions, so Fireposition needs at least eight entries, and Count must stay within the array
 * length.
 */
using TeldaDor;
using static TeldaDor.GM;
using UnityEngine;

public class SpiderList : MonoBehaviour
{
    public GameObject[] Fireposition;
    private GameObject mFire;
    public GameObject Fire;
    void Start()
    {
        mFire = Fire;
        Clear();
    }

    public void Clear()
    {
        for (int i = 0; i < 8; i++)
        {
            foreach (Transform t in Fireposition[i].transform)
            {
                Destroy(t.gameObject);
            }
        }
    }
    public void SetSpiderList(int Count)
    {
        Clear();
        for (int i = 0; i < Count; i++)
        {
            NGUITools.AddChild(Fireposition[i], mFire);
        }
    }
}
