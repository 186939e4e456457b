public class TutorialHandTapFlippedIcon : TutorialHandTapIcon {

	protected override void PlayAnimation(HFAnimUIObjectScript anim){
		anim.PlayHandTapFlippedAnimation();
	}
}
