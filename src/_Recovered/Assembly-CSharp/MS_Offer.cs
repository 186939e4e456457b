/*
 * Runs a scripted tutorial sequence for getting offers on a listed house: reject a first offer,
 * accept a second, then play the sale and the post-sale dialogue. Init puts the hand-tap pointer
 * on the list-house icon; after that, CheckProgress runs one block for each value of the inherited
 * currentStep, from 0 to 14. Most steps move the shared hand-tap icon onto the next button and set
 * this milestone on that button, the block panel or the fanfare. Start must run before steps 0 and
 * 7, because those read the two scripted offers it builds.
 */
using UnityEngine;
using UnityEngine.UI;

public class MS_Offer : TutorialMilestone{

	/// <summary>
	/// Scripted offer data passed to the offer UI; no real bidder stands behind it.
	/// </summary>
	struct FakeOffer{
		public string avatarCode;
		public string familyName;
		public int price;
		public int spent;
		public int bonus;
	}

	[Space(10)]
	public GameObject MainPanel;

	public TutorialHandTapIcon HandTapIndicator;
	public TutorialIconUIScript HandTapIndicatorLocator;
	public GameObject Vignette;

	[Space(10)]
	public Animator offerCardAnimator;
	public HFAnimUIObjectScript ListHouseIcon;
	public TutorialButtonEvent ListHouseIconButton;
	public GameObject ListHouseIconStarbar;
	public GameObject ListHouseIconTimebar;
	public HFTextUIHelper ListHouseIconTimebarText;
	public GameObject checklistButton;

	[Space(10)]
	public TutorialBuyListSellFanfareScript BuyListSellFanfareGO;

	[Space(10)]
	public TutorialBlockPanel BlockPanel;

	[Space(10)]
	public GameObject currencyBar;

	[Space(10)]
	public TutorialOfferUIManager currentOfferUIScript;

	[Space(10)]
	public TutorialButtonEvent OfferCardButton;
	public TutorialButtonEvent NextOfferCardButton;
	public TutorialButtonEvent AcceptButton;
	public TutorialButtonEvent RejectButton;
	public TutorialButtonEvent NextOfferButton;

	[Space(10f)]
	public AudioClip offersListVO;
	public AudioClip offersAcceptVO;
	public AudioClip neighborhoodCharacteristicsVO;
	public AudioClip endPostSaleVO;


	/// <summary>
	/// fakeOffer_1's price (55000) is below the 62400 spent and fakeOffer_2's (72000) is above it,
	/// which matches the reject in steps 4–5 and the accept in steps 10–11.
	/// </summary>
	FakeOffer fakeOffer_1;
	FakeOffer fakeOffer_2;

	/// <summary>
	/// Builds both scripted offers; family names come from GameTextManager with an English
	/// fallback, so its _instance must already exist when Start runs.
	/// </summary>
	void Start(){
		fakeOffer_1 = new FakeOffer();
		fakeOffer_1.avatarCode = "Family0";
		fakeOffer_1.familyName = GameTextManager._instance.GetText("smithFamily", GameTextManager.GameTextType.dialogue, "Smith Family");
		fakeOffer_1.price = 55000;
		fakeOffer_1.spent = 62400;
		fakeOffer_1.bonus = 5000;

		fakeOffer_2 = new FakeOffer();
		fakeOffer_2.avatarCode = "Family1";
		fakeOffer_2.familyName = GameTextManager._instance.GetText("williamsFamily", GameTextManager.GameTextType.dialogue, "Williams Family");
		fakeOffer_2.price = 72000;
		fakeOffer_2.spent = 62400;
		fakeOffer_2.bonus = 5000;
	}

