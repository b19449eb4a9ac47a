/*
 * Singleton sprite that shows the Bluetooth connection state. Initialization places it at a
 * position chosen from the active scene's name and starts it in the off state. After that, Update
 * resets the sprite every frame from GBBleCore.Me.IsConnected.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BluetoothSymbol : MonoSingleton<BluetoothSymbol> {
	UISprite mSprite;

	public override void OnInitialize()
	{
		mSprite=GetComponent<UISprite>();
		string scene = SceneManager.GetActiveScene().name;
		// PlayerSelect, the ZeroOne and StandardCricket scenes, and all other scenes each get
		// their own fixed local position.
		if(scene == CommonConstants.SceneName.PlayerSelect.ToString()){
			transform.localPosition = new Vector3 (455, 270, 0);
		}else if(scene == CommonConstants.SceneName.ZeroOne.ToString() ||
		         scene == CommonConstants.SceneName.StandardCricket.ToString()){
			transform.localPosition = new Vector3 (545, 325, 0);
		}else{
			transform.localPosition = new Vector3 (448, 274, 0);
		}
        SetBluetoothState(false);
    }
	
	// Update is called once per frame
	void Update () {
        // Because this runs every frame, a state set through SetBluetoothState lasts only until
        // the next Update.
        if (GBBleCore.Me.IsConnected)
        {
            mSprite.spriteName = "bluetooth_symbol_on";
        }else{
            mSprite.spriteName = "bluetooth_symbol_off";
        }		
	}

    public void SetBluetoothState(bool bluetoothState)
    {
        if (bluetoothState)
        {
            mSprite.spriteName = "bluetooth_symbol_on";
        }else{
            mSprite.spriteName = "bluetooth_symbol_off";
        }
    }
}
