/*
 * UI Image that can mirror itself. Setting FlipHorizontal marks the vertices dirty only when the
 * value really changes. On the rebuild, each vertex x the base Image produced is negated, so a
 * vertex at x 40 ends up at -40.
 */
using UnityEngine;
using UnityEngine.UI;

// 可水平翻转的Image（对话框立绘的#reverseX）
public class ReverseImage : Image
{
    private bool flipHorizontal = false;

    public bool FlipHorizontal
    {
        get { return flipHorizontal; }
        set
        {
            if (flipHorizontal == value)
                return;
            flipHorizontal = value;
            SetVerticesDirty();
        }
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        base.OnPopulateMesh(vh);
        if (!flipHorizontal)
            return;
        // 网格以中心为轴点，翻转x
        UIVertex vertex = new UIVertex();
        for (int i = 0; i < vh.currentVertCount; i++)
        {
            vh.PopulateUIVertex(ref vertex, i);
            vertex.position.x = -vertex.position.x;
            vh.SetUIVertex(vertex, i);
        }
    }
}