	/// <summary>
	/// Runs the actions for the current step; a currentStep outside 0–14 matches no case and does
	/// nothing.
	/// </summary>
	protected override void CheckProgress(){
		Debug.Log(DebugInfo.ColorString(GetType().Name + " Step: " + currentStep, Color.yellow));

		switch (currentStep){

		case 0:
			HandTapIndicator.HideHandTapIcon();
				StartCoroutine(BlockPanel.Freeze(0.5f));

			// Opens the offer UI with the first offer and the past-offer hint, then starts its
			// countdown; BlockPanel is also pointed at this milestone here.
			currentOfferUIScript.gameObject.SetActive(true);

			currentOfferUIScript.SetListTime(14400);//14400 = 4h
			currentOfferUIScript.SetOfferTime(300);
			currentOfferUIScript.SetWaitTime(300);
			currentOfferUIScript.Setup(fakeOffer_1.familyName, 
				fakeOffer_1.price, 
				fakeOffer_1.avatarCode, 
				fakeOffer_1.spent,
				fakeOffer_1.bonus,
				true);
			currentOfferUIScript.ShowPastOfferPanel_Hint();

			BlockPanel.currentMilestone = this;
			currentOfferUIScript.StartCount();
			break;

		case 1:
			// Anchor following is turned off before every manual SetTapIconPosition in this file.
			HandTapIndicatorLocator.isFollowingAnchor = false;

			// Only x and y of the button's world position go into the inherited tempV2, which
			// every step reuses.
			tempV2.x = OfferCardButton.transform.position.x;
			tempV2.y = OfferCardButton.transform.position.y;

			HandTapIndicator.SetTapIconPosition(tempV2);
			HandTapIndicator.ShowHandTapIcon();
			OfferCardButton.currentMasterMilestone = this;
			break;

		case 2:
			HandTapIndicator.HideHandTapIcon();
			currentOfferUIScript.ShowMonoPanel();
			base.StartCoroutine(BlockPanel.Freeze(3.5f));
			break;

		case 3:
			Speak(TutorialDialogueSystem.character.Chip, TutorialDialogueSystem.character.Chip, GameTextManager._instance.GetText("offersList", GameTextManager.GameTextType.dialogue, "That offer is below list price...let's reject it and use some of these hearts to see the next bid."), TutorialDialogueSystem.Expression.CONFILCT, offersListVO);
			break;

		case 4:
			HideSpeak();
			HandTapIndicatorLocator.isFollowingAnchor = false;

			tempV2.x = RejectButton.transform.position.x;
			tempV2.y = RejectButton.transform.position.y;

			HandTapIndicator.SetTapIconPosition(tempV2);
			HandTapIndicator.ShowHandTapIcon();

			// Only Reject is enabled here; Accept stays disabled until step 8 turns both on.
			RejectButton.currentMasterMilestone = this;
			RejectButton.SetInteractable(true);
			AcceptButton.SetInteractable(false);
			break;

		case 5:
			// The rejected offer moves into the legacy slot and the card flips out, making room
			// for the next bid.
			currentOfferUIScript.HideMonoOfferPanel();
			currentOfferUIScript.SetLegacyOffer(fakeOffer_1.familyName, fakeOffer_1.price, fakeOffer_1.avatarCode);

			currentOfferUIScript.ShowOfferPanel_Legacy(1);

			offerCardAnimator.SetTrigger("CardFlipOut");

			HandTapIndicatorLocator.isFollowingAnchor = false;

			tempV2.x = NextOfferCardButton.transform.position.x;
			tempV2.y = NextOfferCardButton.transform.position.y;

			HandTapIndicator.SetTapIconPosition(tempV2);
			HandTapIndicator.ShowHandTapIcon();

			NextOfferCardButton.currentMasterMilestone = this;
			break;

		case 6:
			SetHint(GameTextManager._instance.GetText("nextOfferTooltip", GameTextManager.GameTextType.dialogue, "Tap Next Offer button."));

			// Plays the decline sound and shows the waiting panel, with its wait time reset to the
			// same value used in step 0.
			currentOfferUIScript.ShowNewOfferPanel();
			TutorialAudioManager.S.PlayOfferDeclineSound();

			currentOfferUIScript.SetWaitTime(300);
			currentOfferUIScript.ShowWaitOfferPanel();
			currentOfferUIScript.BoughtPanel0.SetActive(true);
			currentOfferUIScript.FamilyPanel0.SetActive(true);

			HandTapIndicatorLocator.isFollowingAnchor = false;

			tempV2.x = NextOfferButton.transform.position.x;
			tempV2.y = NextOfferButton.transform.position.y;

			HandTapIndicator.SetTapIconPosition(tempV2);
			HandTapIndicator.ShowHandTapIcon();

			Debug.Log(DebugInfo.ColorString(GetType().Name + " Step: " + currentStep + " button " + NextOfferButton.name, Color.yellow));
			NextOfferButton.currentMasterMilestone = this;
			NextOfferButton.SetInteractable(true);
			break;

		case 7:
			HideHint();

			HandTapIndicator.HideHandTapIcon();

			TutorialAudioManager.S.PlayOfferComingSound();
			currentOfferUIScript.HideNewOfferPanel();

			// Loads the second offer into the same UI that showed the first, then flips the card
			// back in.
			currentOfferUIScript.Setup(	fakeOffer_2.familyName, 
										fakeOffer_2.price, 
										fakeOffer_2.avatarCode, 
										fakeOffer_2.spent,
										fakeOffer_2.bonus,
										true);

			offerCardAnimator.SetTrigger("CardFlipIn");

			HandTapIndicatorLocator.isFollowingAnchor = false;

			tempV2.x = OfferCardButton.transform.position.x;
			tempV2.y = OfferCardButton.transform.position.y;

			HandTapIndicator.SetTapIconPosition(tempV2);
			HandTapIndicator.ShowHandTapIcon();

			OfferCardButton.GetComponent<Button>().interactable = true;
			// This listener only hides the hand icon on tap; it is added each time this step runs
			// and nothing here removes it.
			OfferCardButton.GetComponent<Button>().onClick.AddListener(() => {
				HandTapIndicator.HideHandTapIcon();
			});
			OfferCardButton.currentMasterMilestone = this;

			Debug.Log(DebugInfo.ColorString(GetType().Name + " Step: " + currentStep + " button " + OfferCardButton.name, Color.yellow));
			break;

		case 8:
			HandTapIndicatorLocator.isFollowingAnchor = false;

			tempV2.x = OfferCardButton.transform.position.x;
			tempV2.y = OfferCardButton.transform.position.y;

			HandTapIndicator.SetTapIconPosition(tempV2);
			HandTapIndicator.ShowHandTapIcon();
			OfferCardButton.currentMasterMilestone = this;

			currentOfferUIScript.ShowMonoPanel();

			AcceptButton.SetInteractable(true);
			RejectButton.SetInteractable(true);
			// ReduceBlood(1) runs as the second offer is shown, after the step 3 line about using
			// hearts to see the next bid.
			TutorialHUDManager.S.ReduceBlood(1);
			base.StartCoroutine(BlockPanel.Freeze(3.5f));
			break;

		case 9:
			HandTapIndicator.HideHandTapIcon();
			Speak(TutorialDialogueSystem.character.Chip, TutorialDialogueSystem.character.Chip, GameTextManager._instance.GetText("offersAccept", GameTextManager.GameTextType.dialogue, "This is a great offer!\u00A0Let's take it!"), TutorialDialogueSystem.Expression.HAPPY, offersAcceptVO);
			break;

		case 10:
			HideSpeak();
			AcceptButton.currentMasterMilestone = this;
			// Reject is locked, so Accept is the only way forward.
			RejectButton.SetInteractable(false);

			HandTapIndicatorLocator.isFollowingAnchor = false;

			tempV2.x = AcceptButton.transform.position.x;
			tempV2.y = AcceptButton.transform.position.y;

			HandTapIndicator.SetTapIconPosition(tempV2);
			HandTapIndicator.ShowHandTapIcon();
			break;

		case 11:
			// The amount is the negated price of fakeOffer_2, the accepted offer.
			TutorialHUDManager.S.ReduceCurrency(-72000);

			ListHouseIconTimebar.SetActive(false);
			HandTapIndicator.HideHandTapIcon();
			currentOfferUIScript.HideMonoOfferPanel();

			TutorialAudioManager.S.PlaySellHouseSound();
			BuyListSellFanfareGO.currentMilestone = this;

			currentOfferUIScript.HideCardsUI();
			currentOfferUIScript.Close();

			// The currency bar and checklist are hidden during the sell fanfare and shown again in
			// step 12.
			currencyBar.SetActive(false);
			checklistButton.SetActive(false);

			BuyListSellFanfareGO.PlaySellAnimation_Start();
			break;

		case 12:
			currencyBar.SetActive(true);
			checklistButton.SetActive(true);
			Speak(TutorialDialogueSystem.character.Jo, TutorialDialogueSystem.character.Jo, GameTextManager._instance.GetText("neighborhoodCharacteristics", GameTextManager.GameTextType.dialogue, "Check out how your buyer matched up with the neighborhood comps."), TutorialDialogueSystem.Expression.HAPPY, neighborhoodCharacteristicsVO);
			break;

		case 13:
			Speak(TutorialDialogueSystem.character.Chip, TutorialDialogueSystem.character.Chip, GameTextManager._instance.GetText("endPostSale", GameTextManager.GameTextType.dialogue, "Matching a buyer to your neighborhood comps means you made the right kind of renovations. Use this info on your next House Flip!"), TutorialDialogueSystem.Expression.HAPPY, endPostSaleVO);
			break;

		case 14:
			HideSpeak();
			base.StartCoroutine(BlockPanel.Freeze(1f));
			// Ends the sequence; CancelInvoke stops any Invoke calls still pending on this
			// component.
			CancelInvoke();
			break;
		}
	}

	/// <summary>
	/// Prepares the first tap, on the list-house icon, before step 0 runs; tapRect and BlockPanel
	/// are bound to this milestone here as well.
	/// </summary>
	public override void Init(){
		ListHouseIconButton.SetInteractable(true);

		HandTapIndicatorLocator.isFollowingAnchor = false;

		tempV2.x = ListHouseIcon.transform.position.x;
		tempV2.y = ListHouseIcon.transform.position.y;

		HandTapIndicator.SetTapIconPosition(tempV2);
		HandTapIndicator.ShowHandTapIcon();

		ListHouseIconButton.currentMasterMilestone = this;
		ListHouseIcon.gameObject.SetActive(true);
		tapRect.currentMasterMilestone = this;
		BlockPanel.currentMilestone = this;
	}
}
