using UnityEngine;

// The house tour (ManagerScript.Touring): the camera glides along a Catmull-Rom spline through the house template's
// tour waypoints (the build tool's camera waypoints, Template.CamPositions/CamRotations), round and round, the
// house before and then after renovation; GameManagerScript.Cancel ends it and calls Reset, so the next tour starts
// again from the first waypoint.
public class SplineController : MonoBehaviour
{
    public static SplineController S;
    const float SECONDS_PER_WAYPOINT = 3f;
    const float TOUR_FIELD_OF_VIEW = 60f;
    const float TOUR_NEAR_CLIP_PLANE = 0.1f;

    bool touring;
    float elapsed;

    void Awake()
    {
        S = this;
    }

    void Update()
    {
        if (ManagerScript.S == null || ManagerScript.S.Touring == ManagerScript.Tour.none || GameManagerScript.S == null || GameManagerScript.S.CurrentTemplate == null)
        {
            return;
        }
        Template template = GameManagerScript.S.CurrentTemplate;
        int count = Mathf.Min(template.CamPositions.Count, template.CamRotations.Count);
        if (count == 0)
        {
            return;
        }
        Camera cam = Camera.main;
        if (!touring)
        {
            touring = true;
            ManagerScript.S.CutsceneMode = true;
            cam.fieldOfView = TOUR_FIELD_OF_VIEW;
            cam.nearClipPlane = TOUR_NEAR_CLIP_PLANE;
        }
        else
        {
            elapsed += Time.deltaTime;
        }
        float t = (elapsed / SECONDS_PER_WAYPOINT) % count;
        int i = (int)t;
        float f = t - i;
        cam.transform.position = CatmullRom(template.CamPositions[(i + count - 1) % count], template.CamPositions[i],
            template.CamPositions[(i + 1) % count], template.CamPositions[(i + 2) % count], f);
        cam.transform.rotation = Quaternion.Slerp(template.CamRotations[i], template.CamRotations[(i + 1) % count], f);
    }

    static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t * t + (3f * p1 - p0 - 3f * p2 + p3) * t * t * t);
    }

    public void Reset()
    {
        touring = false;
        elapsed = 0f;
    }
}
