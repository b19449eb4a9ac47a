/*
 * At Awake, adds a UIUnityRenderer with the configured depth to this object, to each child and to
 * each grandchild.
 */
using UnityEngine;

/// <summary>
/// パーティクルエフェクト用のUIRenderを付与する
/// </summary>
public class UIParticleEffect : MonoBehaviour
{
    /// <summary>
    /// 付与するUIUnityRendererの描画深度
    /// </summary>
    public int depth;

    void Awake()
    {
        // 自身への設定
        AddUIUnityRenderer(gameObject);

        // 子の数だけ繰り返す(孫も)
        foreach (Transform t in transform)
        {
            AddUIUnityRenderer(t.gameObject);

            foreach (Transform pt in t)
            {
                AddUIUnityRenderer(pt.gameObject);
            }
        }
    }


    void AddUIUnityRenderer(GameObject particleObject)
    {
        var component = particleObject.AddComponent<UIUnityRenderer>();
        component.depth = depth;
    }
}
