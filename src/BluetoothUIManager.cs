/*
 * Each call loads a Bluetooth dialog prefab from Resources and adds a new instance of it as a
 * child of this manager's object.
 */
using UnityEngine;

public class BluetoothUIManager : UIManager {

    public void TopShowConnectedDialog()
    {
        var defaultConfirm = Resources.Load<GameObject>(@"Prefabs/GUI/Dialog/BluetoothAction2");
        NGUITools.AddChild(gameObject, defaultConfirm);
    }

    public void TopShowDisconnectedDialog()
    {
        var defaultConfirm = Resources.Load<GameObject>(@"Prefabs/GUI/Dialog/BluetoothActionOff");
        NGUITools.AddChild(gameObject, defaultConfirm);
    }

}
