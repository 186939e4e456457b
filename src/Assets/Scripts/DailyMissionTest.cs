using System;
using System.Collections.Generic;
using UnityEngine;

// The operator's check of the daily-mission generators (GetProfileCurrency.TestMissionGeneration, on the "TestCases"
// object): runs each generator of MissionManager many times on the loaded tables and logs how often it finds a
// mission, then puts the player's daily missions back as they were.
public class DailyMissionTest : MonoBehaviour
{
    const int ROUNDS = 100;

    public void GenerateTestMissions()
    {
        MissionManager missions = FindObjectOfType<MissionManager>();
        List<MissionDaily> dailyMissions = missions.CurrentDailyMissions;
        List<string> dailyMissionSkills = missions.CurrentDailyMissionSkill;
        List<string> categories = new List<string>(missions.dailyMissionCategories);
        Dictionary<string, Func<bool>> generators = new Dictionary<string, Func<bool>>
        {
            { "City Based", missions.TestGenerateDailyMissionCityBased },
            { "Renovation Tech", () => missions.TestGenerateDailyMissionRenovationTech(false) },
            { "House Style", () => missions.TestGenerateDailyMissionHouseStyle(false) },
            { "Capital Gain", () => missions.TestGenerateDailyMissionCapitalGain(false) },
            { "Consultation", () => missions.TestGenerateDailyMissionConsultation(false) },
            { "House Flip", missions.TestGenerateDailyMissionHouseFlip }
        };
        foreach (KeyValuePair<string, Func<bool>> generator in generators)
        {
            int found = 0;
            for (int i = 0; i < ROUNDS; i++)
            {
                missions.CurrentDailyMissions = new List<MissionDaily>();
                missions.CurrentDailyMissionSkill = new List<string>();
                if (generator.Value())
                {
                    found++;
                }
            }
            Debug.Log(DebugInfo.ColorString(generator.Key + ": " + found + "/" + ROUNDS + " missions generated", Color.cyan));
        }
        missions.CurrentDailyMissions = dailyMissions;
        missions.CurrentDailyMissionSkill = dailyMissionSkills;
        missions.dailyMissionCategories = categories;
    }
}
