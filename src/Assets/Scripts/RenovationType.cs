using UnityEngine;

// On every renovatable prefab (furniture, walls, floors): what it is, what unlocks it, and which room/set/collection
// of the loaded house it stands for.
public class RenovationType : MonoBehaviour
{
    public enum Size { Small, Medium, Large, XLarge }

    public string ID = string.Empty;
    public string requiredUnlockedID = string.Empty;
    public string RenoCapabilityString = string.Empty;
    public string BaseMaterial = string.Empty;
    public Size size = Size.Small;
    public bool piecemeal = false;
    public bool replaceFirst = false;
    public int costCurrency = 0;
    public Vector3 RoomSetCollection = Vector3.zero;
}
