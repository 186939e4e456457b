/*
 * Rebuilds the achievement list each time the panel is enabled: it destroys the old rows, then
 * creates one AchievementTab row per achievement the manager reports as in progress. At most one
 * achievement per chain is shown, a chain being the first five characters of the ID. The completed
 * counter shows the number of entries in ManagerScript.S.Achievements.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AchievementListUIScript : MonoBehaviour {
	
	RectTransform achievementlist;
	HFTextUIHelper numCompleted;
	
	void Awake()
	{
		achievementlist = transform.Find("Achievements/AchievmentListMask/AchievementsList/Panel").GetComponent<RectTransform>();
		numCompleted = transform.Find("Achievements/Completed/Image/Text").GetComponent<HFTextUIHelper>();
	}
	
	void OnEnable()
	{
		Setup();
	}
	
	public void Setup()
	{
		
		// Setup is public, so it can run before Awake has found the child objects.
		if (achievementlist == null)
			Awake();
		
		int index = 0;
		
		string[] achievementKeys = new string[0];
		Dictionary<string, Achievement> achievementManager = ManagerScript.S.TableAchievement;
		
		achievementKeys = new string[achievementManager.Keys.Count];
		achievementManager.Keys.CopyTo(achievementKeys, 0);
		
		// Destroy takes effect at the end of the frame, so childCount does not shrink during this
		// loop.
		for(int i = 0; i < achievementlist.transform.childCount; i++)
		{
			Destroy(achievementlist.transform.GetChild(i).gameObject);
		}
		
		numCompleted.text = ManagerScript.S.Achievements.Count.ToString();
		
		List<string> usedIds = new List<string>();
		
		for(int i = 0; i < achievementKeys.Length; i++)
		{
			bool inProgress = false;
			bool claiming = false;
			
			ulong progress = 0;
			
			Achievement achievement = achievementManager[achievementKeys[i]];
			
			// Skip achievement chains that are already listed
			if (usedIds.FindIndex(x => x == achievement.ID.Substring(0, 5)) > -1)
				continue;
			
			int id = ManagerScript.S.Achievements.FindIndex(x => x.Contains(achievement.ID));
			
			if (id > -1) 
			{
				string serverString = ManagerScript.S.Achievements[id];
				claiming = (serverString.Substring(serverString.Length - 1, 1) == "u");
			}
			
			inProgress = ManagerScript.S.AchievementManagerProgressTowardsAchievement(achievement, out progress);
			
			
			// A chain is marked as used when this achievement is in progress or has an unclaimed
			// entry, so later achievements in that chain are skipped; only in-progress
			// achievements get a row.
			if(inProgress || claiming)
			{
				usedIds.Add(achievement.ID.Substring(0, 5));
			}
			
			if(!inProgress)
				continue;
			
			index++;
			
			GameObject achiev = (GameObject)Instantiate(Resources.Load("UI/AchievementTab"), Vector3.zero, Quaternion.identity);
			achiev.GetComponent<AchievementButtonScript>().Setup(achievement, progress, claiming, id);
			achiev.transform.SetParent(achievementlist.transform, false);
			
		}
		
		// Each row gets 100 units of height, and the scroll view is reset to the top.
		achievementlist.sizeDelta = new Vector2(1, index * 100);
		achievementlist.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
	}
}
