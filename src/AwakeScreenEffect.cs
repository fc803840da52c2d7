/*
 * Camera image effect that builds a material from shader once, then blits every frame through it
 * with progress as _Progress.
 */
using UnityEngine;

// 睁眼屏幕特效：progress从0（全黑）到1（完全睁开）
public class AwakeScreenEffect : MonoBehaviour
{
    public Shader shader;
    public float progress = 0;
    private Material material;

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (material == null)
            material = new Material(shader);
        material.SetFloat("_Progress", progress);
        Graphics.Blit(src, dest, material);
    }
}
