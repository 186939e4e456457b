/*
 * Unity component that only stores a renovation index behind a get/set property.
 */
using UnityEngine;

public class HouseRushDataStoarge : MonoBehaviour
{
	private int renovationIndex;

	public int RenovationIndex
	{
		get
		{
			return renovationIndex;
		}
		set
		{
			renovationIndex = value;
		}
	}
}
