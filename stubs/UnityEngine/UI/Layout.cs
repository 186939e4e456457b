// Stand-in for UnityEngine.UI's layout components (LayoutElement, layout groups, ContentSizeFitter) and CanvasScaler (Unity engine):
// the layout components hold their settings only (no automatic layout); CanvasScaler computes the root canvas's scale factor as Unity does.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout;
        public float minWidth = -1f;
        public float minHeight = -1f;
        public float preferredWidth = -1f;
        public float preferredHeight = -1f;
        public float flexibleWidth = -1f;
        public float flexibleHeight = -1f;
        public int layoutPriority = 1;
    }

    [DisallowMultipleComponent]
    public abstract class LayoutGroup : UIBehaviour
    {
        public TextAnchor childAlignment = TextAnchor.UpperLeft;
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
        public bool childForceExpandWidth = true;
        public bool childForceExpandHeight = true;
        public bool childControlWidth = true;
        public bool childControlHeight = true;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft, UpperRight, LowerLeft, LowerRight }
        public enum Axis { Horizontal, Vertical }
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public Corner startCorner = Corner.UpperLeft;
        public Axis startAxis = Axis.Horizontal;
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing = Vector2.zero;
        public Constraint constraint = Constraint.Flexible;
        int constraintCountField = 2;
        public int constraintCount { get { return constraintCountField; } set { constraintCountField = Mathf.Max(1, value); } }
    }

    [DisallowMultipleComponent]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit = FitMode.Unconstrained;
        public FitMode verticalFit = FitMode.Unconstrained;
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }

    [RequireComponent(typeof(Canvas))]
    [ExecuteInEditMode]
    [DisallowMultipleComponent]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
        public enum Unit { Centimeters, Millimeters, Inches, Points, Picas }

        public ScaleMode uiScaleMode = ScaleMode.ConstantPixelSize;
        public float referencePixelsPerUnit = 100f;
        float scaleFactorField = 1f;
        public float scaleFactor { get { return scaleFactorField; } set { scaleFactorField = Mathf.Max(0.01f, value); } }
        public Vector2 referenceResolution = new Vector2(800f, 600f);
        public ScreenMatchMode screenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        float matchField;
        public float matchWidthOrHeight { get { return matchField; } set { matchField = Mathf.Clamp01(value); } }
        public Unit physicalUnit = Unit.Points;
        public float fallbackScreenDPI = 96f;
        public float defaultSpriteDPI = 96f;
        public float dynamicPixelsPerUnit = 1f;

        // The canvas scale factor for the current Screen, by Unity's formulas.
        internal float ComputeScaleFactor(Canvas canvas)
        {
            if (canvas.renderMode == RenderMode.WorldSpace) return dynamicPixelsPerUnit;
            switch (uiScaleMode)
            {
                case ScaleMode.ScaleWithScreenSize:
                {
                    if (referenceResolution.x <= 0f || referenceResolution.y <= 0f || Screen.width <= 0 || Screen.height <= 0) return 1f;
                    float w = Screen.width / referenceResolution.x, h = Screen.height / referenceResolution.y;
                    switch (screenMatchMode)
                    {
                        case ScreenMatchMode.Expand: return Mathf.Min(w, h);
                        case ScreenMatchMode.Shrink: return Mathf.Max(w, h);
                        default: return Mathf.Pow(2f, Mathf.Lerp(Mathf.Log(w, 2f), Mathf.Log(h, 2f), matchField));
                    }
                }
                case ScaleMode.ConstantPhysicalSize:
                {
                    float dpi = Screen.dpi > 0f ? Screen.dpi : fallbackScreenDPI;
                    float target = 1f;
                    switch (physicalUnit)
                    {
                        case Unit.Centimeters: target = 2.54f; break;
                        case Unit.Millimeters: target = 25.4f; break;
                        case Unit.Inches: target = 1f; break;
                        case Unit.Points: target = 72f; break;
                        case Unit.Picas: target = 6f; break;
                    }
                    return dpi / target;
                }
                default: return scaleFactorField;
            }
        }

        protected virtual void Handle()
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isRootCanvas) return;
            canvas.scaleFactor = ComputeScaleFactor(canvas);
            canvas.referencePixelsPerUnit = referencePixelsPerUnit;
            canvas.DriveRoot();
        }
        protected override void OnEnable() { base.OnEnable(); Handle(); }
        protected virtual void Update() { Handle(); }
        protected override void OnDisable()
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas != null) { canvas.scaleFactor = 1f; canvas.referencePixelsPerUnit = 100f; }
            base.OnDisable();
        }
    }
}
