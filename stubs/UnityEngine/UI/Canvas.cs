// Stand-in for UnityEngine.Canvas, CanvasGroup, CanvasRenderer and RectTransformUtility (Unity engine): canvas state, root canvas sizing and screen/rect math.
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

    public sealed class Canvas : Behaviour
    {
        float scale = 1f;
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public int sortingOrder;
        public bool overrideSorting;
        public Camera worldCamera;
        public float planeDistance = 100f;
        public float referencePixelsPerUnit = 100f;
        public bool pixelPerfect;
        public string sortingLayerName = "Default";
        public int sortingLayerID;

        // The nearest enabled canvas above this one, if any.
        Canvas ParentCanvas()
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
                foreach (Canvas c in t.GetComponents<Canvas>()) if (c.isActiveAndEnabled) return c;
            return null;
        }
        public bool isRootCanvas { get { return ParentCanvas() == null; } }
        public Canvas rootCanvas { get { Canvas c = this; for (Canvas p = ParentCanvas(); p != null; p = p.ParentCanvas()) c = p; return c; } }

        // A root canvas's factor is the one its CanvasScaler computes; nested canvases use their root's.
        public float scaleFactor
        {
            get
            {
                Canvas root = rootCanvas;
                if (root != this) return root.scaleFactor;
                CanvasScaler s = GetComponent<CanvasScaler>();
                return s != null && s.enabled ? s.ComputeScaleFactor(this) : scale;
            }
            set { if (isRootCanvas) scale = Mathf.Max(0.01f, value); }
        }

        public Rect pixelRect
        {
            get
            {
                if (renderMode == RenderMode.ScreenSpaceCamera && worldCamera != null) return worldCamera.pixelRect;
                return new Rect(0f, 0f, Screen.width, Screen.height);
            }
        }

        // Unity drives a root screen-space canvas's RectTransform: it covers the screen (or camera) at the current scale factor.
        internal void DriveRoot()
        {
            if (!isRootCanvas || renderMode == RenderMode.WorldSpace || !(transform is RectTransform rt)) return;
            float f = scaleFactor;
            Rect px = pixelRect;
            rt.anchorMin = Vector2.zero; rt.anchorMax = Vector2.zero; rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(px.width / f, px.height / f);
            Camera cam = renderMode == RenderMode.ScreenSpaceCamera ? worldCamera : null;
            if (cam == null)
            {
                rt.rotation = Quaternion.identity;
                rt.localScale = new Vector3(f, f, f);
                rt.position = new Vector3(px.width / 2f, px.height / 2f, 0f);
                return;
            }
            float worldHeight = cam.orthographic ? 2f * cam.orthographicSize : 2f * planeDistance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            float s = px.height > 0f ? worldHeight * f / px.height : 1f;
            rt.rotation = cam.transform.rotation;
            rt.localScale = new Vector3(s, s, s);
            rt.position = cam.transform.position + cam.transform.forward * planeDistance;
        }

        public static void ForceUpdateCanvases()
        {
            foreach (Canvas c in Object.FindObjectsOfType<Canvas>().ToList()) c.DriveRoot();
        }
    }

    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        float alphaField = 1f;
        public float alpha { get { return alphaField; } set { alphaField = Mathf.Clamp01(value); } }
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return blocksRaycasts; }
    }

    // Holds the color and alpha that UI tweens (CrossFadeColor/CrossFadeAlpha) drive; draws nothing.
    public sealed class CanvasRenderer : Component
    {
        Color colorField = Color.white;
        public bool cull;
        public bool hasMoved;
        public void SetColor(Color color) { colorField = color; }
        public Color GetColor() { return colorField; }
        public void SetAlpha(float alpha) { colorField.a = alpha; }
        public float GetAlpha() { return colorField.a; }
        public void Clear() { }
    }

    public static class RectTransformUtility
    {
        // With no camera (a screen space overlay canvas) world space is screen space.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
        public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
        {
            if (cam != null) return cam.ScreenPointToRay(screenPos);
            return new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
        }
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Ray ray = ScreenPointToRay(cam, screenPoint);
            Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
            if (!plane.Raycast(ray, out float dist)) return false;
            worldPoint = ray.GetPoint(dist);
            return true;
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) { return RectangleContainsScreenPoint(rect, screenPoint, null); }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local) && rect.rect.Contains(local);
        }
    }
}
