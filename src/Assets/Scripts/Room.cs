using System.Collections.Generic;

// A room type of a template. RoomName is "WxH_CODEn" (e.g. "3x4_KT1": kitchen, BTH bathroom, BDR bedroom).
[System.Serializable]
public class Room
{
    public string RoomName = string.Empty;
    public string RoomDisplayName = string.Empty;
    public bool IsActive = true;
    public List<int> LinkedToRoom = new List<int>(); //rooms this one is part of
    public List<int> CanConvertToRoomID = new List<int>(); //by breakable-wall choice
}
