/*
 * Each time its renderer is about to render, copies the render queue of the parent
 * UIInvisibleWidget's draw call onto the renderer's material. It skips silently until the widget,
 * draw call, renderer and material all exist.
 */
using UnityEngine;

public class BindRenderQueueToWidget : MonoBehaviour
{
    UIInvisibleWidget _bindTarget;
    public int renderQueue_ReadOnly = 0;
    Renderer _renderer;

    void Awake()
    {
        _bindTarget = GetComponentInParent<UIInvisibleWidget>();
        _renderer = gameObject.GetComponent<Renderer>();
    }

    void OnWillRenderObject()
    {
        if (_bindTarget == null || _bindTarget.drawCall == null || _renderer == null ||
            _renderer.material == null) return;
        renderQueue_ReadOnly = _bindTarget.drawCall.renderQueue;
        _renderer.material.renderQueue = renderQueue_ReadOnly;
    }
}
