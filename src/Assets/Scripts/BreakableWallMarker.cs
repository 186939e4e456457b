/*
 * Unity component storing a wall id, connected room ids and a required id.
 */
using UnityEngine;
using System.Collections.Generic;

public class BreakableWallMarker : MonoBehaviour
{
	public int wallID = -1;
	public List<int> connectedRooms = new List<int>();
	public string requiredID = string.Empty;
}
