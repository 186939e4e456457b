using UnityEngine;

// On every wall prefab: for each of its 4 wallpaper sides, the room it faces (room + 1, 0 = outside),
// the direction it faces, and its renderers. Children: [0] front, [1] back, "extension", "ghost".
public class Wall : MonoBehaviour
{
    public enum WallFace { north, south, east, west }

    public int[] ConnectedRooms = new int[4];
    public WallFace[] wallpaperFacing = new WallFace[4];
    public MeshRenderer[] Wallpaper = new MeshRenderer[0];
    public MeshRenderer[] WallpaperHalf = new MeshRenderer[0];

    public int[] connectedRooms
    {
        get { return ConnectedRooms; }
        set { ConnectedRooms = value; }
    }

    public MeshRenderer[] wallpaperHalf
    {
        get { return WallpaperHalf; }
        set { WallpaperHalf = value; }
    }
}
