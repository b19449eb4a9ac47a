/*
 * Demo purchase buttons. Init calls InitPurchase, and each click handler calls GM.DBM.Buy with a
 * fixed pair of numbers, from (1, 10) up to (6, 300).
 */
using UnityEngine;
using TeldaDor;

public class PurchaseDemo : MonoBehaviour {

    public void Init()
    {
        GM.DBM.InitPurchase();
    }
    public void OnPurchaseClick1()
    {
        GM.DBM.Buy(1, 10);
    }

    public void OnPurchaseClick2()
    {
        GM.DBM.Buy(2, 30);
    }

    public void OnPurchaseClick3()
    {
        GM.DBM.Buy(3, 50);
    }

    public void OnPurchaseClick4()
    {
        GM.DBM.Buy(4, 100);
    }

    public void OnPurchaseClick5()
    {
        GM.DBM.Buy(5, 200);
    }

    public void OnPurchaseClick6()
    {
        GM.DBM.Buy(6, 300);
    }
}
