/*
 * Plain holder, not a MonoBehaviour, for wins, games played and a renovation index; ResetValues
 * zeroes both counters and sets the index to -3.
 */
using UnityEngine;

public class HouseRushManager
{
	private int renovationIndex;

	private int wins;

	private int gamesPlayed;

	public int GamesPlayed
	{
		get
		{
			return gamesPlayed;
		}
		set
		{
			gamesPlayed = value;
		}
	}

	public int Wins
	{
		get
		{
			return wins;
		}
		set
		{
			wins = value;
		}
	}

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

	public void ResetValues()
	{
		wins = 0;
		renovationIndex = -3;
		gamesPlayed = 0;
	}
}
