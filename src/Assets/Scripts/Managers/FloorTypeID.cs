using UnityEngine;

// On every floor tile prefab: the tile's ID, by which templates name it and AssetManager finds it.
public class FloorTypeID : MonoBehaviour
{
    public string id = string.Empty;
}
