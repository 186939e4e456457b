using System.Collections.Generic;
using UnityEngine;

// A house template, saved by the build tool (GridSystemScript.SaveTemplate) and rebuilt by GameManagerScript.LoadTemplate.
// Rooms[0] holds the exterior; RoomTypes[i] is the type of Rooms[i + 1]. Walls are parallel lists.
[System.Serializable]
public class Template
{
    public string HouseName = string.Empty;
    public string Style = string.Empty;
    public int LotType = 0;
    public int LotPrice = 0;
    public Vector2 MinMaxStartingRenovations = new Vector2(0, 0);
    public List<Vector3> CamPositions = new List<Vector3>();
    public List<Quaternion> CamRotations = new List<Quaternion>();
    public List<RoomData> Rooms = new List<RoomData>();
    public List<Room> RoomTypes = new List<Room>();
    public List<Vector3> WallLocations = new List<Vector3>(); //grid x, grid y, height
    public List<Quaternion> WallRotations = new List<Quaternion>();
    public List<string> WallID = new List<string>();
    public List<Vector4> WallConnectedRooms = new List<Vector4>(); //room + 1 on each side, 0 = outside

    // The style under the name the house scene reads it by.
    public string SytleName
    {
        get { return Style; }
    }
}
