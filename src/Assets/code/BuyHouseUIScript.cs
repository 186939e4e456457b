/*
 * Fills the buy-house panel for the current house with characteristic images and texts, a price,
 * the buy button's state and one icon per problem area. While enabled it raises its parent canvas
 * to sorting order 4, and it restores the saved order when disabled. Data comes from the
 * ManagerScript.S and GameManagerScript.S singletons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuyHouseUIScript : MonoBehaviour
{
	public GameObject loadingIcon;

	public GameObject houseInfo;

	public GameObject problemAreasPanel;

	public HFTextUIHelper housePriceText;

	public HFTextUIHelper numProblemAreasText;

	public RectTransform problemAreas;

	public Button buyButton;

	public HFTextUIHelper houseTypeText;

	public GameObject problemAreasNotification;

	private int sortOrder;

	private Animator anim;

	private void Awake()
	{
		anim = base.transform.GetComponent<Animator>();
		// Adds an event at time 0 to the "SlideIn" clip so PlayAnimationWithSound is called with
		// 28 as the clip starts.
		foreach (AnimationClip animationClip in anim.runtimeAnimatorController.animationClips)
		{
			if (animationClip.name == "SlideIn")
			{
				AnimationEvent animationEvent = new AnimationEvent();
				animationEvent.functionName = "PlayAnimationWithSound";
				animationEvent.intParameter = 28;
				animationEvent.time = 0f;
				animationClip.AddEvent(animationEvent);
			}
		}
	}

	private void OnEnable()
	{
		// The last sibling draws above the other children of the same parent.
		base.transform.SetSiblingIndex(base.transform.parent.childCount - 1);
		// The previous order is saved here so OnDisable can put it back; the two must stay paired.
		sortOrder = base.transform.GetComponentInParent<Canvas>().sortingOrder;
		base.transform.GetComponentInParent<Canvas>().sortingOrder = 4;
	}

	private void OnDisable()
	{
		loadingIcon.SetActive(false);
		base.transform.GetComponentInParent<Canvas>().sortingOrder = sortOrder;
	}

	public void Setup()
	{
		int num = 0;
		for (int i = 0; i < ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].CharFamilySize.Length; i++)
		{
			if (i == 0)
			{
				num = ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].CharFamilySize[i];
			}
			else if (num < ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].CharFamilySize[i])
			{
				num = ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].CharFamilySize[i];
			}
		}
		List<Sprite> characteristicImages = new List<Sprite>();
		List<string> characteristicTexts = new List<string>();
		ManagerScript.S.DetermineCharacteristics(characteristicImages, characteristicTexts);
		// DetermineCharacteristics must yield at least three images and three texts, in budget,
		// style, family order.
		houseInfo.transform.Find("Budget").GetComponent<Image>().sprite = characteristicImages[0];
		houseInfo.transform.Find("Style").GetComponent<Image>().sprite = characteristicImages[1];
		houseInfo.transform.Find("Family").GetComponent<Image>().sprite = characteristicImages[2];
		houseInfo.transform.Find("Budget/Text/Text").GetComponent<HFTextUIHelper>().text = characteristicTexts[0];
		houseInfo.transform.Find("Style/Text/Text").GetComponent<HFTextUIHelper>().text = characteristicTexts[1];
		houseInfo.transform.Find("Family/Text/Text").GetComponent<HFTextUIHelper>().text = characteristicTexts[2];
		numProblemAreasText.text = GameManagerScript.S.CurrentProblemAreas.Count.ToString();
		problemAreasNotification.SetActive(false);
		houseTypeText.text = GameManagerScript.S.CurrentTemplate.Style;
		// Seeding with the house's seed makes the random price the same every time this house is
		// viewed.
		Random.InitState(ManagerScript.S.HouseManagerRetrieveHouseSeed(false, ManagerScript.S.CurrentNeighborhoodID, ManagerScript.S.CurrentHouseID, false));
		// The price is the neighborhood maximum scaled by a factor from 0.93 to 1.07, then
		// rounded; e.g. a max of 200000 and a draw of 0.05 give 210000.
		int num2 = Mathf.RoundToInt(((1f + Random.Range(-0.07f, 0.07f)) * (float)ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].MaxHousePrice));
		Debug.Log("Viewing house at price " + num2 + " with market index of " + ManagerScript.S.AppraiseManagerGetCurrentMarketIndex(ManagerScript.S.CurrentNeighborhoodID));
		housePriceText.text = num2.ToString("#,###");
		// Buying is blocked when capital is below the price or a house is already recorded as
		// owned (HouseOwned.x above -1).
		if (ManagerScript.S.CapitalCurrency < num2 || (double)ManagerScript.S.SaveState.HouseOwned.x > -1.0)
		{
			buyButton.interactable = false;
		}
		else
		{
			buyButton.interactable = true;
		}
		for (int j = 0; j < problemAreas.childCount; j++)
		{
			// Destroy is deferred to the end of the frame, so childCount stays fixed during this
			// loop and every old icon is removed.
			Object.Destroy(problemAreas.GetChild(j).gameObject);
		}
		Vector4[] array = new Vector4[GameManagerScript.S.CurrentProblemAreas.Count];
		Vector4[] array2 = new Vector4[GameManagerScript.S.TotalProblemAreas.Count];
		string[] array3 = new string[GameManagerScript.S.TotalProblemAreas.Count];
		GameManagerScript.S.CurrentProblemAreas.CopyTo(array, 0);
		GameManagerScript.S.TotalProblemAreasTreeID.CopyTo(array3, 0);
		GameManagerScript.S.TotalProblemAreas.CopyTo(array2, 0);
		List<Vector4> list = new List<Vector4>(array);
		// The height allows 87.5 per row of four, with rows counted from the current-area list;
		// e.g. 5 areas give 2 rows, or 175.
		problemAreas.sizeDelta = new Vector2(350f, 87.5f * Mathf.Ceil((float)array.Length / 4f));
		bool flag = false;
		// One icon is built for each entry of the total list. array2 and array3 are read at the
		// same index, so the two lists must line up.
		for (int k = 0; k < array3.Length; k++)
		{
			string treeName = array3[k];
			GameObject gameObject = Object.Instantiate(Resources.Load<GameObject>("UI/ProblemAreaIcon_BuyHouse"), Vector3.zero, Quaternion.identity);
			Sprite icon = null;
			ManagerScript.S.GetTechTreeIcons(treeName, out icon);
			gameObject.transform.GetChild(3).GetComponent<Image>().sprite = icon;
			string text = GameTextManager._instance.GetText("exterior", GameTextManager.GameTextType.game, "Exterior");
			// A room number of 0 or below labels the icon as exterior; otherwise x is a one-based
			// index into RoomTypes.
			if ((int)array2[k].x > 0)
			{
				text = GameManagerScript.S.CurrentTemplate.RoomTypes[(int)(array2[k].x - 1f)].RoomDisplayName;
			}
			gameObject.GetComponent<ProblemAreasIconScript_BuyHouse>().Setup((int)array2[k].x, (int)array2[k].y, -1, -1, -1, text, false, -1, false);
			// An ability matches when its first five characters equal the tree ID's; both strings
			// need at least five characters or Substring throws.
			int num3 = ManagerScript.S.UnlockedAbilities.FindIndex((string x) => x.Substring(0, 5) == array3[k].Substring(0, 5));
			// flag makes the notification appear only once, for the first area with no matching
			// ability.
			if (num3 == -1 && !flag)
			{
				flag = true;
				problemAreasNotification.SetActive(true);
			}
			gameObject.GetComponent<ProblemAreasIconScript_BuyHouse>().SetIncompletable(num3 == -1);
			// An area still in the current list lights child 2; one found only in the total list
			// lights child 1.
			num3 = list.FindIndex((Vector4 x) => x == array2[k]);
			if (num3 > -1)
			{
				gameObject.transform.GetChild(2).gameObject.SetActive(true);
			}
			else
			{
				gameObject.transform.GetChild(1).gameObject.SetActive(true);
			}
			// Passing false keeps local layout values, so the icon fits the grid instead of
			// keeping its world position.
			gameObject.transform.SetParent(problemAreas.transform, false);
		}
	}

	public void HideProblemAreas(bool hide)
	{
		problemAreasPanel.SetActive(!hide);
	}
}
