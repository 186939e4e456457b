/*
 * Drives one achievement row: Setup fills its texts, progress bar, stars and claim button from an
 * Achievement and its progress, and Claim asks cloud storage to grant the reward. The row keeps
 * its index into ManagerScript.S.Achievements, where a trailing "u" on an entry marks it
 * unclaimed. A successful grant strips that "u", adds the reward to Blood, moves the row to the
 * chain's next achievement when the table has one, and calls Setup again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementButtonScript : MonoBehaviour {
	
	
	public HFTextUIHelper achievementName;
	public HFTextUIHelper description;
	public HFTextUIHelper progressNum;
	public HFTextUIHelper rewardsAmt;
	
	public Image progressBar;
	public GameObject completeBackdrop;
	public Image[] posts = new Image[3];
	public Image[] stars = new Image[3];
	
	public HFAnimUIObjectScript claim;
	public Button claimButton;
	
	private int id = -1;
	/// <summary>
	/// Blocks a second grant request while one is pending; both grant callbacks clear it.
	/// </summary>
	private bool claimingAchievement = false;
	private Achievement achievement;
	
	private void Awake()
	{
		// Passing true includes buttons on inactive children; if AudioManager.S is null at this
		// point, no click sound is attached to any of them.
		Button[] buttons = transform.GetComponentsInChildren<Button>(true);
		foreach(Button button in buttons)
		{
			if(AudioManager.S != null)
			{
				button.onClick.AddListener(delegate { AudioManager.S.PlayUISound(AudioManager.UISoundType.CLICK_EXTRA_02);});
			}
		}
	}
	
	
	public void Setup(Achievement achievement, ulong progress, bool unclaimed, int id, bool justClaimed = false)
	{
		this.achievement = achievement;
		this.id = id;
		
		claimButton.interactable = true;
		
		// A claim button that is currently visible fades out over 0.5 s rather than vanishing at
		// once.
		if(!unclaimed && claim.gameObject.activeInHierarchy)
		{
			claim.PlayObjectDisappearAnim(delegate () { }, 0.5f);
		}
		else
		{
			claim.gameObject.SetActive(unclaimed);
		}
		
		achievementName.text = achievement.Name;
		description.text = (achievement.Description);
		
		int amount = achievement.Amount;
		// A zero amount or an ID starting with TULK or SULK counts as 1, so the text reads e.g.
		// "1/1" and the fill below never divides by zero.
		if(amount == 0 || achievement.ID.Substring(0, 4) == "TULK" || achievement.ID.Substring(0, 4) == "SULK") 
			amount = 1;
		
		progressNum.text = progress + "/" + amount;
		rewardsAmt.text = "+ " + achievement.Reward.ToString();
		progressBar.fillAmount = (float)progress / amount;

		int starCount = achievement.Stars;
		//The completed star is rewarded on stage up.
		//Don't draw the stars if we have not reached the achievement yet! (minus one)
		if (progressBar.fillAmount < 1) {
			// Characters 5 to 7 of the ID hold a number; when it is 1 and Stars is 1 or 3 no star
			// is lit, otherwise one fewer than Stars. Example: Stars 2 and progress 3 of 5 give
			// fill 0.6 and one lit star.
			int currentID = int.Parse(achievement.ID.Substring(5,3));
			if(currentID == 1 && (starCount == 1 || starCount == 3)) {
				starCount = 0;
			} else {
				--starCount;
			}
		} 
		
		// Three stars clears the count text; once claimed, the bar is swapped for the complete
		// backdrop.
		if(starCount == 3) 
		{
			progressNum.text = string.Empty;
			if (!unclaimed) {
				progressBar.transform.parent.gameObject.SetActive(false);
				completeBackdrop.SetActive(true);
			}
		}
		else
		{
			progressBar.transform.parent.gameObject.SetActive(true);
			completeBackdrop.SetActive(false);
		}
		
		for (int i = 0; i < 3; i++) {
			if (i < starCount) {
				posts[i].color = new Color(1,1,1,1);
				stars[i].color = new Color(1,1,1,1);
			} else {
				posts[i].color = new Color(1,1,1,0.6f);
				stars[i].color = new Color(1,1,1,0f);
			}
		}
	}
	
	public void Claim()
	{
		// Disabled before any check; only the grant callbacks re-enable it.
		claimButton.interactable = false;
		
		if (id > -1 && !claimingAchievement) {			
			RectTransform rect = claim.GetComponent<RectTransform>();
			// The claim object's world-space center divided by the canvas scale factor gives the
			// particle spawn point.
			Vector2 screenPos = ((Vector2)rect.TransformPoint(rect.rect.center) / UIParticleManager.S.canvas.scaleFactor);
			UIParticleManager.S.SpawnParticle(UIParticleManager.PARTICLE_TYPE.BLOOD, screenPos, 5);

			string achievementID = ManagerScript.S.Achievements[id];
			if(achievementID.Substring(achievementID.Length - 1, 1) == "u") {
				claimingAchievement = true;
				int startingAmount = ManagerScript.S.Blood;
				
				CloudStorageDataManager.HF_GrantAchievementReward(achievementID,
				                                                  delegate(int result) 
				                                                  {
					bool completed = false;
					bool areMoreUnclaimed = false;

					Debug.Log("Operation Success");
					ManagerScript.S.Achievements[id] = achievementID.Remove(achievementID.Length - 1, 1);
					
					ManagerScript.S.Blood += result;
					ManagerUIScript.S.SetDisplayBlood(ManagerScript.S.Blood, true);
					
					AnalyticsManager.S.RegisterAchievementCollected(result);
					
					
					// When no entry still ends in "u", the achievement button is hidden.
					foreach(string s in ManagerScript.S.Achievements) {
						if(s.Substring(s.Length - 1, 1) == "u") {
							areMoreUnclaimed = true;
							break;
						}
					}
					
					if(!areMoreUnclaimed)
						ManagerUIScript.S.HideAchievementButton(true);

					claimingAchievement = false;
					
					string nextAchievement = string.Empty;
					
					if(achievement.NextAchievementId != string.Empty) {
						Achievement next = null;
						(ManagerScript.S.TableAchievement).TryGetValue(achievement.NextAchievementId, out next);
						if(next != null) {
							achievement = next;
							id = ManagerScript.S.Achievements.FindIndex(x => x.Contains(achievement.ID));
							// The next entry is the one whose first 8 characters equal the new ID;
							// Find returns null if none does.
							nextAchievement = ManagerScript.S.Achievements.Find(x => x.Substring(0, 8) == achievement.ID);
						}
					}
					
					ulong progress = 0;
					ManagerScript.S.AchievementManagerProgressTowardsAchievement(achievement, out progress);

					if(nextAchievement != null && nextAchievement != string.Empty)
					{
						// The next entry's trailing "u" decides whether the claim button
						// reappears.
						completed = (nextAchievement.Substring(nextAchievement.Length - 1, 1) == "u");
					}
					
					Setup(achievement, progress, completed, id, true);

					claimButton.interactable = true;

					},delegate(string error) {
					claimingAchievement = false;
					claimButton.interactable = true;
					Debug.Log("Operation failed");
				}
				);
			} else {
				Debug.LogError("Claiming an already claimed achievement!");
			}
		}
	}
}
