/*
 * Holds references to a room's four walls, floor and furniture objects.
 */
using UnityEngine;

public class TutorialRoomHelper : MonoBehaviour 
{
	public GameObject NorthWall;
	public GameObject SouthWall;
	public GameObject WestWall;
	public GameObject EastWall;
	public GameObject Floor;
	public GameObject Furniture;
}
