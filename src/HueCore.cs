/*
 * Declares an empty class HueCore with no fields or methods.
 */
using BestHTTP;
using UnityEngine;
using System.Net.Sockets;
using UnityEngine.Networking;

public class HueCore
{
}
