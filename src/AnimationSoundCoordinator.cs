/*
 * Plays the UI sound whose enum value equals the given integer.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimationSoundCoordinator : MonoBehaviour 
{
	public void PlayAnimationWithSound(int sound)
	{
		AudioManager.S.PlayUISound ((AudioManager.UISoundType) sound);
	}
}
