/*
 * Builds a scrollable list of language buttons, one per language that GameTextManager supports,
 * and tracks which one the player has picked. Start reads the preferred language and stores it as
 * both current and previous. It then creates a button per language under content and scrolls so
 * the button for the preferred language comes into view. Clicking a button sets currentLanguage
 * and calls UpdateButtons, which recolors every registered button so only the match shows
 * selectedColor. Other code can compare PreviousLanguage with CurrentLanguage to see whether the
 * choice changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelectionUI : MonoBehaviour
{
    public GameObject languageButton;
    public GameObject content;
    public List<LanguageButtonScript> languageButtons = new List<LanguageButtonScript>();

    private GameObject currentObj;

    /// <summary>
    /// Compared case-insensitively with each button's language, and replaced in Start by the
    /// preferred language.
    /// </summary>
    private string currentLanguage = "english";
    private string previousLanguage = string.Empty;

    public string PreviousLanguage{
        get{
            return previousLanguage;
        }
    }

    public string CurrentLanguage
    {
        get
        {
            return currentLanguage;
        }
        set
        {
            currentLanguage = value;
        }
    }

    void Start()
    {
        currentLanguage = GameTextManager._instance.GetPreferredLanguage();

        // Set only here, so PreviousLanguage keeps the language that was active when the list was
        // built.
        previousLanguage = currentLanguage;
        ScrollRect rect = GetComponentInChildren<ScrollRect>();
        // populate languages
        foreach (var language in GameTextManager._instance.SupportedLanguages)
        {
            var cultInfo = new System.Globalization.CultureInfo("en-US", false);
            var textInfo = cultInfo.TextInfo;
            GameObject newObj = Instantiate(languageButton, Vector3.zero, Quaternion.identity, content.transform) as GameObject;
            // Title casing uses en-US rules whatever the device culture, so "english" becomes
            // "English"; the label below also turns underscores into spaces, so "a_b" reads "A B".
            newObj.name = textInfo.ToTitleCase(language);
            LanguageButtonScript tmpLanguageButtonScript = newObj.GetComponent<LanguageButtonScript>();
            tmpLanguageButtonScript.hfTextHelper.text = textInfo.ToTitleCase(language.Replace("_", " "));
            tmpLanguageButtonScript.Init(language, language.ToLower() == currentLanguage.ToLower() ? true : false);
            if (language.ToLower() == currentLanguage.ToLower())
            {
                currentObj = newObj;
            }
            // Each loop iteration captures its own language and button, so every listener selects
            // its own entry.
            tmpLanguageButtonScript.languageButton.onClick.AddListener(() => 
            {
                currentLanguage = language;
                tmpLanguageButtonScript.selected = true;
                tmpLanguageButtonScript.image.color = tmpLanguageButtonScript.selectedColor;
                Debug.Log(DebugInfo.ColorString("button: " + language, DebugInfo.Orange));
                UpdateButtons();
            });
            languageButtons.Add(tmpLanguageButtonScript);
        }
        if (rect.content.childCount > 0)
        {
            Canvas.ForceUpdateCanvases();
            // Forcing a canvas update first gives the new buttons valid layout positions; the
            // content then shifts by the offset between its own position and the current button's,
            // both in the ScrollRect's local space, which brings that button to the view's origin.
            rect.content.anchoredPosition = (Vector2)rect.transform.InverseTransformPoint(rect.content.position) - (Vector2)rect.transform.InverseTransformPoint(currentObj.transform.position);
        }
    }

    public void UpdateButtons()
    {
        Debug.Log(DebugInfo.ColorString("currentLanguage: " + currentLanguage, DebugInfo.Orange));
        foreach (var tmpButton in languageButtons)
        {
            // Case-insensitive, matching the comparison used in Start.
            if (tmpButton.language.ToLower() != currentLanguage.ToLower())
            {
                tmpButton.image.color = tmpButton.unselectedColor;
            }
            else
            {
                Debug.Log(DebugInfo.ColorString("currentLanguage: " + currentLanguage + " text " + tmpButton.language, DebugInfo.CornflowerBlue));
                tmpButton.image.color = tmpButton.selectedColor;
            }
        }
    }
}
