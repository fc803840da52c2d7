/*
 * Each rendered frame passes through a material built once from curShader, with no parameters set.
 */
using UnityEngine;

// 闪光屏幕特效：相机渲染时经过curShader的材质
public class FlashEffect : MonoBehaviour
{
    public Shader curShader;
    private Material material;

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (material == null)
            material = new Material(curShader);
        Graphics.Blit(src, dest, material);
    }
}
