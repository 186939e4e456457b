/*
 * Holds one mission's ID, description texts, reward amounts, trigger and threshold, and converts
 * it to and from a JSON object. Description texts come from GameTextManager's mission texts when a
 * text exists for the ID, and from the stored arrays otherwise. Multi-part descriptions are kept
 * in JSON as one '|'-joined string and split again on reading. WriteJSON serializes through the
 * implicit conversion to JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WyrmTale;

public class MissionRow {
	private string id = string.Empty;
	private string[] descriptions = new string[0];
	private string[] fullDescriptions = new string[0];
	private int heartsReward;
	private int capitalReward;
	private int sweatReward;
	private MissionManager.Triggers actionTrigger;
	private string threshold = string.Empty;

	public string ID {
		get {return id; }
		set {id = value; }
	}

	public string[] Descriptions {
		get { 
			// A non-empty looked-up text wins over the array set through the setter, and it is
			// split on '|' into one entry per part.
			string gameTextToSplit = GameTextManager._instance.GetText(id, GameTextManager.GameTextType.missions, string.Empty);
			if (gameTextToSplit == string.Empty)
				return descriptions;
			else
				return gameTextToSplit.Split('|');
		}
		set {descriptions = value; }
	}

	public string[] FullDescriptions {
		get { 
			// The same lookup as Descriptions, under the key ID plus "_description".
			string gameTextToSplit = GameTextManager._instance.GetText(id + "_description", GameTextManager.GameTextType.missions, string.Empty);
			if (gameTextToSplit == string.Empty)
				return fullDescriptions;
			else
				return gameTextToSplit.Split('|');
		}
		set {fullDescriptions = value; }
	}

	public int HeartsReward {
		get { return heartsReward; }
		set { heartsReward = value; }
	}

	public int CapitalReward {
		get { return capitalReward; }
		set { capitalReward = value; }
	}

	public int SweatReward {
		get { return sweatReward; }
		set { sweatReward = value; }
	}

	public MissionManager.Triggers ActionTrigger {
		get { return actionTrigger; }
		set { actionTrigger = value; }
	}

	public string Threshold {
		get { return threshold; }
		set{ threshold = value; }
	}

	public static implicit operator JSON (MissionRow missionRow){
			JSON data = new JSON();
			data["ID"] = missionRow.ID;
			string descriptions = string.Empty;
			foreach (string description in missionRow.Descriptions)
				descriptions += description + "|";
			// Drops the trailing separator, so ["a","b"] becomes "a|b". An empty array leaves the
			// string empty.
			if (descriptions.Length > 0)
				descriptions = descriptions.Remove(descriptions.Length -1, 1);
			data["Description"] = descriptions;
			descriptions = string.Empty;
			foreach (string fullDescription in missionRow.FullDescriptions)
				descriptions += fullDescription + "|";
			if (descriptions.Length > 0)
				descriptions = descriptions.Remove(descriptions.Length -1, 1);
			data["FullDescription"] = descriptions;

			data["Hearts"] = missionRow.HeartsReward;
			data["Sweat"] = missionRow.SweatReward;
			data["Capital"] = missionRow.CapitalReward;
			data["Action"] = missionRow.ActionTrigger.ToString();
			data["Threshold"] = missionRow.Threshold;
			return data;
	}

	/// <summary>
	/// Reading an empty description string gives a one-element array holding "" and not an empty
	/// array.
	/// </summary>
	public static explicit operator MissionRow(JSON value){
		MissionRow missionRow = new MissionRow();

		missionRow.ID = value.ToString("ID");
		string descriptions = value.ToString("Description");
		missionRow.Descriptions = descriptions.Split('|');
		descriptions = value.ToString("FullDescription");
		missionRow.FullDescriptions = descriptions.Split('|');
		missionRow.HeartsReward = value.ToInt("Hearts");
		missionRow.SweatReward = value.ToInt("Sweat");
		missionRow.CapitalReward = value.ToInt("Capital");
		// Enum.Parse throws if the Action value is not a name of a Triggers member.
		missionRow.ActionTrigger = (MissionManager.Triggers)Enum.Parse(typeof(MissionManager.Triggers),  value.ToString("Action"));
		missionRow.Threshold = value.ToString("Threshold");

		return missionRow;

	}
	
	/// <summary>
	/// The name argument is not read.
	/// </summary>
	public string WriteJSON (string name){
	
	JSON serializedMissionToSave = new JSON();
		// Only the Local storage type fills the JSON. Any other type serializes the empty JSON
		// created above.
		switch (CloudStorageDataManager.usingCouldStorageType){
		case CloudStorageType.Local:
			serializedMissionToSave = this;
			break;
		}
		return serializedMissionToSave.serialized;
	}
	
	public MissionRow () {

	}
}
