/*
 * Holds one language choice for a button, and Init sets the language and selection and tints the
 * image with the selected or unselected color.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageButtonScript : MonoBehaviour
{
    public bool selected;  
    public Button languageButton;
    public Image image;
    public HFTextUIHelper hfTextHelper;

    public string language;

    public Color selectedColor;
    public Color unselectedColor;

    public void Init(string language, bool isSelected = false)
    {
        this.language = language;
        selected = isSelected;
        image.color = selected ? selectedColor : unselectedColor;
    }
}
