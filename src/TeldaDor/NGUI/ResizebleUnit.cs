/*
 * Sets its UIWidget width to _SizeProportion of the nearest parent UIPanel's width, e.g. 1000 ×
 * 0.8 = 800. This runs once in Awake by default, and every frame when _ResizeOnUpdate is set.
 */
using UnityEngine;

namespace TeldaDor.NGUI
{
    public class ResizebleUnit : MonoBehaviour
    {
        public bool _ResizeOnUpdate = false;
        public bool _ResizeOnAwake = true;
        public float _SizeProportion = 0.8f;

        void Awake()
        {
            if (_ResizeOnAwake)
            {
                Resize();
            }
        }

        void Update()
        {
            OnUpdate();
        }

        void OnUpdate()
        {
            if (_ResizeOnUpdate)
            {
                Resize();
            }
        }

        public void Resize()
        {
            UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
            UIWidget w = GetComponent<UIWidget>();
            // The product is truncated, so 0.8 of 999 gives 799.
            w.width = (int)( panel.width * _SizeProportion);
        }

        public void Resize(float delay)
        {
            Invoke("Resize", delay);
        }
    }
}
