/*
 * Draws IMGUI buttons that inject dart hits and turn controls without a board. Each hit button
 * sends a fixed message string through SendMessage to HitDartsEvent on every object in
 * targetArray. The "change" and "reverse" buttons call DartsManager.ChangePlayer and RoundReverse
 * directly. Awake fixes the player count at two.
 */
using UnityEngine;

public class TwoLineBattleTest : MonoBehaviour
{
    public GameObject[] targetArray;

    void Awake()
    {
        // Set in Awake, so it already holds when Start methods in the scene run.
        GBB.player_num = 2;
    }

    void OnGUI()
    {
        // The buttons are 50 by 20 pixels in three columns at x 0, 50 and 100, spaced every 20
        // pixels from the top. OnGUI can run several times per frame, but GUI.Button returns true
        // only for the event that completes a click, so each click sends one message.
        if (GUI.Button(new Rect(0, 0, 50, 20), "S1"))
        {
            SendMessages("2.3@");
        }
        if (GUI.Button(new Rect(0, 20, 50, 20), "D2"))
        {
            SendMessages("8.2@");
        }
        if (GUI.Button(new Rect(0, 40, 50, 20), "T3"))
        {
            SendMessages("7.0@");
        }
        if (GUI.Button(new Rect(0, 60, 50, 20), "T4"))
        {
            SendMessages("0.3@");
        }
        if (GUI.Button(new Rect(0, 80, 50, 20), "T5"))
        {
            SendMessages("5.2@");
        }
        if (GUI.Button(new Rect(0, 100, 50, 20), "6"))
        {
            SendMessages("1.3@");
        }
        if (GUI.Button(new Rect(0, 120, 50, 20), "7"))
        {
            SendMessages("11.1@");
        }
        if (GUI.Button(new Rect(0, 140, 50, 20), "8"))
        {
            SendMessages("6.5@");
        }
        if (GUI.Button(new Rect(0, 160, 50, 20), "9"))
        {
            SendMessages("9.5@");
        }
        if (GUI.Button(new Rect(0, 180, 50, 20), "10"))
        {
            SendMessages("2.2@");
        }
        if (GUI.Button(new Rect(0, 200, 50, 20), "11"))
        {
            SendMessages("7.5@");
        }

        if (GUI.Button(new Rect(50, 0, 50, 20), "12"))
        {
            SendMessages("5.5@");
        }
        if (GUI.Button(new Rect(50, 20, 50, 20), "13"))
        {
            SendMessages("0.4@");
        }
        if (GUI.Button(new Rect(50, 40, 50, 20), "14"))
        {
            SendMessages("10.5@");
        }
        if (GUI.Button(new Rect(50, 60, 50, 20), "15"))
        {
            SendMessages("3.0@");
        }
        if (GUI.Button(new Rect(50, 80, 50, 20), "16"))
        {
            SendMessages("11.5@");
        }
        if (GUI.Button(new Rect(50, 100, 50, 20), "17"))
        {
            SendMessages("10.1@");
        }
        if (GUI.Button(new Rect(50, 120, 50, 20), "18"))
        {
            SendMessages("1.6@");
        }
        if (GUI.Button(new Rect(50, 140, 50, 20), "19"))
        {
            SendMessages("6.0@");
        }
        if (GUI.Button(new Rect(50, 160, 50, 20), "20"))
        {
            SendMessages("3.4@");
        }
        if (GUI.Button(new Rect(50, 180, 50, 20), "BULL"))
        {
            SendMessages("4.0@");
        }
        if (GUI.Button(new Rect(50, 200, 50, 20), "change"))
        {
            MonoSingleton<DartsManager>.instance.ChangePlayer();
        }

        if (GUI.Button(new Rect(100, 0, 50, 20), "S-BULL"))
        {
            SendMessages("8.0@");
        }
        if (GUI.Button(new Rect(100, 20, 50, 20), "reverse"))
        {
            MonoSingleton<DartsManager>.instance.RoundReverse();
        }

    }

    /// <summary>
    /// Unity's SendMessage calls any method named HitDartsEvent on every component of each target
    /// object. With the default options, a target that has no such method logs an error. A null
    /// entry in targetArray throws.
    /// </summary>
    void SendMessages(string message)
    {
      foreach (GameObject gameObject in targetArray)
      {
        gameObject.SendMessage("HitDartsEvent", message);
      }
    }
}
