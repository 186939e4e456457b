/*
 * Shows the result of a house sale: the buyer family, the market heat, and the asking price,
 * profit margin and final sale price. Setup must run first with the save state and the accepted
 * offer; it fills the family, neighborhood and city sections and stores which budget, style and
 * family icon belongs to the buyer. ShowBuyerCharacteristics then uses those stored indices to
 * mark the buyer's icons against the neighborhood's highlighted ones and pulse them with PopIcons.
 * The Animator plays the result and price-breakdown clips, with sounds added to their first frame
 * in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HouseSoldResultUIScript : MonoBehaviour {

	public Text cityName;
	public Image heatIndexBG;
	public Image heatIndexIcon;
	public Text finalSalePrice;
	public Color hotColor;
	public Color coldColor;

	public Text familyName;
	public Text lifeStyle;
	public Text askingPrice;
	public Text profitMargin;

	public Image buyerBudgetImg;
	public Image buyerDesignImg;
	public Image buyerFamilyImg;

	/// <summary>
	/// Icon rows; each index stands for one value of its characteristic, and NeighborhoodInfoSetup
	/// colors them before the buyer's icon is marked.
	/// </summary>
	public Image[] budgetIcons;
	public Image[] styleIcons;
	public Image[] familyIcons;

	/// <summary>
	/// The buyer's icon index in each row, set by FamilyInfoSetup and read by PopIcons and
	/// ShowBuyerCharacteristics.
	/// </summary>
	private int budgetIndex;
	private int styleIndex;
	private int familyIndex;

	public GameObject budgetGlow;
	public GameObject styleGlow;
	public GameObject familyGlow;

	/// <summary>
	/// ShowBuyerCharacteristics compares icon colors against deactivatedColor to tell whether the
	/// buyer's icon is also the neighborhood's.
	/// </summary>
	public Color deactivatedColor;
	public Color neighborhoodColor;
	public Color buyerColor;

	public GameObject priceBreakdownPanel;

	private Animator anim;

	void Awake()
	{
		anim = GetComponent<Animator>();

		// Adds a time-0 event to the ShowResults and ShowBreakdown clips that calls a method named
		// PlayAnimationWithSound with the SFX value.
		foreach (AnimationClip clip in anim.runtimeAnimatorController.animationClips)
		{
			if (clip.name == "ShowResults")
			{
				AnimationEvent newEvent = new AnimationEvent();
				newEvent.functionName = "PlayAnimationWithSound";
				newEvent.intParameter = (int)SFX.Popup;
				newEvent.time = 0.0f;
				clip.AddEvent(newEvent);
			}
			else if (clip.name == "ShowBreakdown")
			{
				AnimationEvent newEvent = new AnimationEvent();
				newEvent.functionName = "PlayAnimationWithSound";
				newEvent.intParameter = (int)SFX.ScrollDown2;
				newEvent.time = 0.0f;
				clip.AddEvent(newEvent);
			}
		}
	}

	void OnEnable()
	{
		// Hides the currency display while this result panel is enabled.
		ManagerUIScript.S.HideCurrency(true);
	}

	public void Setup(SaveState saveState, Offer offer)
	{
		// Glows are hidden first because ShowBuyerCharacteristics turns them on, and they would
		// otherwise remain from an earlier result.
		budgetGlow.SetActive(false);
		styleGlow.SetActive(false);
		familyGlow.SetActive(false);

		FamilyInfoSetup(offer);
		NeighborhoodInfoSetup(saveState);
		CityInfoSetup();

		// Show sales details
		int askingPriceV = Mathf.RoundToInt(saveState.Investment / 0.9f);
		int profitMargineV = offer.OfferValue - askingPriceV;

		// "C0" formats as currency with no decimals in the current culture.
		askingPrice.gameObject.GetComponent<HFTextUIHelper>().text = askingPriceV.ToString("C0");
		profitMargin.gameObject.GetComponent<HFTextUIHelper>().text = profitMargineV.ToString("C0");
		// For a negative value written in parentheses, such as "($1,234)", the loop copies from
		// index 2 up to the character before the last, giving "$-1,234".
		if (profitMargineV < 0)
        {
			string temp = "$-";
			for (int i = 2; i < profitMargin.gameObject.GetComponent<HFTextUIHelper>().text.Length - 1; i++ )
				temp += profitMargin.gameObject.GetComponent<HFTextUIHelper>().text[i];
			profitMargin.gameObject.GetComponent<HFTextUIHelper>().text = temp;
	    }
		finalSalePrice.gameObject.GetComponent<HFTextUIHelper>().text = offer.OfferValue.ToString("C0");
	}

	void FamilyInfoSetup(Offer offer)
	{
		Offer.JobCharacteristic jobIndex = offer.OfferJobChar;
		Offer.FamilySizeCharacteristic familySizeIndex = offer.OfferFamilySizeChar;
		Offer.AestheticsCharacteristic aestheticsIndex = offer.OfferAestheticsChar;

		// FamilyID indexes ManagerScript's family name list.
		familyName.gameObject.GetComponent<HFTextUIHelper>().text = ManagerScript.S.FamilyNames[offer.FamilyID];

		// The two lifestyle values join as "First, Second"; a value outside 0 to 9 leaves the
		// earlier text unchanged or appends nothing.
		switch ((int)offer.OfferLifestyle1Char)
		{
			case 0:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text = "Empty Nester, ";
				break;
			case 1:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text = "Commuter, ";
				break;
			case 2:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text = "New Family, ";
				break;
			case 3:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text = "Homebody Academic, ";
				break;
			case 4:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text = "EcoConscious, ";
				break;
			case 5:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text = "Nature Lover, ";
				break;
			case 6:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text = "Social Entertainer, ";
				break;
			case 7:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text = "Luxury, ";
				break;
			case 8:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text = "Fashionista, ";
				break;
			case 9:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text = "Lots of Kids, ";
				break;
		}

		switch ((int)offer.OfferLifestyle2Char)
		{
			case 0:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text += "Empty Nester";
				break;
			case 1:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text += "Commuter";
				break;
			case 2:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text += "New Family";
				break;
			case 3:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text += "Homebody Academic";
				break;
			case 4:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text += "EcoConscious";
				break;
			case 5:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text += "Nature Lover";
				break;
			case 6:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text += "Social Entertainer";
				break;
			case 7:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text += "Luxury";
				break;
			case 8:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text += "Fashionista";
				break;
			case 9:
				lifeStyle.gameObject.GetComponent<HFTextUIHelper>().text += "Lots of Kids";
				break;
		}

		// Aesthetics value 0 picks style icon 0; every other value picks icon 1.
		if (aestheticsIndex == 0)
		{
			buyerDesignImg.sprite = styleIcons[0].sprite;
			styleIndex = 0;
		}
		else
		{
			buyerDesignImg.sprite = styleIcons[1].sprite;
			styleIndex = 1;
		}

		// Family size and job values are used directly as icon indices, so they must be below the
		// lengths of familyIcons and budgetIcons.
		familyIndex = (int)familySizeIndex;
		buyerFamilyImg.sprite = familyIcons[familyIndex].sprite;

		budgetIndex = (int)jobIndex;
		buyerBudgetImg.sprite = budgetIcons[budgetIndex].sprite;
	}

	void NeighborhoodInfoSetup(SaveState saveState)
	{
		for (int i = 0; i < budgetIcons.Length; i++)
		{
			// Only the icon whose index equals the neighborhood's average income rating is
			// highlighted.
			if (i == ManagerScript.S.Neighborhoods[(int)saveState.HouseOwned.x].AvgIncomeRating)
				budgetIcons[i].color = neighborhoodColor;
			else
				budgetIcons[i].color = deactivatedColor;
		}

		// A "Modern" neighborhood highlights style icon 1 and any other architecture icon 0.
		if (ManagerScript.S.Neighborhoods[(int)saveState.HouseOwned.x].Architecture == "Modern")
		{
			styleIcons[0].color = deactivatedColor;
			styleIcons[1].color = neighborhoodColor;
		}
		else
		{
			styleIcons[0].color = neighborhoodColor;
			styleIcons[1].color = deactivatedColor;
		}

		int highestCount = 0;
		int highestFamilyIndex = 0;
		// Finds the family size with the highest count; the strict comparison keeps the earliest
		// index on ties, so counts 3, 5, 5 give index 1. The loop bound comes from the owned
		// house's neighborhood, while counts are read from the current neighborhood.
		for (int i = 0; i < ManagerScript.S.Neighborhoods[(int)saveState.HouseOwned.x].CharFamilySize.Length; i++)
		{
			if (i == 0)
			{
				highestCount = ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].CharFamilySize[i];
			}
			else
			{
				if (highestCount < ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].CharFamilySize[i])
				{
					highestFamilyIndex = i;
					highestCount = ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].CharFamilySize[i];
				}
			}
		}

		for (int i = 0; i < familyIcons.Length; i++)
		{
			if (i == highestFamilyIndex)
				familyIcons[i].color = neighborhoodColor;
			else
				familyIcons[i].color = deactivatedColor;
		}
	}

	void CityInfoSetup()
	{
		// City name is taken by CurrentCityID.
		cityName.gameObject.GetComponent<HFTextUIHelper>().text = ManagerScript.S.CityNames[ManagerScript.S.CurrentCityID] + " ";
		float currentIndex = ManagerScript.S.AppraiseManagerGetCurrentMarketIndex(ManagerScript.S.CurrentNeighborhoodID);

		// Bands: above 1.0 and below 1.1 is warm, above 0.9 and below 1.0 cold, 0.9 or less
		// freezing, 1.1 up to 1.2 hot, 1.2 or more fire. An index of exactly 1.0 matches no band,
		// so color and icon keep their earlier values.
		if (currentIndex > 1.0f && currentIndex < 1.1f)
		{
			heatIndexBG.color = hotColor;
			heatIndexIcon.sprite = Resources.Load<Sprite>("UI/Sprites/Misc/icon_warm");
		}
		else if (currentIndex < 1.0f && currentIndex > 0.9f)
		{
			heatIndexBG.color = coldColor;
			heatIndexIcon.sprite = Resources.Load<Sprite>("UI/Sprites/Misc/icon_cold");
		}
		else if (currentIndex <= 0.9f)
		{
			heatIndexBG.color = coldColor;
			heatIndexIcon.sprite = Resources.Load<Sprite>("UI/Sprites/Misc/icon_freezing");
		}
		else if (currentIndex >= 1.1f && currentIndex < 1.2f)
		{
			heatIndexBG.color = hotColor;
			heatIndexIcon.sprite = Resources.Load<Sprite>("UI/Sprites/Misc/icon_hot");
		}
		else if (currentIndex >= 1.2f)
		{
			heatIndexBG.color = hotColor;
			heatIndexIcon.sprite = Resources.Load<Sprite>("UI/Sprites/Misc/icon_fire");
		}
	}

	/// <summary>
	/// Pulses the buyer's three icons: their scale moves toward 1.1 at t = 0.25, 0.5 and 0.75, then
	/// back from 1.1 in steps of 0.1 until t reaches 1, waiting 0.01 seconds between steps.
	/// </summary>
	IEnumerator PopIcons()
	{
		Vector3 normalScale = Vector3.one;
		Vector3 largeScale = normalScale * 1.1f;

		float growIncrement = 0.25f;
		float shrinkIncrement = 0.1f;

		while (growIncrement < 1.0f)
		{
			budgetIcons[budgetIndex].rectTransform.localScale = Vector3.Lerp(normalScale, largeScale, growIncrement);
			styleIcons[styleIndex].rectTransform.localScale = Vector3.Lerp(normalScale, largeScale, growIncrement);
			familyIcons[familyIndex].rectTransform.localScale = Vector3.Lerp(normalScale, largeScale, growIncrement);
			growIncrement += 0.25f;
			yield return new WaitForSeconds(0.01f);
		}

		while (shrinkIncrement < 1.0f)
		{
			budgetIcons[budgetIndex].rectTransform.localScale = Vector3.Lerp(largeScale, normalScale, shrinkIncrement);
			styleIcons[styleIndex].rectTransform.localScale = Vector3.Lerp(largeScale, normalScale, shrinkIncrement);
			familyIcons[familyIndex].rectTransform.localScale = Vector3.Lerp(largeScale, normalScale, shrinkIncrement);
			shrinkIncrement += 0.1f;
			yield return new WaitForSeconds(0.01f);
		}

		yield return null;
	}

	public void ShowBuyerCharacteristics()
	{
		// A deactivated icon means the neighborhood lacks this buyer value, so it takes the buyer
		// color; otherwise the buyer's icon is the highlighted neighborhood one and the glow is
		// moved onto it.
		if (budgetIcons[budgetIndex].color == deactivatedColor)
			budgetIcons[budgetIndex].color = buyerColor;
		else
		{
			budgetGlow.transform.localPosition = budgetIcons[budgetIndex].transform.localPosition;
			budgetGlow.SetActive(true);
		}

		if (styleIcons[styleIndex].color == deactivatedColor)
			styleIcons[styleIndex].color = buyerColor;
		else
		{
			styleGlow.transform.localPosition = styleIcons[styleIndex].transform.localPosition;
			styleGlow.SetActive(true);
		}

		if (familyIcons[familyIndex].color == deactivatedColor)
			familyIcons[familyIndex].color = buyerColor;
		else
		{
			familyGlow.transform.localPosition = familyIcons[familyIndex].transform.localPosition;
			familyGlow.SetActive(true);
		}

		// PopIcons reads the indices stored by Setup, so Setup must have run first.
		StartCoroutine("PopIcons");
	}

	public void TogglePriceBreakdown()
	{
		// Picks the clip from the panel's current active state, so each call flips the breakdown.
		if (priceBreakdownPanel.activeInHierarchy)
		{
			anim.Play("HideBreakdown");
		}
		else
		{
			anim.Play("ShowBreakdown");
		}
	}
}
