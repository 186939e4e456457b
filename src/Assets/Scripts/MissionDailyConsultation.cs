/*
 * Generates a daily consultation mission that counts every matching trigger, choosing between two
 * fixed rows with equal chance.
 */
using WyrmTale;
using UnityEngine;

public class MissionDailyConsultation : MissionDaily
{
	public MissionDailyConsultation() { }
	public MissionDailyConsultation(DailyMissionRow dailyMissionRow) : base (dailyMissionRow) {}

	public override bool GenerateMission (bool choseCityBased) {
		int fastOrSlow = Random.Range (0, 2);
		DailyMissionRow saveMissionRow = null;
		if (fastOrSlow == 0) {
			if (!ManagerScript.S.TableDailyMission.TryGetValue ("CONR000", out saveMissionRow)) {
				return false;
			}
		} else {
			if (!ManagerScript.S.TableDailyMission.TryGetValue ("COND000", out saveMissionRow)) {
				return false;
			}
		}
		SaveToMissionProgress (saveMissionRow, choseCityBased, false);
		return true;
	}

	public override bool CheckProgress(MissionManager.Triggers trigger, string skill, float progress, float progress2)
	{
		if (trigger == ActionTrigger)
		{
			Progress++;
			return true;
		}

		return false;
	}

	public override int CalculateReward (float cityBonus, int cityMultiplierIndex, bool hearts) {
		if(hearts) {
			// (Quantity − MinQuantity) / MinQuantity + 1 equals Quantity / MinQuantity in float.
			// Quantity 6 with Min 4 scales the base by 1.5, before cityBonus and, for capital, the
			// city's ConsultationMultiplier.
			return Mathf.CeilToInt(BaseHearts * ((Quantity - MinQuantity) / MinQuantity + 1) * cityBonus);
		}
		else {
			return Mathf.CeilToInt(BaseCapital * ManagerScript.S.MissionCityMultipliers [cityMultiplierIndex].ConsultationMultiplier * ((Quantity - MinQuantity) / MinQuantity + 1) * cityBonus);
		}
	}
}
