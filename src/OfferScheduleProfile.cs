/*
 * Declares an empty class holding nothing beyond a parameterless constructor.
 */
using UnityEngine;

public class OfferScheduleProfile 
{
	public OfferScheduleProfile()
	{

	}
}
