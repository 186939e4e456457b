/*
 * Row in a consultation list with a label, a remove button and a consult button, all bound by
 * child index. Start wires remove to the ReceiveConsultationListUIScript four parents up. Setup
 * builds the label from the current template and stores the id and index that the remove click
 * sends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DonationButtonScript : MonoBehaviour {
	private Button removeButton;
	private Button consultButton;
	private HFTextUIHelper text;
	
	private int id = -1;
	private int index = -1;
	// Use this for initialization
	void Awake () {
		text = transform.GetChild(0).GetComponent<HFTextUIHelper>();
		removeButton = transform.GetChild(1).GetComponent<Button>();
		consultButton = transform.GetChild(2).GetComponent<Button>();
	}
	
	void Start() {
		removeButton.onClick.AddListener(delegate {
			// id and index are read when the click happens, so any value set later through ID or
			// Index is what gets sent.
			transform.parent.parent.parent.parent.GetComponent<ReceiveConsultationListUIScript>().RemoveConsultation(id, index);
		});
		consultButton.onClick.AddListener(delegate {
			
		});
	}
	
	public void Setup(int room, CollectionToolUIScript.CollectionType type, int set, int index, int id) {
		Template template = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, ManagerScript.S.CurrentTemplate,
			false);
		
		if (set > -1) {
			// RoomTypes is indexed with room-1 while Rooms uses room itself, so room must be at
			// least 1. For example, room 2 reads RoomTypes[1] for the name and Rooms[2] for the
			// prop set.
			text.text = template.RoomTypes[room-1].RoomName + " - " + type + ", " + template.Rooms[room].Props[set].SetType;
		}
		else {
			text.text = template.RoomTypes[room-1].RoomName + " - " + type;
		}
		
		this.index = index;
		this.id = id;
		
		// Consult starts disabled and is enabled only when the donation at id has at least one
		// entry, so id must be a valid index into Donations.
		consultButton.interactable = false;
		if(ManagerScript.S.Donations[id].List.Count > 0)
			consultButton.interactable = true;
	}
	
	public int ID {
		get {
			return this.id;
		}
		set{
			this.id = value;
		}
	}
	
	public int Index {
		get {
			return this.index;
		}
		set {
			this.index = value;
		}
	}
}
