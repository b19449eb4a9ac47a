/*
 * Unity component whose Start method is empty, so it adds no behavior.
 */
using UnityEngine;

namespace DRAVOVIA.Online.Game
{
    /// <summary>
    /// 01計分框
    /// </summary>
    public class Point_Container : MonoBehaviour
    {
        private void Start()
        {

        }
    }
}
