/*
 * Fills in a post-sale summary panel that compares an accepted family offer against target values
 * on four criteria: price, budget, family size and style. For each criterion, one side shows the
 * family's value and the other shows the target. A check or cross is toggled and two lines and two
 * circles are tinted green or red. One SetupUI overload works out the targets itself from a
 * SaveState, the neighborhood data and the offer. The other takes every value ready-made as
 * arguments. Both overloads write to the same serialized fields, so any field a branch leaves
 * unset keeps whatever an earlier call put there.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Facebook.Unity;

public class HFHouseSoldScript : MonoBehaviour 
{
	/// <summary>
	/// Target price is the investment times this rate, truncated to an int. For example, an
	/// investment of 200000 gives a target of 220000. Because the field is static and public,
	/// changing it affects every instance from then on.
	/// </summary>
	public static float targetPriceRate = 1.1f;
	//UI vars
	public Image cityIcon;
	/// <summary>
	/// Every HFTextUIHelper and Image field below is an Inspector reference that SetupUI writes to.
	/// Each group has family and target text, family and target labels, a check and a cross, two
	/// lines, two circles and two icons.
	/// </summary>
	public HFTextUIHelper cityName;

	// UI prices
	public HFTextUIHelper familyPrice;
	/// <summary>
	/// Receives the target price formatted in thousands, such as "220K".
	/// </summary>
	public HFTextUIHelper targetPrice;
	public HFTextUIHelper familyLabelPrice;
	public HFTextUIHelper targetLabelPrice;

	/// <summary>
	/// Only one of the check and the cross is set active after each criterion is evaluated.
	/// </summary>
	public Image checkPrice;
	public Image crossPrice;

	/// <summary>
	/// Both lines and both circles always receive the same colour in a given branch.
	/// </summary>
	public Image linePrice, line2Price;
	public Image familyCirclePrice, targetCirclePrice;
	/// <summary>
	/// The price icons are hidden whenever either SetupUI runs.
	/// </summary>
	public Image familyIconPrice, targetIconPrice;

	// UI budget
	public HFTextUIHelper familyBudget;
	/// <summary>
	/// Cleared to empty by the argument-based SetupUI. The SaveState-based SetupUI never writes it.
	/// </summary>
	public HFTextUIHelper targetBudget;
	public HFTextUIHelper familyLabelBudget;
	public HFTextUIHelper targetLabelBudget;
	
	/// <summary>
	/// Shown when the budget criterion matches.
	/// </summary>
	public Image checkBudget;
	public Image crossBudget;
	
	/// <summary>
	/// Tinted green or red together with the budget circles.
	/// </summary>
	public Image lineBudget, line2Budget;
	public Image familyCircleBudget, targetCircleBudget;
	public Image familyIconBudget, targetIconBudget;

	// UI style
	public HFTextUIHelper familyStyle;
	/// <summary>
	/// Cleared to empty by the argument-based SetupUI. The SaveState-based SetupUI never writes it.
	/// </summary>
	public HFTextUIHelper targetStyle;
	public HFTextUIHelper familyLabelStyle;
	public HFTextUIHelper targetLabelStyle;
	
	/// <summary>
	/// Shown when the style criterion matches.
	/// </summary>
	public Image checkStyle;
	public Image crossStyle;
	
	/// <summary>
	/// Tinted green or red together with the style circles.
	/// </summary>
	public Image lineStyle, line2Style;
	public Image familyCircleStyle, targetCircleStyle;
	public Image familyIconStyle, targetIconStyle;

	// UI size
	public HFTextUIHelper familySize;
	/// <summary>
	/// Cleared to empty by the argument-based SetupUI. The SaveState-based SetupUI never writes it.
	/// </summary>
	public HFTextUIHelper targetSize;
	public HFTextUIHelper familyLabelSize;
	public HFTextUIHelper targetLabelSize;
	
	/// <summary>
	/// Shown when the size criterion matches.
	/// </summary>
	public Image checkSize;
	public Image crossSize;
	
	/// <summary>
	/// Tinted green or red together with the size circles.
	/// </summary>
	public Image lineSize, line2Size;
	public Image familyCircleSize, targetCircleSize;
	public Image familyIconSize, targetIconSize;

	public HFTextUIHelper familyName;
	/// <summary>
	/// Draws the family avatar from the offer's icon code string.
	/// </summary>
	public HFAvatarMaker familyIcon;

	 //private vars
	Color32 greenColor = new Color32(100,195,161,255);
	/// <summary>
	/// Colours are given as RGBA bytes. Green marks a met criterion and red marks an unmet one.
	/// </summary>
	Color32 redColor = new Color32(231,103,94,255);

	/// <summary>
	/// Only activates the panel's GameObject. It does not fill in any content; that is done by a
	/// SetupUI call.
	/// </summary>
	public void ShowPostSoldUI()
	{
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Setups the UI.
	/// </summary>
	public void SetupUI(Offer currentOffer, SaveState currentSaveState)
	{
		// These three locals come from the first offer in the save state, not from currentOffer.
		// The local named familyBudget hides the field of the same name for the rest of this
		// method.
		Offer.JobCharacteristic familyBudget = currentSaveState.Offers[0].OfferJobChar;
		Offer.FamilySizeCharacteristic familySize = currentSaveState.Offers[0].OfferFamilySizeChar;
		Offer.AestheticsCharacteristic familyStyle = currentSaveState.Offers[0].OfferAestheticsChar;

		// Looks up the current neighborhood on the ManagerScript.S instance by
		// CurrentNeighborhoodID. The city text is its type and city name joined by a space.
		cityName.text = ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].NeighborhoodType + " " + 
			ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].NeighborhoodCityName;

		familyIcon.ShowAvatar(currentOffer.IconCode);

		// FamilyID is used as an index into the static name pool.
		familyName.text = ManagerScript.familyNamePool[currentOffer.FamilyID] + " Family";


		// check price characteristic
		int targetBudgetScore = (int)(currentSaveState.Investment * targetPriceRate); // convert to int since we're comparing
		// Price compares this offer value with the truncated target.
		int familyBudgetScore = currentOffer.OfferValue;


		// update UI
		// check value
		targetPrice.text = ((int)(targetBudgetScore / 1000)).ToString() + "K";
		// Integer division drops the remainder, so 219999 shows as "219K". The comparison below
		// uses the full values, so two equal "K" labels can still differ by up to 999.
		familyPrice.text = ((int)(familyBudgetScore / 1000)).ToString() + "K";

		// check values
		targetIconPrice.gameObject.SetActive(false);
		familyIconPrice.gameObject.SetActive(false);

		// check text
		familyLabelPrice.text = "Accepted Offer";
		targetLabelPrice.text = "Target Offer";

		// match check
		if(familyBudgetScore >= targetBudgetScore)
		{
			checkPrice.gameObject.SetActive(true);
			crossPrice.gameObject.SetActive(false);

			linePrice.color = greenColor;
			line2Price.color = greenColor;
			targetCirclePrice.color = greenColor;
			familyCirclePrice.color = greenColor;
		}
		else if(familyBudgetScore < targetBudgetScore)
		{
			checkPrice.gameObject.SetActive(false);
			crossPrice.gameObject.SetActive(true);

			linePrice.color = redColor;
			line2Price.color = redColor;
			targetCirclePrice.color = redColor;
			familyCirclePrice.color = redColor;
		}



		// check budget characteristic
		familyIconBudget.sprite = Resources.Load<Sprite>("UI/Sprites/Budget Icons/icon_budget_" + ((int)familyBudget + 1).ToString());
		// Maps each job characteristic to a budget label. The target side below produces the same
		// strings, and the match test compares these strings.
		switch(familyBudget)
		{
		case Offer.JobCharacteristic.BlueCollar:
			familyLabelBudget.text = "Low Budget";
			break;
		case Offer.JobCharacteristic.IndependentWealthy:
			familyLabelBudget.text = "Very High Budget";
			break;
		case Offer.JobCharacteristic.ProfessionalExecutive:
			familyLabelBudget.text = "High Budget";
			break;
		case Offer.JobCharacteristic.WhiteCollar:
			familyLabelBudget.text = "Medium Budget";
			break;
		case Offer.JobCharacteristic.YoungProfessional:
			familyLabelBudget.text = "Very Low Budget";
			break;
		}


		// check size characteristic
		switch(familySize)
		{
		case Offer.FamilySizeCharacteristic.Couple:
			familyIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_buyerCouple");
			familyLabelSize.text =  "Couple";
			break;
		case Offer.FamilySizeCharacteristic.ExtendedFamily:
			familyIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_LgFamily");
			familyLabelSize.text = "Extended Family";
			break;
		case Offer.FamilySizeCharacteristic.LargeFamily:
			familyIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_family_lg");
			familyLabelSize.text = "Large Family";
			break;
		case Offer.FamilySizeCharacteristic.Single:
			familyIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_buyerSingle");
			familyLabelSize.text = "Single";
			break;
		case Offer.FamilySizeCharacteristic.SmallFamily:
			familyIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_buyerMedFamily");
			familyLabelSize.text = "Small Family";
			break;
		}

		// check style characteristic
		switch(familyStyle)
		{
		case Offer.AestheticsCharacteristic.TraditionalConservative:
			familyIconStyle.sprite = Resources.Load<Sprite>("UI/Sprites/Style Icons/icon_style_traditional");
			familyLabelStyle.text = "Traditional Style";		
			break;
		case Offer.AestheticsCharacteristic.Modern:
			familyIconStyle.sprite = Resources.Load<Sprite>("UI/Sprites/Style Icons/icon_style_modern");
			familyLabelStyle.text = "Contemporary Style";
			break;
		}
		
		// check budget
		float newTargetBudgetScoreString = currentSaveState.AverageBudget;
		// Keeps BlueCollar if no bucket matches, which happens at 11 or above. In that case the
		// target label is not rewritten either.
		Offer.JobCharacteristic targetTargetBudget = Offer.JobCharacteristic.BlueCollar; // default to low, might adjust
		
		if(newTargetBudgetScoreString < 2.0f)
		{
			targetLabelBudget.text = "Very Low Budget";
			targetTargetBudget = Offer.JobCharacteristic.YoungProfessional;
		}
		else if(newTargetBudgetScoreString < 4.0f)
		{
			targetLabelBudget.text = "Low Budget";
			targetTargetBudget = Offer.JobCharacteristic.BlueCollar;
		}
		else if(newTargetBudgetScoreString < 6.0f)
		{
			targetLabelBudget.text = "Medium Budget";
			targetTargetBudget = Offer.JobCharacteristic.WhiteCollar;
		}
		else if(newTargetBudgetScoreString < 8.0f)
		{
			targetLabelBudget.text = "High Budget";
			targetTargetBudget = Offer.JobCharacteristic.ProfessionalExecutive;
		}
		else if(newTargetBudgetScoreString < 11.0f)
		{
			targetLabelBudget.text = "Very High Budget";
			targetTargetBudget = Offer.JobCharacteristic.IndependentWealthy;
		}
		
		// Uses the same plus-one file numbering as the family budget icon.
		targetIconBudget.sprite = Resources.Load<Sprite>("UI/Sprites/Budget Icons/icon_budget_" + ((int)targetTargetBudget + 1).ToString());
		
		
		// Budget matches only when both sides show the identical label text, which requires the
		// same bucket.
		if(familyLabelBudget.text == targetLabelBudget.text)
		{
			checkBudget.gameObject.SetActive(true);
			crossBudget.gameObject.SetActive(false);
			
			lineBudget.gameObject.GetComponent<Image>().color = greenColor;
			line2Budget.gameObject.GetComponent<Image>().color = greenColor;
			targetCircleBudget.color = greenColor;
			familyCircleBudget.color = greenColor;
		}
		else
		{
			checkBudget.gameObject.SetActive(false);
			crossBudget.gameObject.SetActive(true);
			
			lineBudget.gameObject.GetComponent<Image>().color = redColor;
			line2Budget.gameObject.GetComponent<Image>().color = redColor;
			targetCircleBudget.color = redColor;
			familyCircleBudget.color = redColor;
		}
		
		// update UI
		// check size
		switch(currentSaveState.FamilyStyle)
		{
		case Offer.FamilySizeCharacteristic.Couple:
			targetIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_buyerCouple");
			targetLabelSize.text = "Couple";
			break;
		case Offer.FamilySizeCharacteristic.ExtendedFamily:
			targetIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_LgFamily");
			targetLabelSize.text = "Extended Family";
			break;
		case Offer.FamilySizeCharacteristic.LargeFamily:
			targetIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_family_lg");
			targetLabelSize.text = "Large Family";
			break;
		case Offer.FamilySizeCharacteristic.Single:
			targetIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_buyerSingle");
			targetLabelSize.text = "Single";
			break;
		case Offer.FamilySizeCharacteristic.SmallFamily:
			targetIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_buyerMedFamily");	
			targetLabelSize.text = "Small Family";
			break;
		}
		
		// check match
		if(familyLabelSize.text == targetLabelSize.text)
		{
			checkSize.gameObject.SetActive(true);
			crossSize.gameObject.SetActive(false);
			
			lineSize.gameObject.GetComponent<Image>().color = greenColor;
			line2Size.gameObject.GetComponent<Image>().color = greenColor;
			targetCircleSize.color = greenColor;
			familyCircleSize.color = greenColor;
		}
		else
		{
			checkSize.gameObject.SetActive(false);
			crossSize.gameObject.SetActive(true);
			
			lineSize.gameObject.GetComponent<Image>().color = redColor;
			line2Size.gameObject.GetComponent<Image>().color = redColor;
			targetCircleSize.color = redColor;
			familyCircleSize.color = redColor;
		}
		
		// check style
		string currentSaveStateStyle = currentSaveState.StagingStyle;
		
		if(currentSaveStateStyle == "SCO")
		{
			// Uses the same "Contemporary Style" text as the family Modern case so the string
			// comparison below can match.
			targetLabelStyle.text = "Contemporary Style";
			targetIconStyle.sprite = Resources.Load<Sprite>("UI/Sprites/Style Icons/icon_style_modern");
		}
		else if(currentSaveStateStyle == "SCL")
		{
			targetLabelStyle.text = "Traditional Style";
			targetIconStyle.sprite = Resources.Load<Sprite>("UI/Sprites/Style Icons/icon_style_traditional");
		}
		
		// check match
		if(familyLabelStyle.text == targetLabelStyle.text)
		{
			checkStyle.gameObject.SetActive(true);
			crossStyle.gameObject.SetActive(false);
			
			lineStyle.gameObject.GetComponent<Image>().color = greenColor;
			line2Style.gameObject.GetComponent<Image>().color = greenColor;
			targetCircleStyle.color = greenColor;
			familyCircleStyle.color = greenColor;
		}
		else
		{
			checkStyle.gameObject.SetActive(false);
			crossStyle.gameObject.SetActive(true);
			
			lineStyle.gameObject.GetComponent<Image>().color = redColor;
			line2Style.gameObject.GetComponent<Image>().color = redColor;
			targetCircleStyle.color = redColor;
			familyCircleStyle.color = redColor;
		}
	}
	
	/// <summary>
	/// Builds the same panel from precomputed values instead of reading a SaveState. The comparison
	/// rules differ from the other overload: budget and size pass when the family value is at least
	/// the target, style needs equality, and on a pass the target side repeats the family's icon
	/// and label.
	/// </summary>
	public void SetupUI(
		string newCityName, 
		string avatarCode,
		string newFamilyName,
		int newFamilyPrice,
		int newTargetPrice,
		Offer.JobCharacteristic newFamilyBudget,
		Offer.JobCharacteristic newTargetBudget,
		Offer.AestheticsCharacteristic newFamilyStyle,
		Offer.AestheticsCharacteristic newTargetStyle,
		Offer.FamilySizeCharacteristic newFamilySize,
		Offer.FamilySizeCharacteristic newTargetSize)
	{

		cityName.text = newCityName;

		familyIcon.ShowAvatar(avatarCode);

		// Appends " Family" to the name that is passed in.
		familyName.text = newFamilyName + " Family";


		// check price characteristic
		int newTargetPriceIn1000s = (int)newTargetPrice;
		// These casts do not change the values: both prices arrive as whole amounts and are
		// divided by 1000 only for display.
		int newFamilyPriceIn1000s = (int)newFamilyPrice;
		
		
		// update UI
		// check value
		targetPrice.text = ((int)(newTargetPriceIn1000s / 1000)).ToString() + "K";
		// Truncating division, so 150999 shows as "150K".
		familyPrice.text = ((int)(newFamilyPriceIn1000s / 1000)).ToString() + "K";
		
		// check values
		targetIconPrice.gameObject.SetActive(false);
		familyIconPrice.gameObject.SetActive(false);
		
		// check text
		familyLabelPrice.text = "Accepted Offer";
		targetLabelPrice.text = "Target Offer";
		
		// match check
		if(newFamilyPriceIn1000s >= newTargetPriceIn1000s)
		{
			checkPrice.gameObject.SetActive(true);
			crossPrice.gameObject.SetActive(false);
			
			linePrice.color = greenColor;
			line2Price.color = greenColor;
			targetCirclePrice.color = greenColor;
			familyCirclePrice.color = greenColor;
		}
		else if(newFamilyPriceIn1000s < newTargetPriceIn1000s)
		{
			checkPrice.gameObject.SetActive(false);
			crossPrice.gameObject.SetActive(true);
			
			linePrice.color = redColor;
			line2Price.color = redColor;
			targetCirclePrice.color = redColor;
			familyCirclePrice.color = redColor;
		}
		
		
		// Clears the budget value text so only the label and icon are shown.
		familyBudget.text = string.Empty;
		

		// check budget characteristic
		familyIconBudget.sprite = Resources.Load<Sprite>("UI/Sprites/Budget Icons/icon_budget_" + ((int)newFamilyBudget + 1).ToString());
		switch(newFamilyBudget)
		{
		case Offer.JobCharacteristic.BlueCollar:
			familyLabelBudget.text = "Low Budget";
			break;
		case Offer.JobCharacteristic.IndependentWealthy:
			familyLabelBudget.text = "Very High Budget";
			break;
		case Offer.JobCharacteristic.ProfessionalExecutive:
			familyLabelBudget.text = "High Budget";
			break;
		case Offer.JobCharacteristic.WhiteCollar:
			familyLabelBudget.text = "Medium Budget";
			break;
		case Offer.JobCharacteristic.YoungProfessional:
			familyLabelBudget.text = "Very Low Budget";
			break;
		}
		
		
		// check budget
		int targetMatchBudget = (int)newTargetBudget;
		int familyMatchBudget = (int)newFamilyBudget;
		
		// Compares the underlying enum integers, so a family budget ranked at or above the target
		// counts as a match.
		if(familyMatchBudget >= targetMatchBudget)
		{
			checkBudget.gameObject.SetActive(true);
			crossBudget.gameObject.SetActive(false);

			lineBudget.gameObject.GetComponent<Image>().color = greenColor;
			// The budget line2 colour is set on the field directly, while the first line goes
			// through GetComponent on its GameObject.
			line2Budget.color = greenColor;
			targetCircleBudget.color = greenColor;
			familyCircleBudget.color = greenColor;

			targetBudget.text = string.Empty;
			// On a match the target icon and label show the family's budget, not the target's.
			targetIconBudget.sprite = Resources.Load<Sprite>("UI/Sprites/Budget Icons/icon_budget_" + ((int)newFamilyBudget + 1).ToString());

			switch(newFamilyBudget)
			{
			case Offer.JobCharacteristic.BlueCollar:
				targetLabelBudget.text = "Low Budget";
				break;
			case Offer.JobCharacteristic.IndependentWealthy:
				targetLabelBudget.text = "Very High Budget";
				break;
			case Offer.JobCharacteristic.ProfessionalExecutive:
				targetLabelBudget.text = "High Budget";
				break;
			case Offer.JobCharacteristic.WhiteCollar:
				targetLabelBudget.text = "Medium Budget";
				break;
			case Offer.JobCharacteristic.YoungProfessional:
				targetLabelBudget.text = "Very Low Budget";
				break;
			}

		}
		else
		{
			checkBudget.gameObject.SetActive(false);
			crossBudget.gameObject.SetActive(true);
			
			lineBudget.gameObject.GetComponent<Image>().color = redColor;
			line2Budget.color = redColor;
			targetCircleBudget.color = redColor;
			familyCircleBudget.color = redColor;
			
			// In this branch only the target label is rewritten, so targetIconBudget keeps the
			// sprite it already had.
			targetBudget.text = string.Empty;

			// Labels the target with its own budget level.
			switch(newTargetBudget)
			{
			case Offer.JobCharacteristic.BlueCollar:
				targetLabelBudget.text = "Low Budget";
				break;
			case Offer.JobCharacteristic.IndependentWealthy:
				targetLabelBudget.text = "Very High Budget";
				break;
			case Offer.JobCharacteristic.ProfessionalExecutive:
				targetLabelBudget.text = "High Budget";
				break;
			case Offer.JobCharacteristic.WhiteCollar:
				targetLabelBudget.text = "Medium Budget";
				break;
			case Offer.JobCharacteristic.YoungProfessional:
				targetLabelBudget.text = "Very Low Budget";
				break;
			}
		}
		

		
		// check style characteristic
		familyStyle.text = string.Empty;

		// Handles four style values. Their labels differ from the SaveState-based overload, where
		// Modern is shown as "Contemporary Style".
		switch(newFamilyStyle)
		{
		case Offer.AestheticsCharacteristic.TraditionalConservative:
			familyIconStyle.sprite = Resources.Load<Sprite>("UI/Sprites/Style Icons/icon_style_traditional");
			familyLabelStyle.text = "Traditional Style";
			break;
		case Offer.AestheticsCharacteristic.International:
			familyIconStyle.sprite = Resources.Load<Sprite>("UI/Sprites/Style Icons/icon_style_french");
			familyLabelStyle.text = "French Style";
			break;
		case Offer.AestheticsCharacteristic.Modern: 
			familyIconStyle.sprite = Resources.Load<Sprite>("UI/Sprites/Style Icons/icon_style_modern");
			familyLabelStyle.text = "Modern Style";
			break;
		case Offer.AestheticsCharacteristic.PrimitiveRustic: 
			familyIconStyle.sprite = Resources.Load<Sprite>("UI/Sprites/Style Icons/icon_style_midcentury");
			familyLabelStyle.text = "MidCentury Style";
			break;

		}
		
		
		
		// check style
		int targetMatchStyle = (int)newTargetStyle;
		int familyMatchStyle = (int)newFamilyStyle;
		
		// Style needs an exact enum match. Being higher does not count.
		if(familyMatchStyle == targetMatchStyle)
		{
			checkStyle.gameObject.SetActive(true);
			crossStyle.gameObject.SetActive(false);
			
			lineStyle.gameObject.GetComponent<Image>().color = greenColor;
			line2Style.color = greenColor;
			targetCircleStyle.color = greenColor;
			familyCircleStyle.color = greenColor;
			
			targetStyle.text = string.Empty;
			
			// On a match the target side repeats the family's style icon and label.
			switch(newFamilyStyle)
			{
			case Offer.AestheticsCharacteristic.TraditionalConservative:
				targetIconStyle.sprite = Resources.Load<Sprite>("UI/Sprites/Style Icons/icon_style_traditional");
				targetLabelStyle.text = "Traditional Style";
				break;
			case Offer.AestheticsCharacteristic.International:
				targetIconStyle.sprite = Resources.Load<Sprite>("UI/Sprites/Style Icons/icon_style_french");
				targetLabelStyle.text = "French Style";
				break;
			case Offer.AestheticsCharacteristic.Modern: 
				targetIconStyle.sprite = Resources.Load<Sprite>("UI/Sprites/Style Icons/icon_style_modern");
				targetLabelStyle.text = "Modern Style";
				break;
			case Offer.AestheticsCharacteristic.PrimitiveRustic: 
				targetIconStyle.sprite = Resources.Load<Sprite>("UI/Sprites/Style Icons/icon_style_midcentury");
				targetLabelStyle.text = "Midcentury Style";
				break;
			}
		}
		else
		{
			checkStyle.gameObject.SetActive(false);
			crossStyle.gameObject.SetActive(true);
			
			lineStyle.gameObject.GetComponent<Image>().color = redColor;
			line2Style.color = redColor;
			targetCircleStyle.color = redColor;
			familyCircleStyle.color = redColor;
			
			targetStyle.text = string.Empty;
			
			// Switches on raw integers: 0 is traditional, 1 is midcentury, 2 is modern and 3 is
			// French. Values outside 0 to 3 leave the target style untouched.
			switch((int)newTargetStyle)
			{
			case 0:
				targetIconStyle.sprite = Resources.Load<Sprite>("UI/Sprites/Style Icons/icon_style_traditional");
				targetLabelStyle.text = "Traditional Style";
				break;
			case 1:
				targetIconStyle.sprite = Resources.Load<Sprite>("UI/Sprites/Style Icons/icon_style_midcentury");
				targetLabelStyle.text = "Midcentury Style";
				break;
			case 2: 
				targetIconStyle.sprite = Resources.Load<Sprite>("UI/Sprites/Style Icons/icon_style_modern");
				targetLabelStyle.text = "Modern Style";
				break;
			case 3: 
				targetIconStyle.sprite = Resources.Load<Sprite>("UI/Sprites/Style Icons/icon_style_french");
				targetLabelStyle.text = "French Style";
				break;
			}
		}
		
		
		// update UI		
		// check size characteristic
		familySize.text = string.Empty;

		// Any size value not listed here leaves the previous family size icon and label.
		switch(newFamilySize)
		{
		case Offer.FamilySizeCharacteristic.Couple:
			familyIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_buyerCouple");
			familyLabelSize.text =  "Couple";
			break;
		case Offer.FamilySizeCharacteristic.ExtendedFamily:
			familyIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_LgFamily");
			familyLabelSize.text = "Extended Family";
			break;
		case Offer.FamilySizeCharacteristic.LargeFamily:
			familyIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_family_lg");
			familyLabelSize.text = "Large Family";
			break;
		case Offer.FamilySizeCharacteristic.Single:
			familyIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_buyerSingle");
			familyLabelSize.text = "Single";
			break;
		case Offer.FamilySizeCharacteristic.SmallFamily:
			familyIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_buyerMedFamily");
			familyLabelSize.text = "Small Family";
			break;
		}


		int targetMatchSize = (int)newTargetSize;
		int familyMatchSize = (int)newFamilySize;
		
		// Size passes when the family's underlying value is at or above the target's. For example,
		// a family value of 3 against a target of 2 shows a check.
		if(familyMatchSize >= targetMatchSize)
		{
			checkSize.gameObject.SetActive(true);
			crossSize.gameObject.SetActive(false);
			
			lineSize.gameObject.GetComponent<Image>().color = greenColor;
			line2Size.color = greenColor;
			targetCircleSize.color = greenColor;
			familyCircleSize.color = greenColor;
			
			targetSize.text = string.Empty;
			
			// On a pass the target side shows the family's size, not the target's.
			switch(newFamilySize)
			{
			case Offer.FamilySizeCharacteristic.Couple:
				targetIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_buyerCouple");
				targetLabelSize.text = "Couple";
				break;
			case Offer.FamilySizeCharacteristic.ExtendedFamily:
				targetIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_LgFamily");
				targetLabelSize.text = "Extended Family";
				break;
			case Offer.FamilySizeCharacteristic.LargeFamily:
				targetIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_family_lg");
				targetLabelSize.text = "Large Family";
				break;
			case Offer.FamilySizeCharacteristic.Single:
				targetIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_buyerSingle");
				targetLabelSize.text = "Single";
				break;
			case Offer.FamilySizeCharacteristic.SmallFamily:
				targetIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_buyerMedFamily");	
				targetLabelSize.text = "Small Family";
				break;
			}
		}
		else
		{
			checkSize.gameObject.SetActive(false);
			crossSize.gameObject.SetActive(true);
			
			lineSize.gameObject.GetComponent<Image>().color = redColor;
			line2Size.color = redColor;
			targetCircleSize.color = redColor;
			familyCircleSize.color = redColor;
			
			targetSize.text = string.Empty;
			
			// Maps raw integers to sizes: 0 is single, 1 is couple, 2 is small, 3 is large and 4
			// is extended. Any other value leaves the target size icon and label as they were.
			switch((int)newTargetSize)
			{
			case 1:
				targetIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_buyerCouple");
				targetLabelSize.text = "Couple";
				break;
			case 4:
				targetIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_LgFamily");
				targetLabelSize.text = "Extended Family";
				break;
			case 3:
				targetIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_family_lg");
				targetLabelSize.text = "Large Family";
				break;
			case 0:
				targetIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_buyerSingle");
				targetLabelSize.text = "Single";
				break;
			case 2:
				targetIconSize.sprite = Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_buyerMedFamily");	
				targetLabelSize.text = "Small Family";
				break;
			}
		}
	}
}
