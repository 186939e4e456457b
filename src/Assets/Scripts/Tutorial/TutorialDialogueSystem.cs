/*
 * Shows tutorial dialogue for Chip and Jo. Speak picks name plates from the speaker and a portrait
 * from the shown character and expression, and stops any playing voice-over. It then starts
 * RollDialogue, which types the line into dialogueText one character at a time. SkipDialogue
 * writes the whole line at once. Speak, SkipDialogue and RollDialogue share dialogue,
 * currentWordIndex, dialogueTimer and rollDialogue, and the roll ends when dialogue is cleared or
 * rollDialogue goes false. Hide turns off only the main panel, and other code reaches this
 * component through S.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TutorialDialogueSystem : MonoBehaviour {

	#region Singleton
	private static TutorialDialogueSystem instance;
	#endregion

	public GameObject mainPanel;
    public GameObject skipPanel;
	#region Images
	public Image
	ChipHappy, ChipConflict, ChipSerious_Fun, ChipSilly, ChipSad, ChipNamePlate, JoHappy, JoConflict, JoSerious_Fun, JoSilly, JoSad, JoNamePlate, dialoguePanel;
	#endregion

	public HFTextUIHelper dialogueText;

	string dialogue = string.Empty;
	float dialogueTimer;
	int currentWordIndex;

	bool rollDialogue;

	public enum Expression
	{
		HAPPY,
		CONFILCT,
		SERIOUS_FUN,
		SILLY,
		SAD

	}

	public enum character
	{
		Chip,
		Jo,
		Both
	}
    /// <summary>
    /// The first access searches the scene and caches the result. If no instance exists, it returns
    /// null and searches again on the next access.
    /// </summary>
    public static TutorialDialogueSystem S{
        get {
            if(instance == null)
            {
                instance = FindObjectOfType(typeof(TutorialDialogueSystem)) as TutorialDialogueSystem;
                return instance;
            }
            return instance;
        }
    }

	public void Hide(){
		mainPanel.SetActive(false);
	}

	public void Speak(character whosTalking, character whosShowing, string speech, Expression expression, AudioClip voiceOver = null)
	{
		// Every portrait is turned off first, so only the ones picked below end up visible.
		ChipHappy.gameObject.SetActive(false);
		ChipConflict.gameObject.SetActive(false);
		ChipSerious_Fun.gameObject.SetActive(false);
		ChipSilly.gameObject.SetActive(false);
		ChipSad.gameObject.SetActive(false);
		JoHappy.gameObject.SetActive(false);
		JoConflict.gameObject.SetActive(false);
		JoSerious_Fun.gameObject.SetActive(false);
		JoSilly.gameObject.SetActive(false);
		JoSad.gameObject.SetActive(false);

		dialogueText.text = string.Empty;
		currentWordIndex = 0;
        dialogue = speech;
		var time = 0f;
        
		#region SoundEffect
		// Stops voice-over through AudioManager when ManagerScript.S exists. Otherwise it uses the
		// tutorial's own audio manager.
		if (ManagerScript.S == null)
		{
			TutorialAudioManager.S.StopVoiceOver();
		}
		else
		{
			AudioManager.S.StopVoiceOver();
		}
		#endregion
		// time is 0, so the speed is 0 for any non-empty line. RollDialogue then adds one
		// character on each frame where the accumulated frame time is above 0.
		float animationSpeedMultiplier = time / speech.Length;
		animationSpeedMultiplier *= 0.7f;

		ChipNamePlate.gameObject.SetActive(false);
		JoNamePlate.gameObject.SetActive(false);
		// Both shows both name plates.
		if (whosTalking == character.Chip)
		{
			ChipNamePlate.gameObject.SetActive(true);
		}
		else if (whosTalking == character.Jo)
		{
			JoNamePlate.gameObject.SetActive(true);
		}
		else if (whosTalking == character.Both)
		{
			ChipNamePlate.gameObject.SetActive(true);
			JoNamePlate.gameObject.SetActive(true);
		}

		if (whosShowing == character.Chip)
		{
			switch (expression)
			{
				case Expression.CONFILCT:
					ChipConflict.gameObject.SetActive(true);
					break;
				case Expression.HAPPY:
					ChipHappy.gameObject.SetActive(true);
					break;
				case Expression.SERIOUS_FUN:
					ChipSerious_Fun.gameObject.SetActive(true);
					break;
				case Expression.SILLY:
					ChipSilly.gameObject.SetActive(true);
					break;
				case Expression.SAD:
					ChipSad.gameObject.SetActive(true);
					break;
			}
		}
		else if (whosShowing == character.Jo)
		{
			switch (expression)
			{
				case Expression.CONFILCT:
					JoConflict.gameObject.SetActive(true);
					break;
				case Expression.HAPPY:
					JoHappy.gameObject.SetActive(true);
					break;
				case Expression.SERIOUS_FUN:
					JoSerious_Fun.gameObject.SetActive(true);
					break;
				case Expression.SILLY:
					JoSilly.gameObject.SetActive(true);
					break;
				case Expression.SAD:
					JoSad.gameObject.SetActive(true);
					break;
			}
		}
		else if (whosShowing == character.Both)
		{
			switch (expression)
			{
				case Expression.CONFILCT:
					ChipConflict.gameObject.SetActive(true);
					break;
				case Expression.HAPPY:
					ChipHappy.gameObject.SetActive(true);
					break;
				case Expression.SERIOUS_FUN:
					ChipSerious_Fun.gameObject.SetActive(true);
					break;
				case Expression.SILLY:
					ChipSilly.gameObject.SetActive(true);
					break;
				case Expression.SAD:
					ChipSad.gameObject.SetActive(true);
					break;
			}
			switch (expression)
			{
				case Expression.CONFILCT:
					JoConflict.gameObject.SetActive(true);
					break;
				case Expression.HAPPY:
					JoHappy.gameObject.SetActive(true);
					break;
				case Expression.SERIOUS_FUN:
					JoSerious_Fun.gameObject.SetActive(true);
					break;
				case Expression.SILLY:
					JoSilly.gameObject.SetActive(true);
					break;
				case Expression.SAD:
					JoSad.gameObject.SetActive(true);
					break;
			}
		}

		mainPanel.SetActive(true);

		rollDialogue = true;

		// Stops the previous roll, so two coroutines never append to the same text.
		StopAllCoroutines();
		StartCoroutine(RollDialogue(animationSpeedMultiplier));
        
        skipPanel.SetActive(true);
    }

    /// <summary>
    /// Clearing dialogue makes the running roll's loop condition fail on its next check.
    /// </summary>
    public void SkipDialogue()
    {
        rollDialogue = false;
        dialogueText.text = dialogue;
        dialogue = string.Empty;
        currentWordIndex = 0;

        if (ManagerScript.S == null)
        {
            TutorialAudioManager.S.StopVoiceOver();
        }
        else
        {
            AudioManager.S.StopVoiceOver();
        }

        skipPanel.SetActive(false);
    }
	#region CO-Routine
	/// <summary>
	/// Example with "Hi" and speed 0: the first frame adds 'H', the second adds 'i', and the third
	/// finds the index equal to 2. It then clears the line and hides the skip panel.
	/// </summary>
	IEnumerator RollDialogue(float dialogueSpeed)
	{
		while (dialogue != string.Empty && rollDialogue)
		{
			dialogueTimer += Time.deltaTime;
			if (dialogueTimer > dialogueSpeed)
			{
				if (currentWordIndex == dialogue.Length)
				{
					dialogue = string.Empty;
					currentWordIndex = 0;
					rollDialogue = false;
                    skipPanel.SetActive(false);
                    yield return null;
				}
				else
				{
					dialogueText.text += dialogue[currentWordIndex];
					dialogueTimer = 0;
					currentWordIndex += 1;
				}
			}
			yield return null;
		}
	}
	#endregion
}
