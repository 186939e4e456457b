/*
 * Base class for daily missions, each built from a DailyMissionRow. A subclass's GenerateMission
 * picks a row and passes it to SaveToMissionProgress. That method rolls a target Quantity, may tie
 * the mission to a city, and appends a DailyMissionProgress record to the shared daily list.
 * Later, CheckProgress overrides increment Progress when a matching trigger arrives.
 * CalculateReward overrides scale the base hearts or capital by how far Quantity sits above
 * MinQuantity.
 */
using WyrmTale;
using UnityEngine;

public class MissionDaily
{
	private string id = string.Empty;
	private string description = string.Empty;
	private string fullDescription = string.Empty;
	private int baseHearts;
	private int baseCapital;
	private MissionManager.Triggers actionTrigger;
	private int group;
	private float multiplier = 1.0f;
	private float minQuantity;
	private float maxQuantity;
	/// <summary>
	/// Target count rolled in SaveToMissionProgress.
	/// </summary>
	private int quantity;
	private int progress;

	private string threshold = string.Empty;
	private string skill = string.Empty;
	/// <summary>
	/// -1 means the mission is not tied to a city. Otherwise it is a city index that CheckProgress
	/// overrides compare with CurrentCityID.
	/// </summary>
	private int cityBasedIndex = -1;

	private string skillName = string.Empty;


	public MissionDaily () {}
	public MissionDaily (DailyMissionRow dailyMissionRow) {
		id = dailyMissionRow.ID;
		description = dailyMissionRow.Description;
		fullDescription = dailyMissionRow.FullDescription;
		baseHearts = dailyMissionRow.BaseHearts;
		baseCapital = dailyMissionRow.BaseCapital;
		actionTrigger = dailyMissionRow.ActionTrigger;
		group = dailyMissionRow.Group;
		multiplier = dailyMissionRow.Multiplier;
		minQuantity = dailyMissionRow.MinQuantity;
		maxQuantity = dailyMissionRow.MaxQuantity;
		threshold = dailyMissionRow.Threshold;
		skillName = dailyMissionRow.SkillName;
	}

	public string ID { get { return id; } set { id = value; } }
	public string Description { get { return description; } set { description = value; } }
	public string FullDescription { get { return fullDescription; } set { fullDescription = value; } }
	public int BaseHearts { get { return baseHearts; } set { baseHearts = value; } }
	public int BaseCapital { get { return baseCapital; } set { baseCapital = value; } }
	public MissionManager.Triggers ActionTrigger { get { return actionTrigger; } set { actionTrigger = value; } }
	public int Group { get { return group; } set { group = value; } }
	public float Multiplier { get { return multiplier; } set { multiplier = value; } }
	public float MinQuantity { get { return minQuantity; } set { minQuantity = value; } }
	public float MaxQuantity { get { return maxQuantity; } set { maxQuantity = value; } }
	public int Quantity { get { return quantity; } set { quantity = value; } }
	public int Progress { get { return progress; } set { progress = value; } }

	public string Threshold { get { return threshold; } set { threshold = value; } }
	public string Skill { get { return skill; } set { skill = value; } }
	public int CityBasedIndex { get { return cityBasedIndex; } set { cityBasedIndex = value; } }

	public string SkillName { get { return skillName; } set { skillName = value; } }

	/// <summary>
	/// Overwrites every row-derived field, so a default-constructed instance can be filled in here.
	/// </summary>
	protected void SaveToMissionProgress (DailyMissionRow dailyMissionRow, bool choseCityBased, bool useCityGroup, string skill = "") {
		id = dailyMissionRow.ID;
		description = dailyMissionRow.Description;
		fullDescription = dailyMissionRow.FullDescription;
		baseHearts = dailyMissionRow.BaseHearts;
		baseCapital = dailyMissionRow.BaseCapital;
		actionTrigger = dailyMissionRow.ActionTrigger;
		group = dailyMissionRow.Group;
		multiplier = dailyMissionRow.Multiplier;
		minQuantity = dailyMissionRow.MinQuantity;
		maxQuantity = dailyMissionRow.MaxQuantity;
		threshold = dailyMissionRow.Threshold;
		skillName = dailyMissionRow.SkillName;

		// Random.Range on ints excludes the upper bound, so the +1 makes MaxQuantity reachable.
		// Min 3 and max 5 yield 3, 4 or 5, and fractional bounds are truncated first.
		quantity = Random.Range ((int)minQuantity, (int)maxQuantity + 1);
		DailyMissionProgress saveProgress = new DailyMissionProgress ();
		saveProgress.ID = ID;
		saveProgress.Target = quantity;
		saveProgress.Skill = skill;
		// The city is either random below the current neighborhood count or taken from the row's
		// Group minus 1. Only the progress record and cityBasedIndex receive it.
		if (choseCityBased) {
			if (!useCityGroup) {
				cityBasedIndex = Random.Range (0, ManagerScript.S.TableProgression [ManagerScript.S.NeighborhoodLvl - 1].Neighborhood);
				saveProgress.CitySelect = cityBasedIndex;
			} else {
				cityBasedIndex = dailyMissionRow.Group - 1;
				saveProgress.CitySelect = dailyMissionRow.Group - 1;
			}
		}
		// Inserts the remaining count. CheckProgress overrides later find this number text and
		// replace it with one less after each step.
		if (fullDescription.Contains ("{0}")) {
			fullDescription = fullDescription.Replace ("{0}", (quantity - progress).ToString ());
		}
		ManagerScript.S.Mission.DailyMission.DailyMissionProgress.Add (saveProgress);
	}
	public virtual bool GenerateMission (bool choseCityBased) { return false; }
	public virtual bool CheckProgress (MissionManager.Triggers trigger, string skill, float progress, float progress2) { return false; }
	public virtual int CalculateReward (float cityBonus, int cityMultiplierIndex, bool hearts) { return 0; }
}
