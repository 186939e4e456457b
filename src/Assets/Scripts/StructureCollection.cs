// One choice of window, door, wall or floor for a room: the structure's asset ID ("" = none).
[System.Serializable]
public class StructureCollection
{
    public string CollectionName = string.Empty;
    public string StructureIndex = string.Empty;
    public float RenovationModifier = 0;
}
