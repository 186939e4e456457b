/*
 * Shows floating renovation timers and warning highlights for the house and room currently in
 * view. ResetRenovationIcons is a coroutine that parks every timer, hides the rush UI and waits
 * for the camera to stop auto-moving. It then walks a visited friend's consultations, or the
 * player's own renovations plus the single consulted renovation, finds each entry's five-character
 * unlock ID and shows that entry's timer only when its room matches the current view. Timer r in
 * hoveringTimers belongs to entry r, and the last timer is kept for the consulted renovation,
 * which is addressed as index -1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public partial class GameManagerScript : MonoBehaviour
{

	/// <summary>
	/// Passing cameraStationary as true skips the wait for camera auto-move, so placement happens
	/// in the first frame.
	/// </summary>
	public IEnumerator ResetRenovationIcons(bool cameraStationary)
	{
		// Parking the timers and hiding the rush UI before the wait means no icon from the
		// previous view stays on screen while the camera is still moving.
		ResetTimers();
		HideRenovationRushUI();
		while (CameraManagerScript.S.IsAutoMove && !cameraStationary)
		{
			yield return new WaitForEndOfFrame();
		}
		// When visiting a friend, index r into the friend's consultations also picks timer r, and
		// nothing is cancelled when a lookup fails.
		if (ManagerScript.S.VisitingFriend)
		{
			for (int r = 0; r < ManagerScript.S.FriendConsultationData.Consultations.Count; r++)
			{
				RenovationInProgress consultation = ManagerScript.S.FriendConsultationData.Consultations[r];
				// The current set type is captured here so the escrow search below can compare
				// against it.
				int fSet = GameUIScript.S.CurrentSetType;
				// A Neighborhood of -1 marks an unused entry. Only entries at the house currently
				// shown go on to placement.
				if (consultation.Neighborhood > -1 && consultation.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && consultation.House == ManagerScript.S.CurrentHouseID)
				{
					string id = string.Empty;
					float distance = 0f;
					GameObject room = null;
					if (consultation.Room > 0)
					{
						distance = Vector3.Distance(roomCenters[consultation.Room].transform.position, Camera.main.transform.position);
						room = roomCenters[consultation.Room];
					}
					else
					{
						distance = Vector3.Distance(houseCenter, Camera.main.transform.position);
					}
					Vector3 vector = Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f, distance));
					Vector3 vector2 = Camera.main.ScreenToWorldPoint(new Vector3(0f, 175f, distance));
					float y = vector2.y - vector.y;
					Debug.Log(string.Concat(vector, " - ", vector2, " = ", y));
					MetaData returnData = default(MetaData);
					// Collection stores the collection index in its ten-thousands, so dividing by
					// 10000 and flooring recovers it. For example, 23456 gives collection 2. If
					// the lookup returns false or throws, such as on an index out of range, the
					// entry is skipped and its timer stays parked.
					if (consultation.Type == 1)
					{
						try
						{
							if (!ManagerScript.S.GetMetaData(props[consultation.Room][consultation.Set].Collections[Mathf.FloorToInt((float)consultation.Collection / 10000f)].FurnitureIndex, out returnData))
							{
								continue;
							}
						}
						catch
						{
							continue;
						}
						// The icon ID is the first five characters of requiredUnlockedID, so that
						// string must hold at least five characters.
						id = returnData.requiredUnlockedID.Substring(0, 5);
					}
					// In this branch, floor and wall entries read element 0 of the room's
					// collection rather than the index derived from Collection.
					if (consultation.Type == 3)
					{
						try
						{
							if (!ManagerScript.S.GetMetaData(currentTemplate.Rooms[consultation.Room].FloorCollection[0].StructureIndex, out returnData))
							{
								continue;
							}
						}
						catch
						{
							continue;
						}
						id = returnData.requiredUnlockedID.Substring(0, 5);
					}
					if (consultation.Type == 2)
					{
						try
						{
							if (!ManagerScript.S.GetMetaData(currentTemplate.Rooms[consultation.Room].WallCollection[0].StructureIndex, out returnData))
							{
								continue;
							}
						}
						catch
						{
							continue;
						}
						id = returnData.requiredUnlockedID.Substring(0, 5);
					}
					// An escrow for the same house, the current room, the same type and the
					// current set means the timer is hidden instead of shown. The room compared is
					// the one on screen, not consultation.Room.
					int num = ManagerScript.S.Escrows.FindIndex((EscrowData x) => x.Consultation.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.Consultation.House == ManagerScript.S.CurrentHouseID && x.Consultation.Room == GameUIScript.S.CurrentRoom && x.Consultation.Type == consultation.Type && x.Consultation.Set == fSet);
					if (num > -1)
					{
						SetTimerActive(r, false);
						continue;
					}
					// A room above 0 is an interior room and shows only in the room views, and
					// only when it is the current room. A room of 0 is the exterior and shows only
					// in the exterior views.
					if (consultation.Room > 0 && (GameUIScript.S.CurrentUIState == GameUIScript.UIState.Room || GameUIScript.S.CurrentUIState == GameUIScript.UIState.Room_Inner))
					{
						if (consultation.Room == GameUIScript.S.CurrentRoom)
						{
							hoveringTimers[r].GetComponent<TimeHoverUIScript>().Setup(r, id);
							SetTimerActive(r, true);
						}
					}
					else if (consultation.Room == 0 && (GameUIScript.S.CurrentUIState == GameUIScript.UIState.Exterior || GameUIScript.S.CurrentUIState == GameUIScript.UIState.Exterior_Eye))
					{
						hoveringTimers[r].GetComponent<TimeHoverUIScript>().Setup(r, id);
						SetTimerActive(r, true);
					}
					else
					{
						SetTimerActive(r, false);
					}
				}
			}
		}
		else
		{
			// The timers are parked again after the wait, and the warning highlights are rebuilt
			// for the current view.
			ResetTimers();
			ResetWarningIcons();
			int fActiveTimer = 0;
			for (int r = 0; r < ManagerScript.S.Renovations.Count; r++)
			{
				RenovationInProgress renovation2 = ManagerScript.S.Renovations[r];
				if (renovation2.Neighborhood > -1 && renovation2.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && renovation2.House == ManagerScript.S.CurrentHouseID)
				{
					string id = string.Empty;
					MetaData metaData = default(MetaData);
					MetaDataType metaDataType = default(MetaDataType);
					if (renovation2.Type == 1)
					{
						try
						{
							int item = 0;
							// Furniture also needs its metadata type to resolve. The same
							// collection index is passed on, and item is filled by reference.
							if (!ManagerScript.S.GetMetaData(props[renovation2.Room][renovation2.Set].Collections[Mathf.FloorToInt((float)renovation2.Collection / 10000f)].FurnitureIndex, out metaData) || !ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, Mathf.FloorToInt((float)renovation2.Collection / 10000f), metaData.size, ref item))
							{
								// When the lookup fails, the player's renovation r is cancelled
								// and the worker display is refreshed before moving on.
								ManagerScript.S.RenovationManagerCancelRenovation(r);
								ManagerUIScript.S.UpdateDisplayWorkers();
								continue;
							}
						}
						catch
						{
							ManagerScript.S.RenovationManagerCancelRenovation(r);
							ManagerUIScript.S.UpdateDisplayWorkers();
							continue;
						}
						// For furniture, the ID comes from the first required ID of the metadata
						// type, not from the metadata itself.
						id = metaDataType.requiredIDs[0].Substring(0, 5);
					}
					if (renovation2.Type == 3)
					{
						try
						{
							if (!ManagerScript.S.GetMetaData(currentTemplate.Rooms[renovation2.Room].FloorCollection[Mathf.FloorToInt((float)renovation2.Collection / 10000f)].StructureIndex, out metaData))
							{
								ManagerScript.S.RenovationManagerCancelRenovation(r);
								ManagerUIScript.S.UpdateDisplayWorkers();
								continue;
							}
						}
						catch
						{
							ManagerScript.S.RenovationManagerCancelRenovation(r);
							ManagerUIScript.S.UpdateDisplayWorkers();
							continue;
						}
						id = metaData.requiredUnlockedID.Substring(0, 5);
					}
					if (renovation2.Type == 2)
					{
						try
						{
							if (!ManagerScript.S.GetMetaData(currentTemplate.Rooms[renovation2.Room].WallCollection[Mathf.FloorToInt((float)renovation2.Collection / 10000f)].StructureIndex, out metaData))
							{
								ManagerScript.S.RenovationManagerCancelRenovation(r);
								ManagerUIScript.S.UpdateDisplayWorkers();
								continue;
							}
						}
						catch
						{
							ManagerScript.S.RenovationManagerCancelRenovation(r);
							ManagerUIScript.S.UpdateDisplayWorkers();
							continue;
						}
						id = metaData.requiredUnlockedID.Substring(0, 5);
					}
					if (renovation2.Type == 4) { id = "SPE03"; }	// a broken wall's job: the skill it needs
					if (renovation2.Room > 0 && (GameUIScript.S.CurrentUIState == GameUIScript.UIState.Room || GameUIScript.S.CurrentUIState == GameUIScript.UIState.Room_Inner))
					{
						if (renovation2.Room == GameUIScript.S.CurrentRoom)
						{
							hoveringTimers[r].GetComponent<TimeHoverUIScript>().Setup(r, id);
							SetTimerActive(r, true);
							// fActiveTimer counts the timers shown in this pass.
							fActiveTimer++;
						}
						else
						{
							SetTimerActive(r, false);
						}
					}
					else if (renovation2.Room == 0 && (GameUIScript.S.CurrentUIState == GameUIScript.UIState.Exterior || GameUIScript.S.CurrentUIState == GameUIScript.UIState.Exterior_Eye))
					{
						hoveringTimers[r].GetComponent<TimeHoverUIScript>().Setup(r, id);
						SetTimerActive(r, true);
						fActiveTimer++;
					}
					else
					{
						SetTimerActive(r, false);
					}
				}
			}
			// The consulted renovation is a single entry outside the Renovations list and always
			// uses the last timer.
			RenovationInProgress renovation = ManagerScript.S.ConsultedRenovation;
			if (renovation.Neighborhood > -1 && renovation.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && renovation.House == ManagerScript.S.CurrentHouseID)
			{
				string id = string.Empty;
				bool badConsultation = false;
				MetaData metaData2 = default(MetaData);
				// A consulted entry of type 0 is cancelled, and the coroutine waits one frame
				// before continuing.
				if (renovation.Type == 0)
				{
					ManagerScript.S.RenovationManagerCancelRenovation(-1);
					badConsultation = true;
					yield return null;
				}
				if (renovation.Type == 1)
				{
					// The timer is switched on before the lookup. A failed lookup cancels the
					// consultation and ends the coroutine at once, so the pending rush UI at the
					// end is not shown either.
					SetTimerActive(hoveringTimers.Count - 1, true);
					try
					{
						if (!ManagerScript.S.GetMetaData(props[renovation.Room][renovation.Set].Collections[Mathf.FloorToInt((float)renovation.Collection / 10000f)].FurnitureIndex, out metaData2))
						{
							ManagerScript.S.RenovationManagerCancelRenovation(-1);
							badConsultation = true;
						}
					}
					catch
					{
						ManagerScript.S.RenovationManagerCancelRenovation(-1);
						badConsultation = true;
					}
					if (badConsultation)
					{
						yield break;
					}
					id = metaData2.requiredUnlockedID.Substring(0, 5);
				}
				if (renovation.Type == 3)
				{
					SetTimerActive(hoveringTimers.Count - 1, true);
					try
					{
						if (!ManagerScript.S.GetMetaData(currentTemplate.Rooms[renovation.Room].FloorCollection[Mathf.FloorToInt((float)renovation.Collection / 10000f)].StructureIndex, out metaData2))
						{
							ManagerScript.S.RenovationManagerCancelRenovation(-1);
							badConsultation = true;
						}
					}
					catch
					{
						ManagerScript.S.RenovationManagerCancelRenovation(-1);
						badConsultation = true;
					}
					if (badConsultation)
					{
						yield break;
					}
					id = metaData2.requiredUnlockedID.Substring(0, 5);
				}
				if (renovation.Type == 2)
				{
					SetTimerActive(hoveringTimers.Count - 1, true);
					try
					{
						if (!ManagerScript.S.GetMetaData(currentTemplate.Rooms[renovation.Room].WallCollection[Mathf.FloorToInt((float)renovation.Collection / 10000f)].StructureIndex, out metaData2))
						{
							ManagerScript.S.RenovationManagerCancelRenovation(-1);
							badConsultation = true;
						}
					}
					catch
					{
						ManagerScript.S.RenovationManagerCancelRenovation(-1);
						badConsultation = true;
					}
					if (badConsultation)
					{
						yield break;
					}
					id = metaData2.requiredUnlockedID.Substring(0, 5);
				}
				if (renovation.Room > 0 && (GameUIScript.S.CurrentUIState == GameUIScript.UIState.Room || GameUIScript.S.CurrentUIState == GameUIScript.UIState.Room_Inner))
				{
					if (renovation.Room == GameUIScript.S.CurrentRoom)
					{
						// Setup receives -1 so the timer knows it stands for the consulted
						// renovation rather than a list entry.
						hoveringTimers[hoveringTimers.Count - 1].GetComponent<TimeHoverUIScript>().Setup(-1, id);
						SetTimerActive(hoveringTimers.Count - 1, true);
					}
				}
				else if (renovation.Room == 0 && (GameUIScript.S.CurrentUIState == GameUIScript.UIState.Exterior || GameUIScript.S.CurrentUIState == GameUIScript.UIState.Exterior_Eye))
				{
					hoveringTimers[hoveringTimers.Count - 1].GetComponent<TimeHoverUIScript>().Setup(-1, id);
					SetTimerActive(hoveringTimers.Count - 1, true);
				}
				else
				{
					SetTimerActive(hoveringTimers.Count - 1, false);
				}
			}
		}
		// showRushOnOpen holds a timer index as its key and a pending flag as its value. The flag
		// is cleared after use, so the rush UI opens only once per request.
		if (showRushOnOpen.Value)
		{
			ShowRenovationRushUI(showRushOnOpen.Key);
			showRushOnOpen = new KeyValuePair<int, bool>(0, false);
		}
	}

	/// <summary>
	/// Turning a timer on moves it under the first anchor that has no children. If every anchor is
	/// taken, the timer stays where it is but is still activated. Turning it off clears its glow
	/// and returns it to storage.
	/// </summary>
	public void SetTimerActive(int index, bool isActive)
	{
		if (isActive)
		{
			foreach (GameObject timerAnchor in timerAnchors)
			{
				if (timerAnchor.transform.childCount == 0)
				{
					hoveringTimers[index].transform.SetParent(timerAnchor.transform, false);
					break;
				}
			}
		}
		else
		{
			hoveringTimers[index].GetComponent<TimeHoverUIScript>().SetGlowOff();
			hoveringTimers[index].transform.SetParent(timerStorage.transform, false);
		}
		hoveringTimers[index].SetActive(isActive);
	}

	/// <summary>
	/// Parking every timer in storage frees all anchors, so the next SetTimerActive calls fill the
	/// anchors again from the first.
	/// </summary>
	public void ResetTimers()
	{
		foreach (GameObject hoveringTimer in hoveringTimers)
		{
			hoveringTimer.transform.SetParent(timerStorage.transform, false);
			hoveringTimer.SetActive(false);
		}
	}

	/// <summary>
	/// Restores the rim colour on the renderers highlighted last time, then collects the renderers
	/// for the problem areas that belong to the current view.
	/// </summary>
	public void ResetWarningIcons()
	{
		foreach (Renderer problemAreaRenderer in problemAreaRenderers)
		{
			// Renderers in the list can be null, for instance when their objects are destroyed, so
			// those are skipped.
			if (problemAreaRenderer != null)
			{
				problemAreaRenderer.material.SetColor("_RimColor", new Color(0.6f, 0f, 0f, 0f));
			}
		}
		problemAreaRenderers.Clear();
		// During a friend visit the list stays empty and no warnings are collected.
		if (ManagerScript.S.VisitingFriend)
		{
			return;
		}
		// Each entry packs a room index in x, a second index into objects[x] in y, and a kind code
		// in z that matches renovation Type: 1 furniture, 3 floor, 2 wall. A z of 0 or less means
		// nothing is collected.
		Vector4[] array = new Vector4[totalProblemAreas.Count];
		totalProblemAreas.CopyTo(array, 0);
		for (int i = 0; i < totalProblemAreas.Count; i++)
		{
			List<Renderer> list = new List<Renderer>();
			if (array[i].z > 0f && isActive[(int)array[i].x])	// a room a broken wall converted has no furniture to warn on
			{
				if ((int)array[i].z == 1)
				{
					// For furniture, the renderers come from the first object of that set, from
					// its children and from the object itself.
					list = new List<Renderer>(objects[(int)array[i].x][(int)array[i].y][0].GetComponentsInChildren<Renderer>());
					Renderer component = objects[(int)array[i].x][(int)array[i].y][0].GetComponent<Renderer>();
					if (component != null)
					{
						list.Add(component);
					}
				}
				if ((int)array[i].z == 3)
				{
					foreach (GameObject floor in floors[(int)array[i].x])
					{
						// For a floor, the renderer on the first child of every floor object in
						// the room is used.
						list.Add(floor.transform.GetChild(0).GetComponent<Renderer>());
					}
				}
				if ((int)array[i].z == 2)
				{
					// For walls, every renderer under each wall assigned to the room is used.
					foreach (int item in wallAssignedToRoom[(int)array[i].x])
					{
						Renderer[] componentsInChildren = wallObjects[item].GetComponentsInChildren<Renderer>();
						foreach (Renderer item2 in componentsInChildren)
						{
							list.Add(item2);
						}
					}
				}
			}
			// In a room view, interior entries are added only for the current room. For example,
			// with x = 2 they are added when room 2 is open and dropped when room 3 is. The
			// continue keeps interior entries away from the exterior check below.
			if ((int)array[i].x > 0 && array[i].z > 0f)
			{
				if (GameUIScript.S.CurrentUIState == GameUIScript.UIState.Room || GameUIScript.S.CurrentUIState == GameUIScript.UIState.Room_Inner)
				{
					if ((int)array[i].x == GameUIScript.S.CurrentRoom)
					{
						foreach (Renderer item3 in list)
						{
							problemAreaRenderers.Add(item3);
						}
					}
					continue;
				}
			}
			// Exterior entries, those with x = 0, are collected only in the two exterior views.
			if ((int)array[i].x == 0 && array[i].z > 0f && (GameUIScript.S.CurrentUIState == GameUIScript.UIState.Exterior || GameUIScript.S.CurrentUIState == GameUIScript.UIState.Exterior_Eye))
			{
				foreach (Renderer item4 in list)
				{
					problemAreaRenderers.Add(item4);
				}
			}
		}
	}

	/// <summary>
	/// Disables the full-screen background click button and hides the rush panel on every timer.
	/// </summary>
	public void HideRenovationRushUI()
	{
		backgroundClick.gameObject.SetActive(false);
		backgroundClick.interactable = false;
		foreach (GameObject hoveringTimer in hoveringTimers)
		{
			hoveringTimer.GetComponent<TimeHoverUIScript>().HideRushUI();
		}
	}

	/// <summary>
	/// An index of -1 is mapped to the last timer, the one kept for the consulted renovation.
	/// SetupRush still receives the original index. For example, with five timers, -1 gives timer
	/// 4. Every other timer is unfocused.
	/// </summary>
	public void ShowRenovationRushUI(int index)
	{
		backgroundClick.gameObject.SetActive(true);
		backgroundClick.interactable = true;
		int num = index;
		if (index == -1)
		{
			num = hoveringTimers.Count - 1;
		}
		hoveringTimers[num].GetComponent<TimeHoverUIScript>().SetupRush(index);
		for (int i = 0; i < hoveringTimers.Count; i++)
		{
			if (i != num)
			{
				hoveringTimers[i].GetComponent<TimeHoverUIScript>().Unfocus();
			}
		}
	}
}
