// The HUD's social panels (jobs 24-25): the friends list on the options menu's social page (FriendsListUIScript: the
// friends' requests, the list of all friends, the player's own request with its timer, and a friend's profile with the
// friend's skills and houses to visit), the lists of the player's requests and of the picks friends gave one
// (ReceiveConsultationListUIScript, ReceiveDonationListUIScript), the Facebook connect badge, and their prefabs.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Hud_Social(GameObject ui, ManagerUIScript hud)
    {
        GameObject Obj(GameObject parent, string path, bool active = true) { GameObject go = SceneKit.Path(parent, path); go.SetActive(active); return go; }
        Text Label(GameObject parent, string path) { SceneKit.At<HFTextUIHelper>(parent, path); return SceneKit.At<Text>(parent, path); }
        ScrollRect Scroll(GameObject parent, string path) { ScrollRect s = SceneKit.At<ScrollRect>(parent, path); s.content = (RectTransform)SceneKit.Path(s.gameObject, "Content").transform; return s; }

        if (hud.menu == null) hud.menu = Obj(ui, "Menu", false);
        if (hud.facebookConnectIcon == null) hud.facebookConnectIcon = SceneKit.Anim(SceneKit.Path(ui, "FacebookConnect")).gameObject;

        // the friends list, on the social page of the options menu (FacebookButtonPressed finds the menu three levels up)
        GameObject list = Obj(ui, "Options/Social/Page/FriendsList", false);
        FriendsListUIScript friends = list.AddComponent<FriendsListUIScript>();
        hud.friendsListUIScript = friends;
        friends.friendListPanel = SceneKit.Path(list, "FriendList");
        friends.friendConsultationListScrollRect = Scroll(friends.friendListPanel, "Requests");
        friends.dummyButton = (RectTransform)SceneKit.Path(list, "DummyButton").transform;
        friends.allFriendsPanel = Obj(list, "AllFriends", false);
        SceneKit.Anim(friends.allFriendsPanel);
        friends.allFriendsListScrollRect = Scroll(friends.allFriendsPanel, "List");
        friends.allFriendsListPanel = friends.allFriendsListScrollRect.content;
        friends.facebookButton = SceneKit.At<Button>(list, "Facebook");
        friends.facebookButton.onClick.AddListener(friends.FacebookButtonPressed);
        SceneKit.At<HFTextUIHelper>(list, "Facebook/Text");

        // the player's own request: the "ask" panel, or the request under way with its timer, rush and finish buttons
        friends.requestConsultationPanel = SceneKit.Path(list, "Request");
        SceneKit.Add<Image>(friends.requestConsultationPanel);
        friends.canAskConsultationPanel = SceneKit.Path(list, "Request/CanAsk");
        GameObject current = friends.currentConsultationPanel = SceneKit.Path(list, "Request/Current");
        Label(current, "Consultation");
        Label(current, "Donator");
        friends.consultationTechTreeIcon = SceneKit.At<Image>(current, "Icon");
        friends.currentConsultationTimerPanel = SceneKit.Path(current, "Timer");
        Label(current, "Timer/Time");
        friends.currentConsultationRushButton = SceneKit.At<Button>(current, "Rush").gameObject;
        Label(current, "Rush/Text");
        friends.currentConsultationFinishButton = SceneKit.At<Button>(current, "Finish").gameObject;

        // a friend's profile: stats, skill badges (renovation, then staging), and the friend's houses, whose visit buttons
        // reach the friends list five levels up
        friends.profilePanel = Obj(list, "Profile", false);
        friends.profilePanelScrollRect = Scroll(friends.profilePanel, "Scroll");
        GameObject card = friends.profilePanelScrollRect.content.gameObject;
        ((RectTransform)card.transform).sizeDelta = new Vector2(600f, 400f);
        friends.profilePicture = SceneKit.At<Image>(card, "Picture");
        friends.username = Label(card, "Name");
        friends.netWorth = Label(card, "NetWorth");
        friends.numHousesFlipped = Label(card, "HousesFlipped");
        friends.largestProfit = Label(card, "LargestProfit");
        friends.highestSale = Label(card, "HighestSale");
        friends.renovationGroup = (RectTransform)SceneKit.Path(card, "Renovation").transform;
        friends.renovationDisplayPanel = (RectTransform)SceneKit.Path(card, "Renovation/Badges").transform;
        friends.stagingGroup = (RectTransform)SceneKit.Path(card, "Staging").transform;
        friends.stagingDisplayPanel = (RectTransform)SceneKit.Path(card, "Staging/Badges").transform;
        GameObject houses = SceneKit.Path(friends.profilePanel, "HouseList");
        SceneKit.At<HFTextUIHelper>(houses, "Name");
        Scroll(houses, "Scroll");
        houses.AddComponent<HouseListUIScript>();
        SceneKit.Fill(friends, list);     // the rest: the all-friends button, the error, no-requests and loading notes
        friends.allFriendsPanelButton.onClick.AddListener(friends.ShowAllFriendsList);
        friends.currentConsultationRushButton.GetComponent<Button>().onClick.AddListener(friends.RushButtonPressed);
        friends.currentConsultationFinishButton.GetComponent<Button>().onClick.AddListener(friends.FinishButtonPressed);

        // the player's requests in this house (a remove button each), and the picks friends gave one (accept or decline each)
        GameObject requests = Obj(ui, "ReceiveConsultations", false);
        Scroll(requests, "Panel/Scroll");
        SceneKit.Path(requests, "Loading");
        requests.AddComponent<ReceiveConsultationListUIScript>();
        GameObject picks = Obj(ui, "ReceiveDonations", false);
        Label(picks, "Title");
        Scroll(picks, "Scroll");
        picks.AddComponent<ReceiveDonationListUIScript>();
    }

    static void Register_Social()
    {
        // a row of parts by child index under a root carrying T
        GameObject Row<T>(string name, params System.Type[] parts) where T : Component
        {
            GameObject row = new GameObject(name);
            for (int i = 0; i < parts.Length; i++)
            {
                GameObject part = SceneKit.Path(row, i.ToString());
                if (parts[i] != null) part.AddComponent(parts[i]);
            }
            row.AddComponent<T>();
            return row;
        }
        System.Type L = typeof(HFTextUIHelper), B = typeof(Button);
        Resources.Register("UI/FriendButton", () =>
        {
            GameObject button = Row<FriendButtonScript>("FriendButton", typeof(Image), null, null, L);
            SceneKit.At<Image>(button, "1/Avatar");
            button.AddComponent<Button>();
            return button;
        });
        Resources.Register("UI/HouseButton", () => Row<HouseButtonScript>("HouseButton", L, B, B));
        Resources.Register("UI/DonationButton", () => Row<DonationButtonScript>("DonationButton", L, B, B));
        Resources.Register("UI/ConsultDonateButton", () => Row<ConsultDonateButtonScript>("ConsultDonateButton", L, L, B, B));
        // four skill badges: the experience bar (child 0) and the skill's icon (child 1/0)
        Resources.Register("UI/SkillDisplayPanel", () =>
        {
            GameObject panel = new GameObject("SkillDisplayPanel");
            for (int i = 0; i < 4; i++)
            {
                GameObject badge = SceneKit.Path(panel, "Badge" + i);
                SceneKit.At<Image>(badge, "Exp");
                SceneKit.At<Image>(badge, "Frame/Icon");
                badge.SetActive(false);
            }
            return panel;
        });
    }
}
