// Stand-in for UnityEngine.UI.ScrollRect (Unity engine): normalized positions held in [0, 1] and applied to the content's
// position when the content is larger than the viewport (Unity's formula); dragging moves the content; no inertia.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        public MovementType movementType = MovementType.Elastic;
        public float elasticity = 0.1f;
        public bool inertia = true;
        public float decelerationRate = 0.135f;
        public float scrollSensitivity = 1f;
        Vector2 normalized = new Vector2(0f, 1f);
        Vector2 velocityField;
        bool dragging;
        Vector2 pointerStart, contentStart;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public Vector2 velocity { get { return velocityField; } set { velocityField = value; } }
        protected RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }
        public void StopMovement() { velocityField = Vector2.zero; }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                Vector2 old = normalizedPosition;
                SetNormalized(value.x, 0); SetNormalized(value.y, 1);
                if (normalizedPosition != old) m_OnValueChanged.Invoke(normalizedPosition);
            }
        }
        public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalizedAndNotify(value, 0); } }
        public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalizedAndNotify(value, 1); } }

        // The content's extent along an axis in the viewport's space, and how much of it the viewport hides.
        bool Measure(int axis, out float contentMin, out float viewMin, out float hidden)
        {
            contentMin = viewMin = hidden = 0f;
            if (m_Content == null) return false;
            RectTransform view = viewRect;
            Rect vr = view.rect;
            viewMin = axis == 0 ? vr.xMin : vr.yMin;
            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            float min = float.MaxValue, max = float.MinValue;
            foreach (Vector3 c in corners)
            {
                Vector3 p = view.InverseTransformPoint(c);
                float v = axis == 0 ? p.x : p.y;
                min = Mathf.Min(min, v); max = Mathf.Max(max, v);
            }
            contentMin = min;
            hidden = (max - min) - (axis == 0 ? vr.width : vr.height);
            return true;
        }

        float GetNormalized(int axis)
        {
            if (Measure(axis, out float contentMin, out float viewMin, out float hidden) && hidden > 0.001f) return (viewMin - contentMin) / hidden;
            return normalized[axis];
        }
        void SetNormalized(float value, int axis)
        {
            value = Mathf.Clamp01(value);
            normalized[axis] = value;
            if (!Measure(axis, out float contentMin, out float viewMin, out float hidden) || hidden <= 0.001f) return;
            float delta = (viewMin - value * hidden) - contentMin;
            Vector2 ap = m_Content.anchoredPosition;
            if (axis == 0) ap.x += delta; else ap.y += delta;
            m_Content.anchoredPosition = ap;
        }
        void SetNormalizedAndNotify(float value, int axis)
        {
            Vector2 old = normalizedPosition;
            SetNormalized(value, axis);
            if (normalizedPosition != old) m_OnValueChanged.Invoke(normalizedPosition);
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) velocityField = Vector2.zero; }
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out pointerStart)) return;
            contentStart = m_Content.anchoredPosition;
            dragging = true;
        }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out Vector2 local)) return;
            Vector2 old = normalizedPosition;
            Vector2 pos = contentStart + (local - pointerStart);
            Vector2 current = m_Content.anchoredPosition;
            if (!m_Horizontal) pos.x = current.x;
            if (!m_Vertical) pos.y = current.y;
            m_Content.anchoredPosition = pos;
            for (int axis = 0; axis < 2; axis++)
            {
                if (!Measure(axis, out float contentMin, out float viewMin, out float hidden) || hidden <= 0.001f) continue;
                float v = (viewMin - contentMin) / hidden;
                if (movementType == MovementType.Unrestricted) normalized[axis] = Mathf.Clamp01(v);
                else SetNormalized(v, axis);
            }
            if (normalizedPosition != old) m_OnValueChanged.Invoke(normalizedPosition);
        }
        public virtual void OnEndDrag(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) dragging = false; }
        protected override void OnDisable() { dragging = false; velocityField = Vector2.zero; base.OnDisable(); }
    }
}
