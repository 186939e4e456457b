// The HUD's stats and city panels: the player's stats (PlayerStatsUIScript, by child index), a friend's stats card
// (FriendStatsUIScript: seven lines) and the city picker (CitySelectUIScript: a scroll view of postcards, each with its
// lock at child 0 and its owned-houses count at child 1/0/0, and the back button group).
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Hud_Stats(GameObject ui, ManagerUIScript hud)
    {
        // Player stats: panel 0 holds 2 houses flipped, 3 largest percent profit, 4 highest house value, 5 lifetime
        // earnings, each a label (0), an icon (1) and its value (2).
        GameObject stats = SceneKit.Path(ui, "PlayerStats");
        stats.SetActive(false);
        GameObject panel = SceneKit.Path(stats, "Panel");
        SceneKit.Path(panel, "Title");
        SceneKit.Path(panel, "Close");
        foreach (string line in new[] { "HousesFlipped", "LargestPercentProfit", "HighestHouseValue", "LifetimeEarnings" })
        {
            SceneKit.Path(panel, line + "/Label");
            SceneKit.Path(panel, line + "/Icon");
            SceneKit.At<HFTextUIHelper>(panel, line + "/Value");
        }
        hud.playerStatsUIScript = stats.AddComponent<PlayerStatsUIScript>();

        GameObject friend = SceneKit.Path(ui, "FriendStats");
        friend.SetActive(false);
        foreach (string line in new[] { "Name", "LifetimeEarnings", "HousesFlipped", "HighestHouseValue", "LargestPercentProfit", "FriendsHelped", "Consultations" })
            SceneKit.At<HFTextUIHelper>(friend, line);
        friend.AddComponent<FriendStatsUIScript>();

        // (under the HUD's menu, which the picker's way out, ManagerUIScript.Cancel, closes; its button opens the menu and sets it up)
        GameObject cities = SceneKit.Path(hud.menu, "CitySelect");
        SceneKit.Add<Animator>(cities).runtimeAnimatorController = new RuntimeAnimatorController(new AnimationClip("Idle", 1f), new AnimationClip("HideNeighborhoodSelection", 0.5f));
        ScrollRect scroll = SceneKit.At<ScrollRect>(cities, "Scroll");
        scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(1200f, 600f);
        scroll.content = SceneKit.Path(scroll.gameObject, "Content").GetComponent<RectTransform>();
        GameObject postcard = SceneKit.Path(scroll.content.gameObject, "Postcard");
        postcard.GetComponent<RectTransform>().sizeDelta = new Vector2(600f, 400f);
        SceneKit.Add<Image>(postcard);
        SceneKit.Add<Button>(postcard).onClick.AddListener(() => hud.citySelectUIScript.ShowNeighborhoodSelection());
        SceneKit.Path(postcard, "Locked");
        SceneKit.At<HFTextUIHelper>(postcard, "Owned/Badge/Count");
        CitySelectUIScript select = cities.AddComponent<CitySelectUIScript>();
        select.backButtonGroup = SceneKit.Path(cities, "Back");
        hud.citySelectUIScript = select;
        EasyTouch.On_SwipeEnd += g => { if (select && select.gameObject.activeInHierarchy) select.Swipe(g); };    // the scene's swipe trigger, while the picker is open
        SceneKit.At<Button>(ui, "CitySelectButton").onClick.AddListener(() => { hud.ToggleMenu(); select.Setup(); });
    }
}
