/*
 * Wraps a Unity UI Text so that what it shows is always rebuilt from a stored source string, with
 * rich-text size and color tags added. It also switches three effect components (BetterOutline,
 * SoftShadow, Outline) on or off to match the chosen color style. Format does the work: it makes
 * sure the components are cached, picks a size, wraps originalText in a size tag and then a color
 * tag, and sets the effects. The text, size, color, TextID and GameTextType setters each call
 * Format, so every change redraws at once. Start first loads the string from GameTextManager by
 * ID, then formats.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity adds these components when the helper is attached in the editor; GetCurrentTextComponent
/// still adds any that are missing at runtime before using them.
/// </summary>
[RequireComponent(typeof(Text))]
[RequireComponent(typeof(BetterOutline))]
[RequireComponent(typeof(SoftShadow))]
[RequireComponent(typeof(Outline))]


public class HFTextUIHelper : MonoBehaviour
{
	#region Constructors

	/// <summary>
	/// When false, best fit is turned on and Format pins fontSize and resizeTextMaxSize to the
	/// computed size, writing that size back to customTextSize. When true, best fit is off and only
	/// the inline size tag sets the size.
	/// </summary>
	public bool BestFitOverRide;

	#endregion Constructors

	#region HelperMethods
	/// <summary>
	/// Each member maps to a point size in Format's first switch, e.g. Header is 75 and Tiny is 20.
	/// </summary>
	public enum TextType
	{
		Header,
		PrimaryInformation,
		SecondaryInformation,
		TertiaryInformation,		
		Focus,
		ButtonLabel,
		Tiny,
		FanFareText,
		CheckListCardText,
		NextOfferText
	};

	/// <summary>
	/// Scratch value filled by Format. int.TryParse sets it to 0 when parsing fails, and the switch
	/// then overwrites it; every TextType member has a case.
	/// </summary>
	private int textSize = 0;

	/// <summary>
	/// Clears customTextSize so that Format's TryParse fails and the table size is used. Without
	/// this, the size that Format wrote back last time would keep winning.
	/// </summary>
	public void SetTextSize(TextType newTextType)
	{
		currentTextType = newTextType;
		customTextSize = string.Empty;
		Format();
	}

	/// <summary>
	/// Effect colors applied to BetterOutline and SoftShadow by some color styles; preservedColor6
	/// and preservedColor7 are partly transparent, with alpha 75 and 128 out of 255.
	/// </summary>
	static Color32 preservedColor1 = new Color32(50, 50, 50, 255);
	static Color32 preservedColor2 = new Color32(83, 127, 111, 255);
	static Color32 preservedColor3 = new Color32(44, 111, 127, 255);
	static Color32 preservedColor4 = new Color32(228, 145, 1, 255);
	static Color32 preservedColor5 = new Color32(210, 67, 57, 255);
	static Color32 preservedColor6 = new Color32(255, 255, 255, 75);
	static Color32 preservedColor7 = new Color32(0, 0, 0, 128);

	/// <summary>
	/// Every member has a case in Format's color switch that picks a hex color and the effect
	/// states. A new member without a case would get only the size tag and leave the effects as
	/// they were.
	/// </summary>
	public enum ColorType
	{
		StandardText,
		WhiteText,
		RedText,
		GreenText,
		GreyText,
		ButtonText_Standard,
		ButtonText_OutOfCurrency,
		Capital_InIcon,
		Sweat_NotEnough,
		Sweat_InIcon,
		CompletedAchievements,
		ChecklistItemReady,
		Blood_InIcon,
		CheckListCompleted,
		Store_Blood,
		Store_Worker,
		FanFare_Text,
		CheckListCard_Text,
		Store_Worker_Add,
		Store_Worker_Sweat,
		DarkBrownText,
		LightBrownText,
		BlackText,
		OffWhite,
		BrownBlackText,
		VanillaText,
		LightYellow,
		BrownText,
		GreenishBlue, Pink, OFFER_PRICE_YELLOW, OFFER_PRICE_RED

	};

	/// <summary>
	/// Leaves customTextSize as it is, so the size stays the same and only the color tag and
	/// effects change.
	/// </summary>
	public void SetTextColor(ColorType newColorType)
	{
		currentColorType = newColorType;
		Format();
	}

	/// <summary>
	/// Cached component references; they start null and are filled lazily by
	/// GetCurrentTextComponent whenever Format, CopyFromSource or the color getter find one
	/// missing.
	/// </summary>
	Text currentTextComponent;
	BetterOutline currentOutlineComponent;	
	SoftShadow currentShadowComponent;
	Outline currentTextOutline;
	/// <summary>
	/// For each of the four components, a missing one is added and cached, and an existing one is
	/// cached only if the field is still null. Every call also resets best fit from BestFitOverRide
	/// and the Outline distance to (2,-2).
	/// </summary>
	public void GetCurrentTextComponent()
	{
		if(gameObject.GetComponent<Text>() == null)
			currentTextComponent = gameObject.AddComponent<Text>();
		else
		if(currentTextComponent == null)
			currentTextComponent = gameObject.GetComponent<Text>();

		if(BestFitOverRide == false)
		currentTextComponent.resizeTextForBestFit = true;
		else
		currentTextComponent.resizeTextForBestFit = false;

		if(gameObject.GetComponent<BetterOutline>() == null)
			currentOutlineComponent = gameObject.AddComponent<BetterOutline>();
		else
		if(currentOutlineComponent == null)
			currentOutlineComponent = gameObject.GetComponent<BetterOutline>();

		if(gameObject.GetComponent<SoftShadow>() == null)
			currentShadowComponent = gameObject.AddComponent<SoftShadow>();
		else
		if(currentShadowComponent == null)
			currentShadowComponent = gameObject.GetComponent<SoftShadow>();

		if(gameObject.GetComponent<Outline>() == null)
			currentTextOutline = gameObject.AddComponent<Outline>();
		else
		if(currentTextOutline == null)
			currentTextOutline = gameObject.GetComponent<Outline>();

		currentTextOutline.effectDistance = new Vector2(2,-2);
	}

	/// <summary>
	/// The order matters: the looked-up string must be in originalText before Format wraps it in
	/// tags.
	/// </summary>
	void Start()
	{
		UpdateTextFromTable();
		Format();
	}

	/// <summary>
	/// Returns the untagged source string, not the tagged string held by the Text component;
	/// assigning to it reformats at once.
	/// </summary>
	public string text
	{
		get
		{
			return originalText;
		}
		set
		{
			originalText = value;
			Format();
		}
	}

	/// <summary>
	/// Looks up only when textID is non-empty and a GameTextManager instance exists. An empty
	/// result keeps the previous originalText and logs a warning. It does not call Format, so
	/// callers must format afterwards, as Start does.
	/// </summary>
	public void UpdateTextFromTable()
	{
		string newText = string.Empty;
		
		if(textID != null && textID != string.Empty && GameTextManager._instance != null)
		{
			newText = GameTextManager._instance.GetText(textID, gameTextType, string.Empty);

			if(newText != string.Empty)
			{
				originalText = newText;
			}
			else
			{
				Debug.LogWarning( DebugInfo.ColorString( "Failed to get text for: " + textID + " in " + System.Enum.GetName(typeof(GameTextManager.GameTextType), gameTextType), DebugInfo.Gold ));
			}
		}

	}

	/// <summary>
	/// Each call rebuilds from originalText, so tags do not pile up. For example, "Hi" with Header
	/// and WhiteText becomes "&lt;color=#ffffff&gt;&lt;size=75&gt;Hi&lt;/size&gt;&lt;/color&gt;".
	/// </summary>
	public void Format()
	{
		if(currentTextComponent == null || currentShadowComponent == null || currentOutlineComponent == null || currentTextOutline == null )
			GetCurrentTextComponent();
	
		// A customTextSize of "40" gives size 40. A null, empty or non-numeric value falls through
		// to the table for currentTextType.
		if(!int.TryParse(customTextSize, out textSize))
		{
			switch (currentTextType)
			{
				case (TextType.Header):
				{
					textSize = 75;
				}
				break;

				case (TextType.PrimaryInformation):
				{
					textSize = 60;
				}
				break;

				case (TextType.SecondaryInformation):
				{
					textSize = 48;
				}
				break;

				case (TextType.TertiaryInformation):
				{
					textSize = 36;
				}
				break;
				
				case (TextType.Focus):
				{
					textSize = 100;
				}
				break;

				case(TextType.ButtonLabel):
				{
					textSize = 60;
				}
				break;

				case(TextType.Tiny):
				{
					textSize = 20;
				}
				break;

				case(TextType.FanFareText):
				{
					textSize = 64;
				}
				break;

				case(TextType.CheckListCardText):
				{
					textSize = 80;
				}
				break;

				case(TextType.NextOfferText):
				{
					textSize = 30;
				}
				break;
			}//end switch
		}
		
		// The size tag goes innermost; the color switch below wraps the whole string in its color
		// tag.
		currentTextComponent.text = "<size=" + textSize + ">" + originalText + "</size>";

		// Once this block has run, the size is stored in customTextSize. Later Format calls reuse
		// it even if currentTextType changes, until SetTextSize clears it.
		if(BestFitOverRide == false)
		{
			currentTextComponent.fontSize = textSize;
			currentTextComponent.resizeTextMaxSize = textSize;
			customTextSize = textSize.ToString();
		}
		
		// Each case sets the color tag and the on or off state of all three effects. Only some
		// cases set effect distance, blur or color; the others keep whatever an earlier style or
		// the inspector left.
		switch (currentColorType)
		{
			case(ColorType.StandardText):
			{
				currentTextComponent.text = "<color=#474645>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.WhiteText):
			{
				currentTextComponent.text = "<color=#ffffff>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = true;//düz white text icin kullaniliyor
			}
			break;

			case(ColorType.RedText):
			{
				currentTextComponent.text = "<color=#E7675E>" + currentTextComponent.text +"</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.GreenText):
			{
				currentTextComponent.text = "<color=#84AC6B>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.GreyText):
			{
				currentTextComponent.text = "<color=#555555>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;

			// The standard button style is the only one that sets the shadow's distance, blur and
			// alpha. Styles picked after it, such as ButtonText_OutOfCurrency, inherit these
			// shadow settings.
			case(ColorType.ButtonText_Standard):
			{
				currentTextComponent.text = "<color=#ffffff>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = true;
				currentOutlineComponent.effectColor = preservedColor1;
				currentShadowComponent.enabled = true;
				currentOutlineComponent.effectDistance = new Vector2(-3, -3);
				currentShadowComponent.effectDistance = new Vector2(4, -4);
				currentShadowComponent.blurSpread = 3;
				// Color32 is a struct, so the copy is edited and assigned back; only alpha
				// changes, to 45 of 255, and the shadow's RGB is kept.
				Color32 newColor = currentShadowComponent.effectColor;
				newColor.a = 45;
				currentShadowComponent.effectColor = newColor;
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.ButtonText_OutOfCurrency):
			{
				currentTextComponent.text = "<color=#E7675E>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = true;
				currentOutlineComponent.effectColor = preservedColor1;
				currentShadowComponent.enabled = true;
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.Capital_InIcon):
			{
				currentTextComponent.text = "<color=#ffffff>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = true;
				currentOutlineComponent.effectColor = preservedColor2;
				currentShadowComponent.enabled = false;
				currentOutlineComponent.effectDistance = new Vector2(-3, -3);
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.Sweat_NotEnough):
			{
				currentTextComponent.text = "<color=#ffffff>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = true;
				currentOutlineComponent.effectColor = preservedColor2;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.Sweat_InIcon):
			{
				currentTextComponent.text = "<color=#ffffff>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = true;
				currentOutlineComponent.effectColor = preservedColor3;
				currentShadowComponent.enabled = false;
				currentOutlineComponent.effectDistance = new Vector2(-3, -3);
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.CompletedAchievements):
			{
				currentTextComponent.text = "<color=#ffffff>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = true;
				currentOutlineComponent.effectColor = preservedColor4; //orange
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.ChecklistItemReady):
			{
				currentTextComponent.text = "<color=#b3f1e6>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.Blood_InIcon):
			{
				currentTextComponent.text = "<color=#ffffff>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = true;
				currentOutlineComponent.effectColor = preservedColor5; //red
				currentShadowComponent.enabled = false;
				currentOutlineComponent.effectDistance = new Vector2(-3, -3);
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.CheckListCompleted):
			{
				currentTextComponent.text = "<color=#bfbfbf>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.Store_Blood):
			{
				currentTextComponent.text = "<color=#f1d3a6>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.Store_Worker):
			{
				currentTextComponent.text = "<color=#ffffffb0>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;

			// Sets the shadow color but not its distance or blur, so those come from earlier
			// settings.
			case(ColorType.FanFare_Text):
			{
				currentTextComponent.text = "<color=#474645>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = true;
				currentOutlineComponent.effectColor = preservedColor6;
				currentShadowComponent.enabled = true;
				currentShadowComponent.effectColor = preservedColor7;
				currentTextOutline.enabled = false;
			}
			break;

			// Outline is assigned twice and the later assignment wins, so this style shows only
			// the plain Outline.
			case(ColorType.CheckListCard_Text):
			{
				currentTextComponent.text = "<color=#ffffff>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentTextOutline.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = true;
			}
			break;

			case(ColorType.Store_Worker_Add):
			{
				currentTextComponent.text = "<color=#D8680EFF>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.Store_Worker_Sweat):
			{
				currentTextComponent.text = "<color=#2983A5FF>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.DarkBrownText):
			{
				currentTextComponent.text = "<color=#3B2114FF>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.LightBrownText):
			{
				currentTextComponent.text = "<color=#C9A688FF>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.BlackText):
			{
				currentTextComponent.text = "<color=#3C332CFF>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.OffWhite):
			{
				currentTextComponent.text = "<color=#F2EBCFFF>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = true;
			}
			break;

			case(ColorType.BrownBlackText):
			{
				currentTextComponent.text = "<color=#63594AFF>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.VanillaText):
			{
				currentTextComponent.text = "<color=#EAD1A9FF>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.LightYellow):
			{
				currentTextComponent.text = "<color=#F3EED1FF>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;

			case(ColorType.BrownText):
			{
				currentTextComponent.text = "<color=#8D491AFF>" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;

			// The four offer colors share one case; the chained conditional picks GreenishBlue,
			// Pink or yellow, and anything else (OFFER_PRICE_RED) gets red.
			case(ColorType.GreenishBlue): case(ColorType.Pink): case(ColorType.OFFER_PRICE_YELLOW): case(ColorType.OFFER_PRICE_RED):
			{
				string offerColor = currentColorType == ColorType.GreenishBlue ? "#3FA89BFF" : currentColorType == ColorType.Pink ? "#E8718DFF" : currentColorType == ColorType.OFFER_PRICE_YELLOW ? "#F5C242FF" : "#E7675EFF";
				currentTextComponent.text = "<color=" + offerColor + ">" + currentTextComponent.text + "</color>";
				currentOutlineComponent.enabled = false;
				currentShadowComponent.enabled = false;
				currentTextOutline.enabled = false;
			}
			break;
		}

	}//end theFormat

	/// <summary>
	/// Takes whatever string the Text component holds, for example text typed in the inspector, as
	/// the new source string. It does not reformat; call Format afterwards to show the result.
	/// </summary>
	public void CopyFromSource()
	{
		if(currentTextComponent == null || currentShadowComponent == null || currentOutlineComponent == null)
					GetCurrentTextComponent();
		originalText = currentTextComponent.text;
	}

	/// <summary>
	/// Setting the ID reformats the current originalText but does not look up the new ID; call
	/// UpdateTextFromTable and then Format for that.
	/// </summary>
	public string TextID
	{
		set
		{
			textID = value;
			Format();
		}

		get
		{
			return textID;
		}
	}

	/// <summary>
	/// Like TextID, this only reformats; the new category takes effect on the next
	/// UpdateTextFromTable.
	/// </summary>
	public GameTextManager.GameTextType GameTextType
	{
		set
		{
			gameTextType = value;
			Format();
		}

		get
		{
			return gameTextType;
		}
	}
	#endregion HelperMethods

	#region Properties
	/// <summary>
	/// Returns the Text component's base color, which the inline color tags do not change.
	/// Assignments are ignored because the color comes from ColorType through Format.
	/// </summary>
	public Color32 color
	{
		//Simple passthrough
		get
		{
			if(currentTextComponent == null)
				GetCurrentTextComponent();
			return currentTextComponent.color;
		}
		set
		{
			//reject change in color... setting the component color won't work cuz it needs to be modified by this class
		}
	}
	#endregion Properties

	//Data
	[SerializeField]
	private string customTextSize;
	/// <summary>
	/// Key passed to GameTextManager.GetText together with gameTextType; if it is empty, no lookup
	/// is made.
	/// </summary>
	[SerializeField]
	private string textID;
	[SerializeField]
	private GameTextManager.GameTextType gameTextType;
	/// <summary>
	/// The untagged source string that every Format call starts from.
	/// </summary>
	[SerializeField]
	private string originalText;
	/// <summary>
	/// Chooses the table size in Format whenever customTextSize does not parse as an integer.
	/// </summary>
	[SerializeField]
	private TextType currentTextType;
	/// <summary>
	/// Chooses the color tag and effect states in Format's color switch.
	/// </summary>
	[SerializeField]
	private ColorType currentColorType;

	/// <summary>
	/// Repeats the Outline step of GetCurrentTextComponent: it adds or caches the Outline and sets
	/// its distance to (2,-2), without touching the other components.
	/// </summary>
	private void AddOutline()
	{
		if(gameObject.GetComponent<Outline>() == null)
			currentTextOutline = gameObject.AddComponent<Outline>();
		else
		if(currentTextOutline == null)
			currentTextOutline = gameObject.GetComponent<Outline>();

		currentTextOutline.effectDistance = new Vector2(2,-2);
	}
}
