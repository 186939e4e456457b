using UnityEngine;

// The first-run tutorial's sounds (AudioManager takes over once ManagerScript is loaded).
public class TutorialAudioManager : MonoBehaviour {

	private static TutorialAudioManager instance;
	public static TutorialAudioManager S
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(TutorialAudioManager)) as TutorialAudioManager;
			}
			return instance;
		}
	}

	public AudioSource sfx;
	public AudioSource voiceOver;

	public AudioClip slideInClip, slideOutClip, zoomInClip, zoomOutClip, taskConfirmClip, taskCompleteClip, taskRushedClip,
		offerComingClip, offerDeclineClip, sellHouseClip, buyHouseClip, popOutClip, storeOpenClip, listHouseClip;

	void Awake(){
		instance = this;
		if(sfx == null){
			sfx = GetComponent<AudioSource>();
		}
		if(sfx != null){
			sfx.mute = PlayerPrefs.HasKey("sfx") && PlayerPrefs.GetInt("sfx") == 0;
		}
	}

	public void StopVoiceOver(){
		if(voiceOver != null && voiceOver.isPlaying){
			voiceOver.Stop();
		}
	}

	public void PlaySlideInSound(){ Play(slideInClip); }
	public void PlaySlideOutSound(){ Play(slideOutClip); }
	public void PlayZoomInClip(){ Play(zoomInClip); }
	public void PlayZoomOutClip(){ Play(zoomOutClip); }
	public void PlayTaskConfirmSound(){ Play(taskConfirmClip); }
	public void PlayTaskCompleteClip(){ Play(taskCompleteClip); }
	public void PlayTaskRushedClip(){ Play(taskRushedClip); }
	public void PlayOfferComingSound(){ Play(offerComingClip); }
	public void PlayOfferDeclineSound(){ Play(offerDeclineClip); }
	public void PlaySellHouseSound(){ Play(sellHouseClip); }
	public void PlayBuyHouseClipSound(){ Play(buyHouseClip); }
	public void PlayPopOutSound(){ Play(popOutClip); }
	public void PlayStoreOpenClip(){ Play(storeOpenClip); }
	public void PlayListHouseSound(){ Play(listHouseClip); }

	void Play(AudioClip clip){
		if(sfx != null && clip != null){
			sfx.PlayOneShot(clip);
		}
	}
}
