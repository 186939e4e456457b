public class TutorialHandTapFlippedInversedIcon : TutorialHandTapIcon {

	protected override void PlayAnimation(HFAnimUIObjectScript anim){
		anim.PlayHandTapFlippedInversedAnimation();
	}
}
