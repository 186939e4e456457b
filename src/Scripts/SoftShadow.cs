using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A blurred drop shadow: copies of the glyphs at effectDistance, spread over a blurSpread-wide square and each
// faint enough that together they carry effectColor's alpha (HFTextUIHelper's shadowed text styles).
public class SoftShadow : Shadow
{
    public float blurSpread = 1f;
    const int SAMPLES = 3; // per axis

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }
        List<UIVertex> verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);
        int original = verts.Count;
        Color color = effectColor;
        color.a /= SAMPLES * SAMPLES;
        for (int x = 0; x < SAMPLES; x++)
        {
            for (int y = 0; y < SAMPLES; y++)
            {
                float offsetX = (x - (SAMPLES - 1) / 2f) * blurSpread;
                float offsetY = (y - (SAMPLES - 1) / 2f) * blurSpread;
                ApplyShadow(verts, color, verts.Count - original, verts.Count, effectDistance.x + offsetX, effectDistance.y + offsetY);
            }
        }
        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
    }
}
