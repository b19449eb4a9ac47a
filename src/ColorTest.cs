/*
 * Samples the screen color under the pointer, shows it as a swatch tint and an RGB hex label, and
 * moves a selector marker to the pointer's spot on a target panel. The Picker coroutine does the
 * sampling and writes the result into the public color field, which ClickColorPicker also reads.
 */
using UnityEngine;
using System.Collections;

public class ColorTest : MonoBehaviour {
	public UITexture image;
	public UITexture outputImage;
	public UILabel imagelabel;
	public UITexture Selecter;
	public Camera _camera;
	public GameObject _targetPanel;
	public Color color = new Color();

	void Start () 
	{
		// This local shadows the field, so the public color keeps its initial value until a pick
		// runs.
		Color color = Color.white;
		imagelabel.text = ColorUtility.ToHtmlStringRGB (color);
		outputImage.color = color;
		Selecter.transform.localPosition = new Vector2 (-131f, 328f);
	}

	

	public void ClickColorPicker()
	{
		// Picker pauses until the end of the frame. The two lines after this therefore show the
		// color from the previous pick, and the coroutine overwrites them once it resumes.
		StartCoroutine (Picker ());
		Color color =this.color;
		outputImage.color = color;
		imagelabel.text =  ColorUtility.ToHtmlStringRGB (color);
	}

	IEnumerator Picker()
	{
		Vector3 targetPos = Input.mousePosition;
		float X = targetPos.x;
		float Y = targetPos.y;
		Texture2D tex = null;
		
		tex = new Texture2D (1, 1, TextureFormat.RGB24, false);
		// ReadPixels copies from the current render target, so waiting until rendering finishes
		// makes it read the fully drawn frame.
		yield return new WaitForEndOfFrame ();
		tex.ReadPixels (new Rect (X, Y, 1, 1), 0, 0);
		
		// Converts screen to world through _camera, then into the panel's local space, so the
		// marker lands under the pointer whatever the panel's offset or scale.
		Vector3 mouseWorldPos =  _camera.ScreenToWorldPoint ( Input.mousePosition );
		Vector3 selecterPos = _targetPanel.transform.InverseTransformPoint (mouseWorldPos);
		Selecter.transform.localPosition = new Vector2 (selecterPos.x, selecterPos.y);
		color = tex.GetPixel (1, 1);
		outputImage.color = color;
		imagelabel.text = ColorUtility.ToHtmlStringRGB (color);
	}

	/// <summary>
	/// Runs the same steps as Picker but without the end-of-frame wait. It updates only the field
	/// and the marker, not the swatch or the label.
	/// </summary>
	private void PickUpColor()
	{
		Vector3 targetPos = Input.mousePosition;
		float X = targetPos.x;
		float Y = targetPos.y;
		Texture2D tex = null;
		
		tex = new Texture2D (1, 1, TextureFormat.RGB24, false);
		tex.ReadPixels (new Rect (X, Y, 1, 1), 0, 0);
		
		Vector3 mouseWorldPos =  _camera.ScreenToWorldPoint ( Input.mousePosition );
		Vector3 selecterPos = _targetPanel.transform.InverseTransformPoint (mouseWorldPos);
		Selecter.transform.localPosition = new Vector2 (selecterPos.x, selecterPos.y);
		color = tex.GetPixel (1, 1);
	}



}
