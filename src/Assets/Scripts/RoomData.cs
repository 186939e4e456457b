using System.Collections.Generic;
using UnityEngine;

// What a template holds for one room (index 0: the exterior): floor tiles, furniture sets, structure collections,
// window/door walls, preview camera and the breakable wall.
[System.Serializable]
public class RoomData
{
    public int RoomTypeIndex = -1;
    public List<Vector3> RoomTiles = new List<Vector3>();
    public List<string> RoomTileID = new List<string>();
    public List<Quaternion> RoomTileRotation = new List<Quaternion>();
    public List<FurnitureTypeSet> Props = new List<FurnitureTypeSet>();
    public List<StructureCollection> WindowCollection = new List<StructureCollection>();
    public List<StructureCollection> DoorCollection = new List<StructureCollection>();
    public List<StructureCollection> WallCollection = new List<StructureCollection>();
    public List<StructureCollection> FloorCollection = new List<StructureCollection>();
    public List<Vector3> WindowLocations = new List<Vector3>();
    public List<Vector3> DoorLocations = new List<Vector3>();
    public Vector3 PreviewCamPos = Vector3.zero;
    public Quaternion PreviewCamRot = Quaternion.identity;
    public int BreakableWallID = -1; //index in the template's walls, -1 = none
    public string BreakableWallToID = string.Empty;
    public string BreakableWallRequiredAbilityID = string.Empty;
}
