using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A rounder text outline than Outline's four corner copies: copies of the glyphs in a ring around them, as many as
// the outline is wide, so thick outlines stay smooth (HFTextUIHelper's outlined text styles).
public class BetterOutline : Shadow
{
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }
        List<UIVertex> verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);
        int original = verts.Count;
        float radius = Mathf.Max(Mathf.Abs(effectDistance.x), Mathf.Abs(effectDistance.y));
        int copies = Mathf.Clamp(Mathf.CeilToInt(radius) * 4, 8, 32);
        for (int i = 0; i < copies; i++)
        {
            float angle = i * Mathf.PI * 2f / copies;
            ApplyShadow(verts, effectColor, verts.Count - original, verts.Count, Mathf.Cos(angle) * effectDistance.x, Mathf.Sin(angle) * effectDistance.y);
        }
        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
    }
}
