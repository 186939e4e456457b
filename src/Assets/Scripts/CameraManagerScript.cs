using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's camera: the camera manager the tutorial already has, under the name the game calls, with its singleton and the build tool's waypoint fly-through.
/// </summary>
public class CameraManagerScript : TutorialCameraManagerScript
{
    public static CameraManagerScript S;

    void Awake()
    {
        S = this;
    }

    // A camera move ended: the view button that the move turned off (GameUIScript.ToggleViewPanel, GameManagerScript.MoveCameraBetweenFloors) is on again.
    public new void UpdateCamera()
    {
        bool moving = IsAutoMove;
        base.UpdateCamera();
        if (moving && !IsAutoMove && GameUIScript.S != null)
        {
            GameUIScript.S.HideViewButtons(false);
        }
    }

    public void FlyThrough(List<Vector3> positions, List<Quaternion> rotations)
    {
        StopAllCoroutines();
        StartCoroutine(FlyThroughWaypoints(positions, rotations));
    }

    IEnumerator FlyThroughWaypoints(List<Vector3> positions, List<Quaternion> rotations)
    {
        Transform cam = Camera.main.transform;
        for (int i = 0; i < positions.Count; ++i)
        {
            Vector3 fromPos = cam.position;
            Quaternion fromRot = cam.rotation;
            for (float t = 0; t < autoMoveTime; t += Time.deltaTime)
            {
                cam.position = Vector3.Lerp(fromPos, positions[i], t / autoMoveTime);
                cam.rotation = Quaternion.Lerp(fromRot, rotations[i], t / autoMoveTime);
                yield return null;
            }
            cam.position = positions[i];
            cam.rotation = rotations[i];
        }
    }
}
