// Stand-in for UnityEngine.UIVertex, UnityEngine.UI.VertexHelper and the mesh effects (BaseMeshEffect, Shadow, Outline) (Unity engine): real vertex and index lists, no drawing.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0;
        public Vector2 uv1;
        public Vector2 uv2;
        public Vector2 uv3;

        public static UIVertex simpleVert = new UIVertex
        {
            position = Vector3.zero, normal = Vector3.back, tangent = new Vector4(1f, 0f, 0f, -1f),
            color = new Color32(255, 255, 255, 255), uv0 = Vector2.zero, uv1 = Vector2.zero, uv2 = Vector2.zero, uv3 = Vector2.zero
        };
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        public VertexHelper() { }
        public int currentVertCount { get { return verts.Count; } }
        public int currentIndexCount { get { return indices.Count; } }
        public void Clear() { verts.Clear(); indices.Clear(); }
        public void Dispose() { Clear(); }

        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = verts[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { verts[i] = vertex; }

        public void AddVert(UIVertex v) { verts.Add(v); }
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) { AddVert(position, color, uv0, Vector2.zero, Vector3.back, new Vector4(1f, 0f, 0f, -1f)); }
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0, Vector2 uv1, Vector3 normal, Vector4 tangent)
        {
            verts.Add(new UIVertex { position = position, color = color, uv0 = uv0, uv1 = uv1, normal = normal, tangent = tangent });
        }
        public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }

        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = currentVertCount;
            for (int i = 0; i < 4; i++) AddVert(verts[i]);
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }
        // Adds vertices and indices as given (the indices are not offset), as Unity does.
        public void AddUIVertexStream(List<UIVertex> verts, List<int> indices)
        {
            if (verts != null) this.verts.AddRange(verts);
            if (indices != null) this.indices.AddRange(indices);
        }
        // Adds a triangle list: every three vertices make a triangle.
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            if (verts == null) return;
            int start = currentVertCount;
            this.verts.AddRange(verts);
            for (int i = 0; i < verts.Count; i++) indices.Add(start + i);
        }
        // Fills the stream with one vertex per index (a triangle list).
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices) stream.Add(verts[i]);
        }
    }

    public interface IMeshModifier { void ModifyMesh(VertexHelper verts); }
    public interface IMaterialModifier { Material GetModifiedMaterial(Material baseMaterial); }

    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        Graphic graphicField;
        protected Graphic graphic { get { if (graphicField == null) graphicField = GetComponent<Graphic>(); return graphicField; } }

        protected override void OnEnable() { base.OnEnable(); if (graphic != null) graphic.SetVerticesDirty(); }
        protected override void OnDisable() { if (graphic != null) graphic.SetVerticesDirty(); base.OnDisable(); }
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        Color effectColorField = new Color(0f, 0f, 0f, 0.5f);
        Vector2 effectDistanceField = new Vector2(1f, -1f);
        bool useGraphicAlphaField = true;
        const float MaxEffectDistance = 600f;

        public Color effectColor { get { return effectColorField; } set { effectColorField = value; if (graphic != null) graphic.SetVerticesDirty(); } }
        public Vector2 effectDistance
        {
            get { return effectDistanceField; }
            set
            {
                value.x = Mathf.Clamp(value.x, -MaxEffectDistance, MaxEffectDistance);
                value.y = Mathf.Clamp(value.y, -MaxEffectDistance, MaxEffectDistance);
                if (effectDistanceField == value) return;
                effectDistanceField = value;
                if (graphic != null) graphic.SetVerticesDirty();
            }
        }
        public bool useGraphicAlpha { get { return useGraphicAlphaField; } set { useGraphicAlphaField = value; if (graphic != null) graphic.SetVerticesDirty(); } }

        // Appends a copy of verts[start..end) moved by (x, y) in the shadow color; the copies are drawn first (Unity's order).
        protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; ++i)
            {
                UIVertex vt = verts[i];
                verts.Add(vt);
                Vector3 v = vt.position; v.x += x; v.y += y; vt.position = v;
                Color32 c = color;
                if (useGraphicAlphaField) c.a = (byte)((c.a * verts[i].color.a) / 255);
                vt.color = c;
                verts[i] = vt;
            }
        }
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y) { ApplyShadowZeroAlloc(verts, color, start, end, x, y); }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var output = new List<UIVertex>();
            vh.GetUIVertexStream(output);
            ApplyShadow(output, effectColor, 0, output.Count, effectDistance.x, effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(output);
        }
    }

    public class Outline : Shadow
    {
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            int start = 0, end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x, effectDistance.y);
            start = end; end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x, -effectDistance.y);
            start = end; end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x, effectDistance.y);
            start = end; end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x, -effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }
    }
}
