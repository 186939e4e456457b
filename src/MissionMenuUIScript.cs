using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The missions menu (ManagerUIScript.ToggleMissionList): a tab ("UI/MissionTab") for each daily mission, each
// mission finished and not yet claimed, and each mission under way, in a scrolled list (child "MissionList", its
// content). Claiming goes through MissionManager, which blocks the menu (child "Blocker") until the reward is in.
// notificationIcon is the badge on the menu's button that a new or finished mission lights.
public class MissionMenuUIScript : MonoBehaviour
{
    const float TAB_HEIGHT = 100f;

    public List<GameObject> MissionTabs = new List<GameObject>();
    public GameObject notificationIcon;

    ScrollRect missionList;
    GameObject blocker;

    // opening: the menu opens (scrolled to the top, its badge seen); else it is refreshed where it is.
    public void Setup(bool opening)
    {
        MissionManager missions = ManagerScript.S != null ? ManagerScript.S.GetComponent<MissionManager>() : null;
        if ((!opening && !gameObject.activeInHierarchy) || missions == null || missions.Mission == null)
        {
            return;
        }
        if (missionList == null)
        {
            missionList = transform.Find("MissionList").GetComponent<ScrollRect>();
            blocker = transform.Find("Blocker").gameObject;
        }
        foreach (GameObject tab in MissionTabs)
        {
            Destroy(tab);
        }
        MissionTabs.Clear();

        List<DailyMissionProgress> dailyProgress = missions.Mission.DailyMission.DailyMissionProgress;
        for (int i = 0; i < missions.CurrentDailyMissions.Count; i++)
        {
            MissionDaily daily = missions.CurrentDailyMissions[i];
            DailyMissionProgress progress = i < dailyProgress.Count ? dailyProgress[i] : null;
            int index = i;
            string state = progress != null && progress.Completed ? GameTextManager._instance.GetText("done", GameTextManager.GameTextType.game, "Done") : Mathf.Min(daily.Progress, daily.Quantity) + "/" + daily.Quantity;
            AddTab(daily.Description, daily.FullDescription, state, Reward(daily.BaseHearts, daily.BaseCapital, 0),
                progress != null && progress.Unclaimed ? () => missions.DoClaimDailyMission(index) : (System.Action)null);
        }
        // skill missions are held unclaimed with a "U"/"R" suffix on their ID
        foreach (string id in new List<string>(missions.GetAllUnclaimedMissions))
        {
            MissionRow row;
            if (!ManagerScript.S.TableMission.TryGetValue(id, out row) && !ManagerScript.S.TableMission.TryGetValue(id.Substring(0, id.Length - 1), out row))
            {
                continue;
            }
            AddTab(string.Join(" ", row.Descriptions), string.Join(" ", row.FullDescriptions), GameTextManager._instance.GetText("done", GameTextManager.GameTextType.game, "Done"),
                Reward(row.HeartsReward, row.CapitalReward, row.SweatReward), () => missions.ClaimMission(id));
        }
        foreach (Mission mission in missions.GetAllCurrentMission())
        {
            AddTab(string.Join(" ", mission.Descriptions), string.Join(" ", mission.FullDescriptions), string.Empty,
                Reward(mission.HeartsReward, mission.CapitalReward, mission.SweatReward), null);
        }

        missionList.content.sizeDelta = new Vector2(1, MissionTabs.Count * TAB_HEIGHT);
        blocker.SetActive(missions.RewardingMission);
        if (opening)
        {
            missionList.verticalNormalizedPosition = 1;
            HideNotificationIcon(true);
        }
    }

    public void HideNotificationIcon(bool hide)
    {
        notificationIcon.SetActive(!hide);
    }

    void AddTab(string description, string fullDescription, string progress, string reward, System.Action claim)
    {
        GameObject tab = Instantiate(Resources.Load<GameObject>("UI/MissionTab"), Vector3.zero, Quaternion.identity) as GameObject;
        tab.GetComponent<MissionTabScript>().Setup(description, fullDescription, progress, reward, claim);
        tab.transform.SetParent(missionList.content, false);
        MissionTabs.Add(tab);
    }

    static string Reward(int hearts, int capital, int sweat)
    {
        List<string> parts = new List<string>();
        if (hearts > 0) parts.Add("+" + hearts.ToString("n0") + " " + GameTextManager._instance.GetText("hearts", GameTextManager.GameTextType.game, "Hearts"));
        if (capital > 0) parts.Add("+$" + capital.ToString("n0"));
        if (sweat > 0) parts.Add("+" + sweat.ToString("n0") + " " + GameTextManager._instance.GetText("elbowGrease", GameTextManager.GameTextType.game, "Elbow Grease"));
        return string.Join("  ", parts);
    }
}
