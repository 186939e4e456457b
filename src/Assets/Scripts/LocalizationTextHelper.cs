using UnityEngine;
using WyrmTale;

/// <summary>
/// Holds one parsed JSON object for text lookups.
/// </summary>
public class LocalizationTextHelper : MonoBehaviour
{
	private JSON js;
	public LocalizationTextHelper (string jsonObj) {
		js = new JSON{serialized = jsonObj};
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Gets the game text.
	/// </summary>
	/// <returns>The game text.</returns>
	public string getGameText(string key) {
		string gameText = null;
		try {
			// Any failure here, such as a missing key or a value that is not a JSON object, is
			// caught, logged, and yields null.
			gameText = ((JSON)js.fields[key]).ToString();
		} catch {
			Debug.LogError("TEXTMANAGER :: getTutorialDialogue :: JSON ERROR GETTING TUTORIAL TEXT");
		}
		return gameText;
	}
}
