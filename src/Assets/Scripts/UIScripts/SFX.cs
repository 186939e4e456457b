// Sounds an animation event plays through AnimationSoundCoordinator, which casts the int back to a UI sound.
public enum SFX
{
	Popup = (int)AudioManager.UISoundType.WINDOW_POPUP_MEDIUM,
	Swipe = (int)AudioManager.UISoundType.SIDEBAR_SWAP_CATEGORY,
	ScrollDown1 = (int)AudioManager.UISoundType.TASK_EXPAND,
	ScrollDown2 = (int)AudioManager.UISoundType.SIDEBAR_OFFERS_LIST
}
