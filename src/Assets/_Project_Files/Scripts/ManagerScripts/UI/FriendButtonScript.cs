/*
 * Friend-list button that binds its avatar image and name label by child index in Awake. Setup
 * shows the name, cut to twelve characters plus "...". When an ID is given, it also loads the
 * avatar by name and keeps the ID for PlayerID.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FriendButtonScript : MonoBehaviour {
	private Image friendAvatar;
	private HFTextUIHelper username;
	
	private string playerID = string.Empty;
	
	// Use this for initialization
	void Awake () {
		friendAvatar = transform.GetChild(1).GetChild(0).GetComponent<Image>();
		username = transform.GetChild(3).GetComponent<HFTextUIHelper>();
	}
	
	public void Setup(string playerName, string playerID = "") {
		string trimmedName = playerName;
		// A 15-character name becomes its first 12 characters followed by "...", and a name of 12
		// or fewer is shown unchanged.
		if(playerName.Length > 12)
			trimmedName = trimmedName.Remove(12) + "...";
		username.text = trimmedName;
		
		if(playerID != string.Empty) {
			friendAvatar.sprite = ManagerScript.S.GetFriendAvatar(playerName);
			this.playerID = playerID;
		}
	}

	public string PlayerID{
		get{
			return this.playerID;
		}	
	}
}
