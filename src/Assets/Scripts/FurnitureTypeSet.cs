using System.Collections.Generic;

// A furniture slot of a room and the collections that can fill it.
[System.Serializable]
public class FurnitureTypeSet
{
    public string SetType = string.Empty;
    public List<FurnitureCollection> Collections = new List<FurnitureCollection>();
}
