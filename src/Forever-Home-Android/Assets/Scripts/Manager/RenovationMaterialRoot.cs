using UnityEngine;

// On a furniture prefab whose parts are swapped piece by piece: for each staging level, the objects that level shows.
public class RenovationMaterialRoot : MonoBehaviour
{
    [System.Serializable]
    public class StagingLevel
    {
        public StagingPiece[] idList = new StagingPiece[0];
    }

    [System.Serializable]
    public class StagingPiece
    {
        public GameObject enableStaging;
    }

    public StagingLevel[] stagingIDs = new StagingLevel[0];
}
