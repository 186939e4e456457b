using System.Collections.Generic;
using UnityEngine;

// The game's local notifications: the reminders it schedules (a new offer, a renovation or staging done, a listing
// about to expire, no house to flip) and the player's permission for them (PlayerPrefs "notifications"). Posting them
// is the device's job; the schedule is kept here, one notification an id, a new one replacing the old.
public class NotificationScript : MonoBehaviour
{
    public class Notification
    {
        public string id;
        public string message;
        public ulong fireTime;  // ms on the game clock (ManagerScript.CurrentTime)
        public bool badge;      // also counts on the app icon's badge
    }

    public static NotificationScript S;
    public readonly List<Notification> Schedule = new List<Notification>();

    void Awake()
    {
        if (S != null && S != this)
        {
            Destroy(this);
            return;
        }
        S = this;
        DontDestroyOnLoad(gameObject);
    }

    public bool PermissionsGranted
    {
        get { return PlayerPrefs.GetInt("notifications", 0) == 1; }
    }

    // The player's answer to the reminders request (options toggle, IG_MS_PushNotifications): turning them off drops
    // what is scheduled; accepting reports what prompted the request.
    public void RegisterForNotification(bool register)
    {
        PlayerPrefs.SetInt("notifications", register ? 1 : 0);
        if (!register)
        {
            Schedule.Clear();
        }
        else if (PlayerPrefs.HasKey("PushNotificationTrigger"))
        {
            AnalyticsManager.S.AcceptPushNotifications(PlayerPrefs.GetString("PushNotificationTrigger"));
            PlayerPrefs.DeleteKey("PushNotificationTrigger");
        }
        PlayerPrefs.Save();
    }

    public void ScheduleNotification(string id, string message, ulong delay, bool badge = false)
    {
        if (!PermissionsGranted)
        {
            return;
        }
        UnscheduleNotification(id);
        Schedule.Add(new Notification { id = id, message = message, fireTime = ManagerScript.S.CurrentTime + delay, badge = badge });
    }

    public void UnscheduleNotification(string id)
    {
        Schedule.RemoveAll(x => x.id == id);
    }
}
