// Stand-in for UnityEngine.EventSystems (Unity engine): EventSystem, event data, handler interfaces, ExecuteEvents and GraphicRaycaster.
// Raycasts test the rects of raycast-target Graphics as Unity does; the host and tests press, click and drag UI through EventSystem's hooks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

    public abstract class AbstractEventData
    {
        protected bool m_Used;
        public virtual void Reset() { m_Used = false; }
        public virtual void Use() { m_Used = true; }
        public virtual bool used { get { return m_Used; } }
    }

    public class BaseEventData : AbstractEventData
    {
        readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
        public GameObject selectedObject
        {
            get { return m_EventSystem == null ? null : m_EventSystem.currentSelectedGameObject; }
            set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this); }
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public GameObject pointerEnter;
        public GameObject pointerPress;
        public GameObject rawPointerPress;
        public GameObject pointerDrag;
        public RaycastResult pointerCurrentRaycast;
        public RaycastResult pointerPressRaycast;
        public List<GameObject> hovered = new List<GameObject>();
        public bool eligibleForClick;
        public int pointerId = -1;
        public Vector2 position;
        public Vector2 delta;
        public Vector2 pressPosition;
        public float clickTime;
        public int clickCount;
        public Vector2 scrollDelta;
        public bool useDragThreshold = true;
        public bool dragging;
        public InputButton button = InputButton.Left;

        public Camera enterEventCamera { get { return pointerCurrentRaycast.module == null ? null : pointerCurrentRaycast.module.eventCamera; } }
        public Camera pressEventCamera { get { return pointerPressRaycast.module == null ? null : pointerPressRaycast.module.eventCamera; } }
        public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
        public bool IsScrolling() { return scrollDelta.sqrMagnitude > 0f; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public float distance;
        public float index;
        public int depth;
        public int sortingLayer;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
        public Vector2 screenPosition;
        public bool isValid { get { return module != null && gameObject != null; } }
        public void Clear() { this = default(RaycastResult); }
        public override string ToString() { return "Name: " + gameObject + ", module: " + module + ", depth: " + depth + ", sortingOrder: " + sortingOrder; }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            if (!(data is T t)) throw new ArgumentException(string.Format("Invalid type: {0} passed to event expecting {1}", data?.GetType(), typeof(T)));
            return t;
        }

        public static readonly EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d));
        public static readonly EventFunction<IPointerExitHandler> pointerExitHandler = (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d));
        public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
        public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
        public static readonly EventFunction<IInitializePotentialDragHandler> initializePotentialDrag = (h, d) => h.OnInitializePotentialDrag(ValidateEventData<PointerEventData>(d));
        public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, d) => h.OnBeginDrag(ValidateEventData<PointerEventData>(d));
        public static readonly EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag(ValidateEventData<PointerEventData>(d));
        public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, d) => h.OnEndDrag(ValidateEventData<PointerEventData>(d));
        public static readonly EventFunction<ISelectHandler> selectHandler = (h, d) => h.OnSelect(d);
        public static readonly EventFunction<IDeselectHandler> deselectHandler = (h, d) => h.OnDeselect(d);
        public static readonly EventFunction<ISubmitHandler> submitHandler = (h, d) => h.OnSubmit(d);
        public static readonly EventFunction<ICancelHandler> cancelHandler = (h, d) => h.OnCancel(d);

        // The components of go that take T and are active and enabled (or are not Behaviours).
        static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
        {
            if (go == null) return new List<T>();
            return go.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
        }

        // Sends the event to every handler on target; a handler's exception is logged, as Unity does. True if one existed.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = Handlers<T>(target);
            foreach (T h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }
        // Sends the event to the first object from root upwards that handles it; returns that object.
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            return null;
        }
        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler { return Handlers<T>(go).Count > 0; }
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            return null;
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
        public abstract Camera eventCamera { get; }
        public virtual int sortOrderPriority { get { return int.MinValue; } }
        public virtual int renderOrderPriority { get { return int.MinValue; } }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        static EventSystem made;
        GameObject selected;
        bool selecting;
        public GameObject firstSelectedGameObject;
        public bool sendNavigationEvents = true;
        public int pixelDragThreshold = 10;

        // The first enabled EventSystem. A scene without one gets one made on first use (Unity scenes with UI always have one).
        public static EventSystem current
        {
            get
            {
                EventSystem s = currentOrNull;
                if (s != null) return s;
                made = new GameObject("EventSystem").AddComponent<EventSystem>();
                return made;
            }
            set { if (value == null) return; systems.Remove(value); systems.Insert(0, value); }
        }
        internal static EventSystem currentOrNull
        {
            get
            {
                systems.RemoveAll(s => s == null);
                if (systems.Count > 0) return systems[0];
                return made != null ? made : null;
            }
        }

        protected override void OnEnable() { base.OnEnable(); if (!systems.Contains(this)) systems.Add(this); }
        protected override void OnDisable() { systems.Remove(this); base.OnDisable(); }

        public GameObject currentSelectedGameObject { get { return selected; } }
        public bool alreadySelecting { get { return selecting; } }
        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selecting) { Debug.LogError("Attempting to select " + selected + " while already selecting an object."); return; }
            selecting = true;
            if (selected != this.selected)
            {
                ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.deselectHandler);
                this.selected = selected;
                ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
            }
            selecting = false;
        }

        // Every active raycaster's hits, front-most first (Unity's order: overlay sorting order, canvas sorting order, draw depth, distance).
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (BaseRaycaster r in Object.FindObjectsOfType<BaseRaycaster>())
                if (r.IsActive()) r.Raycast(eventData, raycastResults);
            var ordered = raycastResults.Select((h, i) => (h, i)).OrderByDescending(p => p.h.module.sortOrderPriority)
                .ThenByDescending(p => p.h.module.renderOrderPriority).ThenByDescending(p => p.h.sortingOrder)
                .ThenByDescending(p => p.h.depth).ThenBy(p => p.h.distance).ThenBy(p => p.i).Select(p => p.h).ToList();
            raycastResults.Clear();
            raycastResults.AddRange(ordered);
        }

        // Whether the mouse (Input.mousePosition) is over a raycast-target Graphic of a canvas with a GraphicRaycaster.
        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }
        public bool IsPointerOverGameObject(int pointerId)
        {
            var hits = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition, pointerId = pointerId }, hits);
            return hits.Count > 0;
        }

        // ---- Stand-in hooks for the host and the tests (no Unity counterpart) ----

        // The front-most UI object at a screen position, or null.
        public static GameObject RaycastAt(Vector2 screenPosition)
        {
            var hits = new List<RaycastResult>();
            current.RaycastAll(new PointerEventData(current) { position = screenPosition }, hits);
            return hits.Count > 0 ? hits[0].gameObject : null;
        }

        // Taps the UI at a screen position as Unity's input module would: press, release and click on what the raycast hits.
        // Returns the object hit, or null when nothing was there.
        public static GameObject ClickAt(Vector2 screenPosition)
        {
            var hits = new List<RaycastResult>();
            current.RaycastAll(new PointerEventData(current) { position = screenPosition }, hits);
            if (hits.Count == 0) return null;
            current.Tap(hits[0], screenPosition);
            return hits[0].gameObject;
        }

        // Taps an object directly (at its rect's center): pointer down up the hierarchy, pointer up, then click when the same
        // object takes both. Inactive objects get nothing. True if a click handler received the click.
        public static bool Click(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return false;
            RaycastResult hit = HitOn(target, out Vector2 screen);
            return current.Tap(hit, screen);
        }

        // Drags from one screen position to another on target: press, potential drag, begin drag (at from), drag steps, release and end drag.
        public static void Drag(GameObject target, Vector2 from, Vector2 to, int steps = 4)
        {
            if (target == null || !target.activeInHierarchy) return;
            EventSystem es = current;
            RaycastResult hit = HitOn(target, out _);
            hit.screenPosition = from;
            var e = new PointerEventData(es) { position = from, pressPosition = from, eligibleForClick = true, clickTime = Time.unscaledTime, pointerPressRaycast = hit, pointerCurrentRaycast = hit };
            es.Press(e, target);
            e.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(target);
            if (e.pointerDrag != null) ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.initializePotentialDrag);
            if (e.pointerDrag != null)
            {
                ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.beginDragHandler);
                e.dragging = true;
                if (e.pointerPress != e.pointerDrag)
                {
                    ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
                    e.eligibleForClick = false; e.pointerPress = null; e.rawPointerPress = null;
                }
            }
            for (int i = 1; i <= Math.Max(1, steps); i++)
            {
                Vector2 p = Vector2.Lerp(from, to, i / (float)Math.Max(1, steps));
                e.delta = p - e.position;
                e.position = p;
                if (e.dragging) ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.dragHandler);
            }
            es.Release(e, target);
        }

        static RaycastResult HitOn(GameObject target, out Vector2 screen)
        {
            Canvas canvas = null;
            for (Transform t = target.transform; t != null && canvas == null; t = t.parent)
                foreach (Canvas c in t.GetComponents<Canvas>()) if (c.isActiveAndEnabled) { canvas = c; break; }
            if (canvas != null) canvas.rootCanvas.DriveRoot();
            BaseRaycaster module = canvas == null ? null : canvas.GetComponent<GraphicRaycaster>();
            Camera cam = module != null ? module.eventCamera : null;
            Vector3 world = target.transform.position;
            if (target.transform is RectTransform rt) world = rt.TransformPoint(rt.rect.center);
            screen = RectTransformUtility.WorldToScreenPoint(cam, world);
            return new RaycastResult { gameObject = target, module = module, screenPosition = screen, worldPosition = world, sortingOrder = canvas == null ? 0 : canvas.sortingOrder };
        }

        bool Tap(RaycastResult hit, Vector2 screen)
        {
            var e = new PointerEventData(this) { position = screen, pressPosition = screen, eligibleForClick = true, clickCount = 1, clickTime = Time.unscaledTime, pointerPressRaycast = hit, pointerCurrentRaycast = hit };
            Press(e, hit.gameObject);
            return Release(e, hit.gameObject);
        }

        void Press(PointerEventData e, GameObject over)
        {
            e.pointerEnter = over;
            for (Transform t = over.transform; t != null; t = t.parent) { ExecuteEvents.Execute(t.gameObject, e, ExecuteEvents.pointerEnterHandler); e.hovered.Add(t.gameObject); }
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(over) != selected) SetSelectedGameObject(null, e);
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(over, e, ExecuteEvents.pointerDownHandler);
            if (pressed == null) pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            e.pointerPress = pressed;
            e.rawPointerPress = over;
        }

        bool Release(PointerEventData e, GameObject over)
        {
            ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
            bool clicked = false;
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (e.pointerPress != null && e.pointerPress == clickHandler && e.eligibleForClick)
                clicked = ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerClickHandler);
            if (e.pointerDrag != null && e.dragging) ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.endDragHandler);
            e.dragging = false; e.pointerPress = null; e.rawPointerPress = null; e.pointerDrag = null;
            foreach (GameObject h in e.hovered.ToList()) ExecuteEvents.Execute(h, e, ExecuteEvents.pointerExitHandler);
            e.hovered.Clear();
            e.pointerEnter = null;
            return clicked;
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects { None, TwoD, ThreeD, All }
        public bool ignoreReversedGraphics = true;
        public BlockingObjects blockingObjects = BlockingObjects.None;

        Canvas canvas { get { return GetComponent<Canvas>(); } }

        public override Camera eventCamera
        {
            get
            {
                Canvas c = canvas;
                if (c == null || c.renderMode == RenderMode.ScreenSpaceOverlay || (c.renderMode == RenderMode.ScreenSpaceCamera && c.worldCamera == null)) return null;
                return c.worldCamera != null ? c.worldCamera : Camera.main;
            }
        }
        public override int sortOrderPriority { get { Canvas c = canvas; return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? c.sortingOrder : base.sortOrderPriority; } }
        public override int renderOrderPriority { get { Canvas c = canvas; return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? 0 : base.renderOrderPriority; } }

        // Hits the raycast-target Graphics drawn by this canvas whose rect contains the point, front-most (last drawn) first.
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas c = canvas;
            if (c == null || !c.isActiveAndEnabled) return;
            c.rootCanvas.DriveRoot();
            Camera cam = eventCamera;
            Vector2 pos = eventData.position;
            Vector3 forward = cam == null ? Vector3.forward : cam.transform.forward;
            var drawn = new List<Graphic>();
            Collect(c.transform, drawn);
            var hits = new List<RaycastResult>();
            for (int i = drawn.Count - 1; i >= 0; i--)
            {
                Graphic g = drawn[i];
                if (!g.raycastTarget || !g.isActiveAndEnabled || g.canvas != c || g.canvasRenderer.cull) continue;
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, pos, cam) || !g.Raycast(pos, cam)) continue;
                if (ignoreReversedGraphics && Vector3.Dot(forward, g.transform.rotation * Vector3.forward) <= 0f) continue;
                float distance = 0f;
                if (cam != null)
                {
                    distance = Vector3.Dot(g.transform.position - cam.transform.position, forward);
                    if (distance < 0f) continue;
                }
                RectTransformUtility.ScreenPointToWorldPointInRectangle(g.rectTransform, pos, cam, out Vector3 world);
                hits.Add(new RaycastResult
                {
                    gameObject = g.gameObject, module = this, distance = distance, screenPosition = pos, worldPosition = world,
                    worldNormal = -(g.transform.rotation * Vector3.forward), index = resultAppendList.Count + hits.Count, depth = i,
                    sortingLayer = c.sortingLayerID, sortingOrder = c.sortingOrder
                });
            }
            resultAppendList.AddRange(hits);
        }

        // The Graphics under t in drawing order (parents before children, siblings in order), active objects only.
        static void Collect(Transform t, List<Graphic> into)
        {
            if (!t.gameObject.activeInHierarchy) return;
            into.AddRange(t.GetComponents<Graphic>());
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), into);
        }
    }
}
