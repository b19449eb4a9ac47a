/*
 * Marker display like Board, but it takes a raw child index instead of an enum value. It can also
 * fade the board texture and every marker texture together.
 */
using UnityEngine;

public class CricketCountUp_Target : MonoBehaviour {
	 
	public GameObject[] targetPoint;
	public Transform targetPointTransform;
    public UITexture _Board;
	

	void Start () {
	}

    public void ShowTargetPoint( int targetarea )
    {
        ShowChild( targetarea );
    }
   
    void ShowChild( int index )
    {
        for ( int i = 0; i<targetPointTransform.childCount; i++ )
        {
            GameObject obj = targetPointTransform.GetChild(i).gameObject;
            if ( i==index )
            {
                obj.SetActive( true );
            } else {
                obj.SetActive( false );
            }
        }
        
    }
    
    public void HideAllChild()
    {
    	foreach ( Transform target in targetPointTransform )
        {
         	target.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the same alpha on _Board and on each child's UITexture, so every child under
    /// targetPointTransform must carry a UITexture.
    /// </summary>
    public void AllChildAlphaChange(float mAlpha)
    {
        _Board.alpha = mAlpha;
        foreach(Transform target in targetPointTransform)
        target.GetComponent<UITexture>().alpha = mAlpha;
    }
}
