/*
 * On the macOS editor only, re-resolves every child renderer's material shaders by name via
 * Shader.Find, reassigning each material the shader found under its own shader's name.
 */
using UnityEngine;

public class ReApplyShaders : MonoBehaviour
{
    public Renderer[] renderers;
    public Material[] materials;
    public string[] shaders;
    void Awake()
    {
        renderers = GetComponentsInChildren<Renderer>();
    }
    void Start()
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
            return;
        foreach (Renderer r in renderers)
        {
            // Reading Renderer.materials gives this renderer its own material instances, so the
            // shader changes do not touch shared assets.
            materials = r.materials;
            shaders = new string[materials.Length];
            for (int i = 0; i < materials.Length; i++)
                shaders[i] = materials[i].shader.name;
            for (int i = 0; i < materials.Length; i++)
                materials[i].shader = Shader.Find(shaders[i]);
        }
    }
}
