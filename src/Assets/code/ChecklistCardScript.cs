/*
 * Drives one checklist card, switching it between an unsolved, an in-progress and a collect look.
 * index selects the data: -2 means no renovation, -1 the Consulted* fields, and 0 or more an entry
 * in ManagerScript.S's Renovations, Deadlines and HadEvents. Setup stores the room identifiers and
 * calls UpdateRenovation, which sets the look and rebinds the goto button. Update then counts down
 * each frame, and SpeedTimer takes over the display for a renovation with a multiplier above 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class ChecklistCardScript : MonoBehaviour
{
	public HFTextUIHelper roomText;

	public GameObject gotoButton;

	public Image cardBackground;

	public Image icon;

	public GameObject incompleteIcon;

	public GameObject completeIcon;

	public GameObject completeVFXBackground;

	public GameObject completeVFX;

	public GameObject statusPanel;

	public GameObject rushIcon;

	public HFTextUIHelper statusText;

	public HFTextUIHelper rushAmount;

	public Color unsolvedBackgroundColor;

	public Color inProgressBackgroundColor;

	public Color collectBackgroundColor;

	private int neighborhoodID = -1;

	private int houseID = -1;

	private int room = -1;

	private int type = -1;

	private int set = -1;

	private int index = -1;

	private bool isStaging;

	/// <summary>
	/// Blocks Update while UpdateRenovation rebuilds the card; it starts true so nothing ticks
	/// before the first Setup.
	/// </summary>
	private bool settingUp = true;

	private bool complete;

	private bool waitingForRush;

	private bool speedTimerRunning;

	/// <summary>
	/// Raw deadline from ManagerScript. It is only assigned on the in-progress path of
	/// UpdateRenovation, so otherwise it keeps its last value (0 on a new card).
	/// </summary>
	private ulong deadline = 0uL;

	private ulong time = 0uL;

	private void Awake()
	{
		statusPanel.SetActive(false);
	}

	private void Update()
	{
		if (index <= -2 || complete || settingUp)
		{
			return;
		}
		// This unsigned difference would wrap once the deadline passes, but in that case the
		// branches below either replace it or return before it is shown.
		time = deadline - ManagerScript.S.CurrentTime;
		if (index > -1 && ManagerScript.S.HadEvents[index] == 1)
		{
			statusPanel.SetActive(false);
			// During a mid-renovation event the countdown is hidden and time becomes the remaining
			// share of the renovation plus 2; e.g. a time of 100 and a constant of 0.25 give 75 +
			// 2 = 77.
			time = (ulong)Mathf.CeilToInt((float)ManagerScript.S.RenovationTime[index] * (1f - RenovationManager.MID_RENOVATION_EVENT_TIME)) + 2uL;
		}
		else if (index == -1 && ManagerScript.S.ConsultedHadEvent == 1)
		{
			statusPanel.SetActive(false);
			time = (ulong)Mathf.CeilToInt((float)ManagerScript.S.ConsultedRenovationTime * (1f - RenovationManager.MID_RENOVATION_EVENT_TIME)) + 2uL;
		}
		else if (deadline < ManagerScript.S.CurrentTime)
		{
			// Once the deadline passes, the card switches to the collect look and sets complete,
			// which stops all further Update work.
			statusPanel.SetActive(true);
			statusText.text = GameTextManager._instance.GetText("collect", GameTextManager.GameTextType.game, "Collect");
			complete = true;
			cardBackground.color = collectBackgroundColor;
			completeVFXBackground.SetActive(true);
			completeVFX.SetActive(true);
			completeIcon.SetActive(false);
			incompleteIcon.SetActive(false);
			rushIcon.SetActive(false);
			return;
		}
		if (index > -1)
		{
			// The rush cost is scaled by the renovation's multiplier; the consulted renovation has
			// no multiplier.
			rushAmount.text = (ManagerScript.S.AppraiseManagerGetRenoBlood(ManagerScript.S.Deadlines[index]) * ManagerScript.S.Renovations[index].Multiplier).ToString();
		}
		else
		{
			rushAmount.text = ManagerScript.S.AppraiseManagerGetRenoBlood(ManagerScript.S.ConsultedDeadline).ToString();
		}
		if (index < 0 || ManagerScript.S.Renovations[index].Multiplier <= 1)
		{
			statusText.text = " " + ManagerUIScript.S.FormatTime((float)time);
		}
		else if (!speedTimerRunning)
		{
			StartCoroutine(SpeedTimer());
		}
		complete = false;
	}

	public void Setup(int room, int set, int type = -1, int neighborhoodID = -1, int houseID = -1, string roomName = "", bool complete = false, int index = -1, bool isStaging = false)
	{
		settingUp = true;
		roomText.text = roomName;
		// The goto button's listener reads these fields at click time, so they describe where a
		// click leads.
		this.neighborhoodID = neighborhoodID;
		this.houseID = houseID;
		this.room = room;
		this.set = set;
		this.type = type;
		this.isStaging = isStaging;
		UpdateRenovation(index, complete);
	}

	public bool IsActive()
	{
		// A card counts as active when it is complete or holds a deadline above 1.
		if (!complete)
		{
			return deadline > 1;
		}
		return true;
	}

	public void UpdateRenovation(int index, bool complete)
	{
		this.index = index;
		this.complete = complete;
		waitingForRush = false;
		settingUp = true;
		if (this.complete)
		{
			roomText.SetTextColor(HFTextUIHelper.ColorType.CheckListCompleted);
			statusText.text = string.Empty;
			statusPanel.SetActive(false);
			icon.color = new Color(1f, 1f, 1f, 1f);
			statusText.gameObject.GetComponent<Text>().color = new Color(0f, 0f, 0f, 0.5f);
			cardBackground.color = inProgressBackgroundColor;
			completeVFXBackground.SetActive(false);
			completeVFX.SetActive(false);
			completeIcon.SetActive(true);
			incompleteIcon.SetActive(false);
		}
		else if (index == -2)
		{
			roomText.SetTextColor(HFTextUIHelper.ColorType.StandardText);
			statusText.text = string.Empty;
			statusPanel.SetActive(false);
			cardBackground.color = unsolvedBackgroundColor;
			completeVFXBackground.SetActive(false);
			completeVFX.SetActive(false);
			completeIcon.SetActive(false);
			incompleteIcon.SetActive(true);
		}
		else
		{
			if (index > -1)
			{
				deadline = ManagerScript.S.Deadlines[index];
			}
			else
			{
				deadline = ManagerScript.S.ConsultedDeadline;
			}
			// A deadline of 0 or 1 is treated as already finished, so the card goes straight to
			// the collect look and is marked complete.
			if (deadline > 1)
			{
				roomText.SetTextColor(HFTextUIHelper.ColorType.StandardText);
				statusPanel.SetActive(true);
				cardBackground.color = inProgressBackgroundColor;
				completeVFXBackground.SetActive(false);
				completeVFX.SetActive(false);
				completeIcon.SetActive(false);
				incompleteIcon.SetActive(false);
				rushIcon.SetActive(true);
			}
			else
			{
				roomText.SetTextColor(HFTextUIHelper.ColorType.StandardText);
				statusPanel.SetActive(true);
				this.complete = true;
				statusText.text = GameTextManager._instance.GetText("collect", GameTextManager.GameTextType.game, "Collect");
				cardBackground.color = collectBackgroundColor;
				completeVFXBackground.SetActive(true);
				completeVFX.SetActive(true);
				completeIcon.SetActive(false);
				incompleteIcon.SetActive(false);
				rushIcon.SetActive(false);
			}
		}
		gotoButton.GetComponent<Button>().image = cardBackground.GetComponent<Image>();
		// Old listeners are removed so repeated updates do not stack several click handlers.
		gotoButton.GetComponent<Button>().onClick.RemoveAllListeners();
		gotoButton.GetComponent<Button>().onClick.AddListener(delegate
		{
			AudioManager.S.PlayUISound(AudioManager.UISoundType.SELECT_ALT);
			// The click is ignored only when the card is complete and waitingForRush is set.
			if (!this.complete || !waitingForRush)
			{
				// A set NeighborhoodManagerScript.S selects the neighborhood path; otherwise the
				// GameUIScript and GameManagerScript path runs.
				if (NeighborhoodManagerScript.S != null)
				{
					ManagerScript.S.Owned = true;
					// Complete cards and renovations with a running timer open the room with -1
					// type and set; other cards also pass type, set and staging.
					if (this.complete || (index >= 0 && ManagerScript.S.Renovations[index].Timer > 0))
					{
						ManagerUIScript.S.QuickGotoRoom(neighborhoodID, houseID, room, -1, -1, false);
					}
					else
					{
						ManagerUIScript.S.QuickGotoRoom(neighborhoodID, houseID, room, type, set, isStaging);
					}
					ManagerUIScript.S.ToggleCheckList();
				}
				else
				{
					GameUIScript.S.CurrentRoom = room;
					GameUIScript.S.CurrentSetType = set;
					// Rooms above 0 are handled as rooms. Room 0 or below leads to the exterior
					// from whichever interior view is current, and other UI states cause no
					// transition.
					if (room > 0)
					{
						if (this.complete || (index >= 0 && ManagerScript.S.Renovations[index].Timer > 0))
						{
							GameManagerScript.S.DirectToRoom();
						}
						else
						{
							StartCoroutine(ManagerUIScript.S.DoQuickGotoRoom(room, type, set, isStaging));
						}
					}
					else
					{
						GameManagerScript.S.HideRoof(false, false);
						switch (GameUIScript.S.CurrentUIState)
						{
						case GameUIScript.UIState.Interior:
							GameManagerScript.S.InteriorToExterior();
							break;
						case GameUIScript.UIState.Interior_TopDown:
							GameManagerScript.S.Interior_TopDownToExterior();
							break;
						case GameUIScript.UIState.Room:
							GameManagerScript.S.RoomToExterior();
							break;
						case GameUIScript.UIState.Room_Eye:
							GameManagerScript.S.Room_EyeToExterior();
							break;
						case GameUIScript.UIState.Room_Inner:
							GameManagerScript.S.Room_InnerToExterior();
							break;
						}
					}
					ManagerUIScript.S.ToggleCheckList();
					// showRushOnOpen pairs the index with false for a complete card and true for
					// an in-progress one; nothing is set for an unfinished card with a negative
					// index.
					if (this.complete)
					{
						GameManagerScript.S.showRushOnOpen = new KeyValuePair<int, bool>(index, false);
					}
					else if (index >= 0)
					{
						GameManagerScript.S.showRushOnOpen = new KeyValuePair<int, bool>(index, true);
					}
					if (!this.complete && index < 0)
					{
						StartCoroutine(ManagerUIScript.S.DoShowRenovationUIAfterGoto(type, isStaging));
					}
					StartCoroutine(GameManagerScript.S.ResetRenovationIcons(true));
				}
			}
		});
		settingUp = false;
	}

	public IEnumerator SpeedTimer()
	{
		speedTimerRunning = true;
		Debug.Log(DebugInfo.ColorString("! CheckList SpeedTimer started!!", Color.yellow));
		bool hasTime = true;
		TimeSpan spanSecond = TimeSpan.FromSeconds(1.0);
		int multiplier = ManagerScript.S.Renovations[index].Multiplier;
		ulong fastTime = 0uL;
		// The remaining time is multiplied by the multiplier and read as milliseconds. Each tick
		// removes one second but waits only 1/multiplier seconds. E.g. 10000 left at multiplier 4
		// shows 40000 ms, counted down in 40 ticks of 0.25 s, about 10 real seconds.
		fastTime = (ManagerScript.S.Deadlines[index] - ManagerScript.S.CurrentTime) * (ulong)multiplier;
		TimeSpan time = TimeSpan.FromMilliseconds(fastTime);
		while (hasTime)
		{
			// Clamped at zero so Subtract never goes negative; the loop ends after showing zero.
			time = (time > spanSecond) ? time.Subtract(spanSecond) : TimeSpan.Zero;
			statusText.text = ManagerUIScript.S.FormatTime(time);
			if (time <= TimeSpan.Zero)
			{
				hasTime = false;
				fastTime = 0uL;
			}
			yield return new WaitForSeconds(1f / (float)multiplier);
		}
		Debug.Log(DebugInfo.ColorString("! CheckList SpeedTimer FINISHED!!", Color.yellow));
		yield return null;
	}

	private void OnDisable()
	{
		// Clears the rushed flag on this card's renovation and stops SpeedTimer. Resetting
		// speedTimerRunning lets Update restart it after the card is enabled again.
		if (ManagerScript.S.Renovations != null && ManagerScript.S.Renovations.Count > 0 && index > -1 && ManagerScript.S.Renovations[index] != null)
		{
			ManagerScript.S.Renovations[index].IsRushed = false;
		}
		StopAllCoroutines();
		speedTimerRunning = false;
	}
}
