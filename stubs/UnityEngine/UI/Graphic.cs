// Stand-in for UnityEngine.UI's UIBehaviour, Graphic, MaskableGraphic, Image and Text, and UnityEngine.Sprites.DataUtility (Unity engine):
// they hold their state; colour tweens (CrossFadeAlpha/CrossFadeColor) run on the CanvasRenderer; meshes are only built on request.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        // Prefabs are never active, as in Unity.
        public virtual bool IsActive() { return isActiveAndEnabled && !EngineHost.IsPrefab(gameObject); }
        public bool IsDestroyed() { return this == null; }
        protected virtual void OnRectTransformDimensionsChange() { }
        protected virtual void OnTransformParentChanged() { }
        protected virtual void OnCanvasGroupChanged() { }
        protected virtual void OnCanvasHierarchyChanged() { }
    }
}

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        Coroutine colorTween;

        // Set when the mesh or material would be rebuilt by Unity's canvas update; GenerateMesh clears the first.
        public bool verticesDirty { get; private set; } = true;
        public bool materialDirty { get; private set; } = true;

        public virtual Color color { get { return m_Color; } set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        // The nearest active and enabled Canvas in the parents (or on this object).
        public Canvas canvas
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    foreach (Canvas c in t.GetComponents<Canvas>()) if (c.isActiveAndEnabled) return c;
                return null;
            }
        }
        public CanvasRenderer canvasRenderer
        {
            get { CanvasRenderer r = GetComponent<CanvasRenderer>(); return r != null ? r : gameObject.AddComponent<CanvasRenderer>(); }
        }

        public virtual Material defaultMaterial { get { return null; } }
        public virtual Material material { get { return m_Material != null ? m_Material : defaultMaterial; } set { if (m_Material == value) return; m_Material = value; SetMaterialDirty(); } }
        public virtual Material materialForRendering
        {
            get
            {
                Material m = material;
                foreach (IMaterialModifier mod in GetComponents<IMaterialModifier>()) m = mod.GetModifiedMaterial(m);
                return m;
            }
        }
        public virtual Texture mainTexture { get { return null; } }

        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { if (IsActive()) verticesDirty = true; }
        public virtual void SetMaterialDirty() { if (IsActive()) materialDirty = true; }
        public virtual void SetNativeSize() { }

        protected override void OnEnable() { base.OnEnable(); SetAllDirty(); }
        protected override void OnDisable() { base.OnDisable(); }

        // Unity's default mesh: one quad over the rect in the graphic's color.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        // Stand-in hook: builds the mesh as Unity's canvas update would (OnPopulateMesh, then every IMeshModifier on the object).
        public VertexHelper GenerateMesh()
        {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (IMeshModifier m in GetComponents<IMeshModifier>()) m.ModifyMesh(vh);
            verticesDirty = false;
            return vh;
        }

        // Unity's hit test after the rect test: CanvasGroups (and other ICanvasRaycastFilters) up the hierarchy may block it.
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return false;
            bool ignoreParentGroups = false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (Component c in t.GetComponents<Component>())
                {
                    if (c is Canvas cv && cv.overrideSorting) stop = true;
                    if (!(c is ICanvasRaycastFilter filter) || (c is Behaviour b && !b.enabled)) continue;
                    if (c is CanvasGroup g)
                    {
                        if (ignoreParentGroups) continue;
                        if (g.ignoreParentGroups) ignoreParentGroups = true;
                    }
                    if (!filter.IsRaycastLocationValid(sp, eventCamera)) return false;
                }
                if (stop) break;
            }
            return true;
        }

        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CrossFadeColor(new Color(1f, 1f, 1f, alpha), duration, ignoreTimeScale, true, false);
        }
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
        }
        // Tweens the CanvasRenderer's color (not Graphic.color), as Unity does; inactive objects jump to the end value.
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            if (!useRGB && !useAlpha) return;
            CanvasRenderer r = canvasRenderer;
            if (colorTween != null) { StopCoroutine(colorTween); colorTween = null; }
            Color start = r.GetColor();
            if (start.Equals(targetColor)) return;
            if (!gameObject.activeInHierarchy || EngineHost.IsPrefab(gameObject)) { r.SetColor(Mix(start, targetColor, 1f, useAlpha, useRGB)); return; }
            colorTween = StartCoroutine(Tween(r, start, targetColor, duration, ignoreTimeScale, useAlpha, useRGB));
        }
        static Color Mix(Color from, Color to, float t, bool useAlpha, bool useRGB)
        {
            Color c = Color.Lerp(from, to, t);
            if (!useRGB) { c.r = from.r; c.g = from.g; c.b = from.b; }
            if (!useAlpha) c.a = from.a;
            return c;
        }
        IEnumerator Tween(CanvasRenderer r, Color from, Color to, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                r.SetColor(Mix(from, to, Mathf.Clamp01(elapsed / duration), useAlpha, useRGB));
                yield return null;
            }
            r.SetColor(Mix(from, to, 1f, useAlpha, useRGB));
            colorTween = null;
        }
    }

    public abstract class MaskableGraphic : Graphic, IMaterialModifier
    {
        [SerializeField] bool m_Maskable = true;
        public bool maskable { get { return m_Maskable; } set { if (m_Maskable == value) return; m_Maskable = value; SetMaterialDirty(); } }
        public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }
        public virtual void RecalculateClipping() { }
        public virtual void RecalculateMasking() { }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        Sprite m_OverrideSprite;
        [SerializeField] float m_FillAmount = 1f;
        [SerializeField] bool m_PreserveAspect;

        public Sprite sprite { get { return m_Sprite; } set { if (m_Sprite == value) return; m_Sprite = value; SetAllDirty(); } }
        public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; } set { if (m_OverrideSprite == value) return; m_OverrideSprite = value; SetAllDirty(); } }
        public float fillAmount { get { return m_FillAmount; } set { value = Mathf.Clamp01(value); if (m_FillAmount == value) return; m_FillAmount = value; SetVerticesDirty(); } }
        public bool preserveAspect { get { return m_PreserveAspect; } set { if (m_PreserveAspect == value) return; m_PreserveAspect = value; SetVerticesDirty(); } }
        public override Texture mainTexture { get { Sprite s = overrideSprite; return s == null ? null : s.texture; } }
        public override void SetNativeSize()
        {
            Sprite s = overrideSprite;
            if (s == null) return;
            rectTransform.sizeDelta = s.rect.size;
            SetAllDirty();
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        [SerializeField] Font m_Font = Font.Arial;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] bool m_BestFit;
        [SerializeField] int m_MinSize = 10;
        [SerializeField] int m_MaxSize = 40;
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] bool m_RichText = true;
        [SerializeField] float m_LineSpacing = 1f;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (string.IsNullOrEmpty(value)) { if (string.IsNullOrEmpty(m_Text)) return; m_Text = ""; SetVerticesDirty(); }
                else if (m_Text != value) { m_Text = value; SetVerticesDirty(); SetLayoutDirty(); }
            }
        }
        public Font font { get { return m_Font; } set { if (m_Font == value) return; m_Font = value; SetAllDirty(); } }
        public int fontSize { get { return m_FontSize; } set { if (m_FontSize == value) return; m_FontSize = value; SetVerticesDirty(); } }
        public FontStyle fontStyle { get { return m_FontStyle; } set { if (m_FontStyle == value) return; m_FontStyle = value; SetVerticesDirty(); } }
        public bool resizeTextForBestFit { get { return m_BestFit; } set { if (m_BestFit == value) return; m_BestFit = value; SetVerticesDirty(); } }
        public int resizeTextMinSize { get { return m_MinSize; } set { if (m_MinSize == value) return; m_MinSize = value; SetVerticesDirty(); } }
        public int resizeTextMaxSize { get { return m_MaxSize; } set { if (m_MaxSize == value) return; m_MaxSize = value; SetVerticesDirty(); } }
        public TextAnchor alignment { get { return m_Alignment; } set { if (m_Alignment == value) return; m_Alignment = value; SetVerticesDirty(); } }
        public bool supportRichText { get { return m_RichText; } set { if (m_RichText == value) return; m_RichText = value; SetVerticesDirty(); } }
        public float lineSpacing { get { return m_LineSpacing; } set { if (m_LineSpacing == value) return; m_LineSpacing = value; SetVerticesDirty(); } }
        public override Texture mainTexture { get { return null; } }
    }
}

namespace UnityEngine.Sprites
{
    public static class DataUtility
    {
        // The sprite's rect in its texture as (xMin, yMin, xMax, yMax) UVs.
        public static Vector4 GetOuterUV(Sprite sprite)
        {
            if (sprite == null) return Vector4.zero;
            Texture t = sprite.texture;
            if (t == null || t.width <= 0 || t.height <= 0) return new Vector4(0f, 0f, 1f, 1f);
            Rect r = sprite.textureRect;
            return new Vector4(r.xMin / t.width, r.yMin / t.height, r.xMax / t.width, r.yMax / t.height);
        }
    }
}
