/*
 * Holds an achievement id and its integer reward, and converts it to and from a WyrmTale JSON
 * object under the keys "ID" and "R". WriteJSON fills in that object only when the shared cloud
 * storage type is OriginalJSON.
 */
using UnityEngine;

public class AchievementReward
{
	string id = string.Empty;
	int reward;

	public AchievementReward()
	{
	}

	public AchievementReward(AchievementReward achievement)
	{
		id = achievement.ID;
		reward = achievement.Reward;
	}

	public static implicit operator WyrmTale.JSON(AchievementReward achievementReward)
	{
		return new WyrmTale.JSON { ["ID"] = achievementReward.ID, ["R"] = achievementReward.Reward };
	}

	public static explicit operator AchievementReward(WyrmTale.JSON value)
	{
		return new AchievementReward() { ID = value.ToString("ID"), Reward = value.ToInt("R") };
	}
	
	public string WriteJSON(string name)
	{
		WyrmTale.JSON serial = new WyrmTale.JSON();
		// For any other storage type, serial stays as freshly constructed and is serialized as is;
		// the name argument is never used.
		switch(CloudStorageDataManager.usingCouldStorageType)
		{
		case CloudStorageType.OriginalJSON:
			serial = this;
			break;
		}
		return serial.serialized;
	}

	public string ID
	{
		get { return id; }
		set { id = value; }
	}

	public int Reward
	{
		get { return reward; }
		set { reward = value; }
	}
}
