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
        if (!flipHorizontal || vh.currentVertCount == 0)
            return;
        // 以网格的水平中心为轴翻转x
        UIVertex vertex = new UIVertex();
        float min = float.MaxValue, max = float.MinValue;
        for (int i = 0; i < vh.currentVertCount; i++)
        {
            vh.PopulateUIVertex(ref vertex, i);
            min = System.Math.Min(min, vertex.position.x);
            max = System.Math.Max(max, vertex.position.x);
        }
        for (int i = 0; i < vh.currentVertCount; i++)
        {
            vh.PopulateUIVertex(ref vertex, i);
            vertex.position.x = min + max - vertex.position.x;
            vh.SetUIVertex(vertex, i);
        }
    }
}
