/*
 * An empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;
using LitJson;

public class ProkitCore : MonoBehaviour {
	public ProkitCore ()
	{
	}
}
