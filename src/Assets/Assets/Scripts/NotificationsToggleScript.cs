/*
 * On click, passes the toggle's on/off state to NotificationScript's registration; Setup makes the
 * toggle show whether notification permission is currently granted.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NotificationsToggleScript : MonoBehaviour, IPointerClickHandler
{

	Toggle toggle;

	void Awake()
	{
		toggle = gameObject.GetComponent<Toggle>();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (toggle.isOn)
			NotificationScript.S.RegisterForNotification(true);
		else
			NotificationScript.S.RegisterForNotification(false);
	}

	public void Setup()
	{
		toggle.isOn = NotificationScript.S.PermissionsGranted;
	}
}
