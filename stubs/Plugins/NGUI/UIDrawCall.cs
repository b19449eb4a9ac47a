// Stand-in for NGUI's UIDrawCall: the batch a panel draws its widgets in; keeps its render queue.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public int renderQueue;
}
