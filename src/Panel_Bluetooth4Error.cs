/*
 * An AirPanel that adds no behaviour of its own.
 */
using UnityEngine;
using TeldaDor;

public class Panel_Bluetooth4Error : AirPanel
{

    void Start()
    {

    }
}
