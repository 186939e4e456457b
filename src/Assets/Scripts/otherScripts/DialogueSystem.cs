/*
 * A Unity dialogue box that types one conversation line at a time, character by character. Setup
 * splits the text into lines on newlines; each line's first space-separated token is a speaker
 * name, optionally followed by ':' and left and right portrait keys. FixedUpdate appends one
 * character each time dialogueSpeed elapses while ready is set. Next either finishes the current
 * line at once or loads the following one, consuming fullDialogue from the front.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueSystem : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently awakened instance, giving other scripts one shared access
	/// point.
	/// </summary>
	public static DialogueSystem S = null;

	public float dialogueSpeed = 0.1f;

	/// <summary>
	/// Lines not yet shown, with the speaker token still at the start of each.
	/// </summary>
	List<string> fullDialogue = new List<string>();
	/// <summary>
	/// Words of the shown line, kept so Next can print the whole line at once.
	/// </summary>
	List<string> currentDialogue = new List<string>();
	/// <summary>
	/// Words still to type; the head is the word in progress.
	/// </summary>
	List<string> dialogue = new List<string>();
	float dialogueTimer;
	int currentLineSize;
	/// <summary>
	/// Text box width, compared against summed font glyph widths to decide wrapping.
	/// </summary>
	float maxLineSize;
	int currentWordIndex;
	int sortOrder;
	int siblingIndex;
	bool ready;
	HFTextUIHelper dialogueText;
	HFTextUIHelper nameTag;
	Image leftChar;
	Image rightChar;
	GameObject moreDialogue;
	Font font;
	char[] currentWord = new char[0];

	void Awake()
	{
		S = this;

		dialogueText = transform.Find("Dialogue/Text").GetComponent<HFTextUIHelper>();
		nameTag = transform.Find("Header/Text").GetChild(1).GetChild(0).GetComponent<HFTextUIHelper>();
		leftChar = transform.Find("LeftChar").GetComponent<Image>();
		rightChar = transform.Find("RightChar").GetComponent<Image>();
		moreDialogue = transform.Find("Dialogue/More").GetChild(0).GetChild(2).gameObject;

		maxLineSize = Mathf.Abs(dialogueText.gameObject.GetComponent<RectTransform>().rect.width);
		font = dialogueText.gameObject.GetComponent<Text>().font;
	}

    private void OnEnable()
    {
		AudioManager.S.PlayUISound(AudioManager.UISoundType.DIALOGUE_POPUP);
		// Saves the sibling index and canvas sorting order so OnDisable can restore them after the
		// box is drawn on top.
		siblingIndex = this.transform.GetSiblingIndex();
		this.transform.SetSiblingIndex(this.transform.parent.childCount - 1);
		sortOrder = GetComponentInParent<Canvas>().sortingOrder;
		GetComponentInParent<Canvas>().sortingOrder = 10;
	}

    private void OnDisable()
    {
		this.transform.SetSiblingIndex(siblingIndex);
		GetComponentInParent<Canvas>().sortingOrder = sortOrder;
	}

    void FixedUpdate()
	{
		if (dialogue.Count > 0 && ready)
		{
			dialogueTimer += Time.deltaTime;

			if (dialogueTimer > dialogueSpeed)
			{
				// A word is finished when the index reaches its length. The next word gets a
				// leading space, which becomes '\n' if its width would push the line past
				// maxLineSize.
				if (currentWordIndex == dialogue[0].Length)
				{
					dialogue.RemoveAt(0);
					currentWordIndex = 0;
					if (dialogue.Count > 0)
					{
						int wordSize = 0;
						dialogue[0] = dialogue[0].Insert(0, " ");
						currentWord = dialogue[0].ToCharArray();
						foreach (char c in currentWord)
						{
							CharacterInfo info = new CharacterInfo();
							font.GetCharacterInfo(c, out info);

							wordSize += info.glyphWidth;
						}
						if (wordSize + currentLineSize > maxLineSize)
						{
							currentWord[0] = '\n';
							currentLineSize = wordSize;
						}
					}
					else
					{
						// After the last word, the "more" indicator shows only if further lines
						// remain.
						moreDialogue.SetActive(fullDialogue.Count > 0);
						ready = false;

						currentWord = new char[0];
					}

				}

				// currentWord is empty once the line is done or had no words, so nothing is
				// appended.
				if (currentWord.Length > 0)
					dialogueText.text += currentWord[currentWordIndex];
				dialogueTimer = 0;
				currentWordIndex += 1;
			}
		}
	}

	public void Setup(string dialogue)
	{
		ready = false;
		// Example: "Ann_B:happy:sad Hi there" shows the name "Ann B", the "happy" portrait on the
		// left and "sad" on the right, then types "Hi there".
		fullDialogue = new List<string>(dialogue.Split('\n'));
		if (dialogue.Length > 0)
		{
			this.dialogue = new List<string>(fullDialogue[0].Split(' '));
			List<string> name = new List<string>(this.dialogue[0].Split(':'));
			nameTag.text = name[0].Replace('_', ' ');
			if (name.Count > 1)
			{
				Sprite emoji = null;
				if (ManagerScript.S.Emojis.TryGetValue(name[1], out emoji))
				{
					leftChar.gameObject.SetActive(true);
					leftChar.sprite = emoji;
				}
				else
					leftChar.gameObject.SetActive(false);

			}
			if (name.Count > 2)
			{
				Sprite emoji = null;
				if (ManagerScript.S.Emojis.TryGetValue(name[2], out emoji))
				{
					rightChar.gameObject.SetActive(true);
					rightChar.sprite = emoji;
				}
				else
					rightChar.gameObject.SetActive(false);
			}

			// Typing starts only if at least one word follows the speaker token.
			ready = this.dialogue.Count > 1;

			// Drops the speaker token so only spoken words remain.
			this.dialogue.RemoveAt(0);
			currentDialogue = new List<string>(this.dialogue);
			currentWord = ready ? this.dialogue[0].ToCharArray() : new char[0];
			fullDialogue.RemoveAt(0);

		}

		currentWordIndex = 0;
		dialogueTimer = 0.0f;
	}

	// Go to next line.
	public void Next()
	{
		moreDialogue.SetActive(false);
		// A press while typing prints the full line, words joined by single spaces, and stops
		// typing.
		if (ready && dialogue.Count > 0) //previous line is not over.
		{
			dialogueText.text = string.Empty;
			for (int i = 0; i < currentDialogue.Count; i++)
			{
				string word = currentDialogue[i];
				if (i > 0)
					word = word.Insert(0, " ");

				dialogueText.text += word;
			}
			dialogue.Clear();
			ready = false;

			moreDialogue.SetActive(fullDialogue.Count > 0);
		}

		else if (!ready && dialogue.Count == 0) //go to next line.
		{
			ready = false;
			if (fullDialogue.Count > 0)
			{
				dialogueText.text = string.Empty;
				dialogue = new List<string>(fullDialogue[0].Split(' '));
                List<string> name = new List<string>(dialogue[0].Split(':'));
				nameTag.text = name[0];
				nameTag.text = name[0].Replace('_', ' ');
				
				if (name.Count > 1)
				{
					Sprite emoji = null;
					if (ManagerScript.S.Emojis.TryGetValue(name[1], out emoji))
					{
						leftChar.gameObject.SetActive(true);
						leftChar.sprite = emoji;
					}
					else
						leftChar.gameObject.SetActive(false);

				}
				if (name.Count > 2)
				{
					Sprite emoji = null;
					if (ManagerScript.S.Emojis.TryGetValue(name[2], out emoji))
					{
						rightChar.gameObject.SetActive(true);
						rightChar.sprite = emoji;
					}
					else
						rightChar.gameObject.SetActive(false);
				}
				ready = dialogue.Count > 1;

				dialogue.RemoveAt(0);
				currentDialogue = new List<string>(dialogue);
				currentWord = ready ? dialogue[0].ToCharArray() : new char[0];
				fullDialogue.RemoveAt(0);
				currentWordIndex = 0;
				dialogueTimer = 0.0f;

				AudioManager.S.PlayUISound(AudioManager.UISoundType.DIALOGUE_NEXT);
			}
			else //end of conversation.
				dialogueText.text = string.Empty;
		}
	}
}
