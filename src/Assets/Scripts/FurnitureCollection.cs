using UnityEngine;

// One choice for a furniture set: the piece's asset ID ("" = none), where it stands (grid x, grid y, height) and how it turns.
[System.Serializable]
public class FurnitureCollection
{
    public string CollectionName = string.Empty;
    public string FurnitureIndex = string.Empty;
    public Vector3 FurnitureLocation = Vector3.zero;
    public Quaternion FurnitureRotation = Quaternion.identity;
    public float RenovationModifier = 0;

    public FurnitureCollection() { }

    public FurnitureCollection(FurnitureCollection other)
    {
        CollectionName = other.CollectionName;
        FurnitureIndex = other.FurnitureIndex;
        FurnitureLocation = other.FurnitureLocation;
        FurnitureRotation = other.FurnitureRotation;
        RenovationModifier = other.RenovationModifier;
    }
}
