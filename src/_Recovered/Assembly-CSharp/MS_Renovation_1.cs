/*
 * Walks the player through a scripted exterior-paint renovation: choose the material, pick a
 * color, confirm, wait out a short job timer, then collect the result. CheckProgress runs one
 * block for each value of the inherited currentStep, from 0 to 13, and several steps move forward
 * on their own through animation callbacks that call IncreaseStep. The wall renderers are shared
 * state: Start saves the original material and rim color, step 5 previews newWallMaterial, step 6
 * puts the saved material back, and step 10 applies the new one for good. Dialogue steps resize
 * and show tapRect.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class MS_Renovation_1 : TutorialMilestone{

	public HFAnimUIObjectScript RenovationPanelAnimObject;
	public GameObject ContentPanel;

	[Space(10)]
	public TutorialBlockPanel blockPanel;

	[Space(10)]
	public TutorialHandTapIcon HandTapIndicator;

	[Space(10)]
	public TutorialButtonEvent MaterialButton;
	[Space(10)]
	public HFAnimUIObjectScript MaterialAnimObject;
	public HFAnimUIObjectScript ColorAnimObject;
	public HFAnimUIObjectScript ConfirmButtonAnimObject;

	public ScrollRect scrollPanel;

	[Space(10)]
	public TutorialButtonEvent ConfirmButtonEvent;

	[Space(10)]
	public TutorialButtonEvent ColorButtonEvent;

	[Space(10)]
	public TutorialTimeHover TimeHover;
	public TutorialHandTapIcon TimeHoverRenovationHandTouchIcon;

	[Space(10)]
	public TutorialButtonEvent RenovationButtonEvent;

	[Space(10)]
	public GameObject WallAnchor;

	[Space(10)]
	public Renderer[] HouseWallMaterials;
	[Space(10)]
	public GameObject CheckMark;

	[Space(10)]
	public AudioClip problemAreaFeedbackVO;
	public AudioClip timerIntroVO;
	public AudioClip decisionConfirmationVO;

	[Space(10)]
	Coroutine wallBlinkingCoroutine;
	Color wallOriginalColor;
	Material wallOriginalMaterial;
	/// <summary>
	/// Material put on every wall renderer as the painted result, first as a preview in step 5 and
	/// then in step 10.
	/// </summary>
	[SerializeField] Material newWallMaterial;

	public Image TimeHoverIcon;

	/// <summary>
	/// Reads only the first wall renderer, so HouseWallMaterials needs at least one entry; the
	/// saved material is later written to all of them.
	/// </summary>
	void Start(){
		wallOriginalColor = HouseWallMaterials[0].material.GetColor("_RimColor");
		wallOriginalMaterial = HouseWallMaterials[0].material;
	}

	protected override void CheckProgress(){
		Debug.Log(DebugInfo.ColorString(GetType().Name + " Step: " + currentStep, Color.yellow));

		switch(currentStep){

		case 0:
			// Binds the block panel to this milestone and freezes it briefly before the first
			// dialogue.
			blockPanel.currentMilestone = this;
			StartCoroutine(blockPanel.Freeze(0.5f));
			break;

		case 1:
			TutorialDialogueSystem.S.Speak(TutorialDialogueSystem.character.Chip, TutorialDialogueSystem.character.Both, GameTextManager._instance.GetText("problemAreaFeedback", GameTextManager.GameTextType.dialogue, string.Empty), TutorialDialogueSystem.Expression.SERIOUS_FUN, problemAreaFeedbackVO);

			// tapRect is given a fixed size and anchored at zero each time it is shown; steps 7
			// and 11 repeat this.
			tapRect.currentMasterMilestone = this;
			tempV2.x = 2208;
			tempV2.y = 1242;
			tapRect.GetComponent<RectTransform>().sizeDelta = tempV2;
			tapRect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			tapRect.gameObject.SetActive(true);
			break;
	
		case 2:
			TutorialHUDManager.S.ShowSweatyBar();

			TutorialDialogueSystem.S.Hide();

			tempV2.x = MaterialButton.transform.position.x;
			tempV2.y = MaterialButton.transform.position.y;

			HandTapIndicator.SetTapIconPosition(tempV2);
			HandTapIndicator.ShowHandTapIcon();

			MaterialButton.currentMasterMilestone = this;
			MaterialButton.SetInteractable(true);

			// Starts the blinking wall highlight and keeps its coroutine so step 5 can stop it and
			// reset the rim color.
			wallBlinkingCoroutine = TutorialGameManager.S.HighlightCollection(HouseWallMaterials);

			SetHint(GameTextManager._instance.GetText("tapDesignerPaintTooltip", GameTextManager.GameTextType.dialogue, "Tap Designer Paint."));
			ShowHint();
			break;

		case 3:
			HideHint();
			HandTapIndicator.HideHandTapIcon();

			MaterialButton.transform.Find("DetailPanel").gameObject.SetActive(false);

			// Chained callbacks: the material panel goes out, the color panel comes in, then
			// Confirm comes in, and only that last one calls IncreaseStep to reach step 4. Color
			// and Confirm stay disabled until steps 4 and 5.
			MaterialAnimObject.PlayObjectDisappearAnim(() => {
				MaterialAnimObject.gameObject.SetActive(false);
				ColorAnimObject.gameObject.SetActive(true);

				ColorAnimObject.PlayObjectAppearAnim(() => {
					ConfirmButtonAnimObject.gameObject.SetActive(true);

					ConfirmButtonAnimObject.PlayObjectAppearAnim(() => IncreaseStep(), 3f);
					ConfirmButtonEvent.currentMasterMilestone = this;
					ConfirmButtonEvent.SetInteractable(false);

					ColorButtonEvent.currentMasterMilestone = this;
					ColorButtonEvent.SetInteractable(false);
				}, 3f);

				// Starts once the material panel is gone and runs alongside the color panel's
				// appear animation.
				StartCoroutine(IncreaseTheScrollRect());
				
			}, 3f);
			break;

		case 4: //COLOR
			SetHint(GameTextManager._instance.GetText("pickColorTooltip", GameTextManager.GameTextType.dialogue, "Pick the color."));
			ShowHint();

			tempV2.x = ColorButtonEvent.transform.position.x;
			tempV2.y = ColorButtonEvent.transform.position.y;

			HandTapIndicator.SetTapIconPosition(tempV2);
			HandTapIndicator.ShowHandTapIcon();
			ColorButtonEvent.currentMasterMilestone = this;
			ColorButtonEvent.SetInteractable(true);
			break;

		case 5:
			CheckMark.gameObject.SetActive(true);

			SetHint(GameTextManager._instance.GetText("tapChecklistTooltip", GameTextManager.GameTextType.dialogue, "Tap Confirm button."));

			// Stops the blink and restores the rim color before the preview material is swapped
			// in.
			TutorialGameManager.S.StopHighlightCollection(wallBlinkingCoroutine, HouseWallMaterials, wallOriginalColor);

			for (int i = 0; i < HouseWallMaterials.Length; ++i) {
				HouseWallMaterials[i].material = newWallMaterial;
			}

			ColorButtonEvent.SetInteractable(false);

			tempV2.x = ConfirmButtonEvent.transform.position.x;
			tempV2.y = ConfirmButtonEvent.transform.position.y;

			HandTapIndicator.SetTapIconPosition(tempV2);
			HandTapIndicator.ShowHandTapIcon();

			ConfirmButtonEvent.SetInteractable(true);
			break;

		case 6: //Confirm
			HideHint();

			TutorialAudioManager.S.PlaySlideOutSound();
			TutorialHUDManager.S.ReduceCurrency(6600);
			TutorialHUDManager.S.ReduceSweat(360);
			HandTapIndicator.HideHandTapIcon();
			// Confirm fades out first. Its callback shifts the camera and starts the panel's exit,
			// and the Confirm object is turned off as soon as that exit starts, not when it ends.
			ConfirmButtonAnimObject.PlayObjectDisappearAnim(() => {
				TutorialGameManager.S.ShiftCamera(false);

				RenovationPanelAnimObject.PlayObjectDisappearAnim(() => {
					TutorialAudioManager.S.PlayTaskConfirmSound();
					RenovationPanelAnimObject.gameObject.SetActive(false);

					TimeHover.SetTimer(3);
					TimeHover.SetAnchor(WallAnchor);
					TimeHover.gameObject.SetActive(true);

					RenovationButtonEvent.currentMasterMilestone = this;
					RenovationButtonEvent.SetInteractable(false);

					blockPanel.currentMilestone = this;

					// The walls go back to their saved original material while the job timer runs.
					for (int i = 0; i < HouseWallMaterials.Length; ++i) {
						HouseWallMaterials[i].material = wallOriginalMaterial;
					}

					StartCoroutine(blockPanel.Freeze(0.5f));
				}, 3f);
				ConfirmButtonAnimObject.gameObject.SetActive(false);
			}, 1);
			break;

		case 7:
			TutorialDialogueSystem.S.Speak(TutorialDialogueSystem.character.Jo, TutorialDialogueSystem.character.Both, GameTextManager._instance.GetText("timerIntro", GameTextManager.GameTextType.dialogue, "And time, Chip! Each reno takes time."), TutorialDialogueSystem.Expression.SERIOUS_FUN, timerIntroVO);

			tapRect.currentMasterMilestone = this;
			tempV2.x = 2208;
			tempV2.y = 1242;
			tapRect.GetComponent<RectTransform>().sizeDelta = tempV2;
			tapRect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			tapRect.gameObject.SetActive(true);
			break;

		case 8:
			TutorialDialogueSystem.S.Hide();

			// The hover gets its owning milestone before its timer starts.
			TimeHover.currentMileStone = this;
			TimeHover.StartTimer(3, WallAnchor);
			SetHint(GameTextManager._instance.GetText("waitPaintTooltip", GameTextManager.GameTextType.dialogue, "Wait for job to finish."));
			ShowHint();
			break;

		case 9:
			SetHint(GameTextManager._instance.GetText("tapPaintTooltip", GameTextManager.GameTextType.dialogue, "Tap on Exterior Paint icon."));

			RenovationButtonEvent.SetInteractable(true);

			tempV2.x = RenovationButtonEvent.transform.position.x;
			tempV2.y = RenovationButtonEvent.transform.position.y;

			// This step uses the hover's own hand icon, not the main one, and enables the
			// renovation button it points at.
			TimeHoverRenovationHandTouchIcon.SetTapIconPosition(tempV2);
			TimeHoverRenovationHandTouchIcon.ShowHandTapIcon();
			break;

		case 10:
			HideHint();

			// Finishing the job applies the new material again and blinks the walls once.
			for (int i = 0; i < HouseWallMaterials.Length; ++i) {
				HouseWallMaterials[i].material = newWallMaterial;
			}

			TutorialGameManager.S.PlayOneBlink(HouseWallMaterials);

			TimeHover.PlayIncreaseExpAnimation(0, false);
			StartCoroutine(TimeHover.LateIncreaseStar());

			TimeHoverRenovationHandTouchIcon.HideHandTapIcon();
			break;

		case 11:
			TutorialDialogueSystem.S.Speak(TutorialDialogueSystem.character.Jo, TutorialDialogueSystem.character.Jo, GameTextManager._instance.GetText("decisionConfirmation", GameTextManager.GameTextType.dialogue, "Great paint choice! That's what I would've picked, too."), TutorialDialogueSystem.Expression.HAPPY, decisionConfirmationVO);

			tapRect.currentMasterMilestone = this;
			tempV2.x = 2208;
			tempV2.y = 1242;
			tapRect.GetComponent<RectTransform>().sizeDelta = tempV2;
			tapRect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			tapRect.gameObject.SetActive(true);
			break;

		case 12:
			TutorialDialogueSystem.S.Hide();
			// Closes the dialogue, the content panel and the hover icon that Init turned on; step
			// 13 has no actions.
			ContentPanel.SetActive(false);

			TimeHoverIcon.gameObject.SetActive(false);
			break;

		case 13:
			break;
		}
	}

	/// <summary>
	/// Activates the panel and plays its appear animation, whose callback calls IncreaseStep, so no
	/// step runs before the animation ends; the check mark stays hidden until step 5.
	/// </summary>
	public override void Init(){
		RenovationPanelAnimObject.gameObject.SetActive(true);
		TutorialAudioManager.S.PlaySlideInSound();
		RenovationPanelAnimObject.PlayObjectAppearAnim(() => IncreaseStep(), 3f);
		ContentPanel.SetActive(true);
		TimeHoverIcon.gameObject.SetActive(true);
		CheckMark.gameObject.SetActive(false);
	}


	/// <summary>
	/// Scrolls the list from its current vertical position down to 0 in about 0.1 s. Example:
	/// starting at 1 with a deltaTime of 0.02, delta = 1 / (0.1 / 0.02) = 0.2, so five passes reach
	/// 0. deltaTime is read only once, and if the position already is 0 the loop is skipped.
	/// </summary>
	IEnumerator IncreaseTheScrollRect(){
		float delta = 0;
		delta = scrollPanel.verticalNormalizedPosition / (0.1f / Time.deltaTime);
		while(scrollPanel.verticalNormalizedPosition > 0){
			scrollPanel.verticalNormalizedPosition -= delta;
			// Each pass waits one frame-length before taking off the same fixed delta again; the
			// loop stops once the position is no longer above 0.
			yield return new WaitForSeconds(Time.deltaTime);
		}
		yield return null;
	}
}
