/*
 * Keeps its object active only if the scene starts on a Sunday during the 12:00 minute of local
 * time; clicking it plays a sound and hides it.
 */
using System;
using UnityEngine;

public class EasterEggScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        DateTime curTime = DateTime.Now;
        if (curTime.DayOfWeek != DayOfWeek.Sunday ||
            curTime.Hour != 12 ||
            curTime.Minute != 0)
        {
            gameObject.SetActive(false);
        }
	}
	
	public void Click()
    {
        AudioManager.S.PlayUISound(AudioManager.UISoundType.SWEAT_TOUCH);
        gameObject.SetActive(false);
    }
}
