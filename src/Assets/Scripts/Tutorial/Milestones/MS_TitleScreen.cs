/*
 * Runs the opening of the tutorial. Init fades the background out, sizes the shared tap area to
 * the canvas reference resolution at zero anchored position, and places the hand indicator over
 * the buy-menu button without showing it. Init also turns the tap area off. Each of steps 0 to 2
 * plays a welcome line through TutorialDialogueSystem and turns the tap area back on. Step 3 hides
 * the dialogue panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class MS_TitleScreen : TutorialMilestone
{
    #region Variables

    public GameObject Background;
    public TutorialFadeScript BackgroundFadeScript;
    public Button OpenBuyMenuButton;
    
    public TutorialHandTapIcon HandTapIndicator;

    [Space(10)]
    public AudioClip welcomeVO;
    public AudioClip welcome1VO;
    public AudioClip buyVO;
    #endregion

    #region Milestone
    protected override void CheckProgress()
    {
        Debug.Log(DebugInfo.ColorString(GetType().Name + " Step: " + currentStep, Color.yellow));

        switch (currentStep)
        {
            //Speak, "Welcome to House Flip"
            case 0:
                // Chip speaks, and both characters are shown with the serious-fun expression.
                TutorialDialogueSystem.S.Speak(TutorialDialogueSystem.character.Chip,
                                           TutorialDialogueSystem.character.Both,
										GameTextManager._instance.GetText("welcome", GameTextManager.GameTextType.dialogue, "Welcome to House Flip! Jo and I are excited to help start your renovation journey."),
                                           TutorialDialogueSystem.Expression.SERIOUS_FUN, welcomeVO);

                tapRect.gameObject.SetActive(true);
                break;

            case 1:
                TutorialDialogueSystem.S.Speak(TutorialDialogueSystem.character.Jo,
                                          TutorialDialogueSystem.character.Both,
										GameTextManager._instance.GetText("welcomeContinued", GameTextManager.GameTextType.dialogue, "The world of renovation is a big one and you're going to love exploring all of the different homes and designs as you unlock more of the game."),
                                          TutorialDialogueSystem.Expression.SERIOUS_FUN, welcome1VO);
                
				tapRect.gameObject.SetActive(true);
                break;

			case 2:
				TutorialDialogueSystem.S.Speak(TutorialDialogueSystem.character.Chip,
					TutorialDialogueSystem.character.Chip,
					GameTextManager._instance.GetText("buyIntroduction", GameTextManager.GameTextType.dialogue, "Let's start the in-game tutorial by first flipping what we're calling the \"Itty Bitty Cottage\"."),
					TutorialDialogueSystem.Expression.HAPPY, buyVO);

				tapRect.gameObject.SetActive(true);
				break;

            //First time entering buy scene
            //only will have open buy menu button
			case 3:
				// Only the dialogue panel is hidden. The hand indicator placed in Init is not
				// shown by this milestone.
				TutorialDialogueSystem.S.Hide();
                break;
        }
    }
    #endregion

    #region Actions
    public override void Init()
    {
        Background.SetActive(true);
        BackgroundFadeScript.currentMilestone = this;
		BackgroundFadeScript.StartFadeOut();
        tapRect.currentMasterMilestone = this;

        // Uses the canvas scaler's reference resolution, not the screen size, so the tap area's
        // size is in canvas units.
        Vector2 rectSize = TutorialInterfaceManager.S.gameObject.GetComponent<CanvasScaler>().referenceResolution;
        tempV2.x = rectSize.x;
        tempV2.y = rectSize.y;
        tapRect.GetComponent<RectTransform>().sizeDelta = tempV2;
        // With its anchored position at zero, the tap area sits centred on its anchors.
        tapRect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

		//first time entering, set the open buy menu icon to that button
		tempV2.x = OpenBuyMenuButton.transform.position.x;
		tempV2.y = OpenBuyMenuButton.transform.position.y;
		HandTapIndicator.SetTapIconPosition(tempV2);
        
        // Kept off until step 0 turns it on after the first line.
        tapRect.gameObject.SetActive(false);
    }

    #endregion
}
