/*
 * Plays all game audio through AudioSources found on child objects: one for music, one for looping
 * effects, one for voice-over, and three one-shot effect sources. Mute choices live in the
 * PlayerPrefs keys "music" and "sfx" (1 on, 0 off), and most methods reread them before changing
 * mute or volume. LoadAudio must fill the clip arrays before PlaySong or PlayUISound index into
 * them. Voice-over ducks enabled channels to a quarter volume and a monitoring coroutine restores
 * them when it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using URLConfig;

public class AudioManager : MonoBehaviour {
    /// <summary>
    /// Set by every Awake, so the most recently awakened instance wins.
    /// </summary>
    public static AudioManager S;
    private AudioSource music;
    public AudioClip[] backgroundMusic;

    private AudioSource loopSFX;
    private AudioSource voiceOver;
    private AudioSource[] sfx;
    private enum SFX_Source {
        PRIMARY   = 0,
        SECONDARY = 1,
        TERTIARY  = 2
    }
    private AudioClip[] UISounds;
    public string[] backgroundMusicFileNames;
    public string[] UISoundFileNames;

    public enum SongType {
        MAIN,
        RENOVATING,
        FOR_SALE,
        HOUSERUSH
    }

    public enum UISoundType {
        DIALOGUE_NEXT,
        DIALOGUE_POPUP,
        FANFARE_BUY_HOUSE,
        FANFARE_GENERIC_01,
        FANFARE_SELL_HOUSE,
        CLICK_EXTRA_02,
        CLICK_LOCKED,
        CLOSE_BACK,
        MAGNOLIA_OPEN,
        OPTIONS_OPEN,
        OPTIONS_TOGGLE,
        SELECT_ALT,
        SIDEBAR_SWAP_CATEGORY,
        SIDEBAR_CHOOSE,
        SIDEBAR_OFFER_ADDED,
        SIDEBAR_OFFERS_LIST,
        SIDEBAR_RENOVATE,
        SIDEBAR_RENOVATION_LIST,
        SIDEBAR_SWAP_TECHNOLOGY,
        SWEAT_FILL,
        SWEAT_FILL_SMALL,
        SWEAT_TOUCH,
        TASK_COMPLETE,
        TASK_EXPAND,
        FANFARE_GENERIC_02,
        TASK_FINISHED,
        TASK_MINIMIZE,
        WINDOW_POPUP_SMALL,
        WINDOW_POPUP_MEDIUM,
        WINDOW_POPUP_FULLSCREEN,
        OFFER_ADDED,
        OFFER_DECLINED,
        TASK_CANCEL,
        TASK_CONFIRM_ALT,
        SELECT_CITY_BUTTON, SELECT_HOUSE
    }

    private void Awake () {
        S = this;
        this.music      = this.transform.Find("Music").GetComponent<AudioSource>();
        this.loopSFX    = this.transform.Find("loopSFX").GetComponent<AudioSource>();
        this.voiceOver  = this.transform.Find("voiceOver").GetComponent<AudioSource>();
        // The "SFX" child carries several AudioSources, and the code indexes 0 to 2, so it needs
        // at least three.
        this.sfx        = this.transform.Find("SFX").GetComponents<AudioSource>();
    }

    void Start () {
        Setup();
    }

    public void Setup() {
        // If either key is missing, both are reset to on.
        if ( !PlayerPrefs.HasKey("music") || !PlayerPrefs.HasKey("sfx") ) {
            PlayerPrefs.SetInt("music", 1);
            PlayerPrefs.SetInt("sfx", 1);
        }

        if (PlayerPrefs.GetInt("music") > 0) {
            this.music.mute = false;
        } else {
            this.music.mute = true;
        }

        if (PlayerPrefs.GetInt("sfx") > 0) {
            this.loopSFX.mute   = false;
            this.sfx[0].mute    = false;
            this.sfx[1].mute    = false;
            this.sfx[2].mute    = false;
        } else {
            this.loopSFX.mute = true;
            this.sfx[0].mute = true;
            this.sfx[1].mute = true;
            this.sfx[2].mute = true;
        }
    }

    /// <summary>
    /// Matches each configured name, lowercased, exactly against audioFileNames, so the supplied
    /// names must already be lowercase. Empty or unmatched names leave backgroundMusic's existing
    /// entry in place and leave the freshly allocated UISounds entry null. UISoundFileNames must
    /// follow UISoundType order because PlayUISound indexes by enum value.
    /// </summary>
    public void LoadAudio(List<AudioClip> audio, List<string> audioFileNames) {
        for (int i = 0; i < backgroundMusicFileNames.Length; i++) {
            if (backgroundMusicFileNames[i] != string.Empty) {
                int index = audioFileNames.FindIndex(x => x == backgroundMusicFileNames[i].ToLower());
                if (index > -1) {
                    backgroundMusic[i] = audio[index];
                }
            }
        }

        UISounds = new AudioClip[UISoundFileNames.Length];
        for (int i = 0; i < UISoundFileNames.Length; i++) {
            if (UISoundFileNames[i] != string.Empty) {
                int index = audioFileNames.FindIndex(x => x == UISoundFileNames[i].ToLower());
                if (index > -1) {
                    UISounds[i] = audio[index];
                }
            }
        }
    }

    public void ToggleMusic() {
        if (this.music != null) {
            this.music.mute = !this.music.mute;
            if ( this.music.mute ) {
                PlayerPrefs.SetInt("music", 0);
            } else {
                PlayerPrefs.SetInt("music", 1);
            }
        }
    }

    public bool MusicMuted {
        get {
            if (this.music != null) {
                return this.music.mute;
            }
            Debug.Log("ERROR: AudioManager.S.music == null");
            return true;
        }
    }

    /// <summary>
    /// Each source is flipped separately, so they stay in step only if they started in step. The
    /// stored preference follows loopSFX, and the video player's audio is made to match it.
    /// </summary>
    public void ToggleSFX() {
        if ( this.loopSFX != null && this.sfx != null ) {
            foreach ( AudioSource audio in this.sfx ) {
                audio.mute = !audio.mute;
            }
            this.loopSFX.mute = !this.loopSFX.mute;
            VideoPlayback.Instance.audioSource.mute = loopSFX.mute;
            
            if ( this.loopSFX.mute ) {
                PlayerPrefs.SetInt("sfx", 0);
            } else {
                PlayerPrefs.SetInt("sfx", 1);
            }
            
        }
    }

    public bool SFXMuted {
        get {
            if ( this.loopSFX != null && this.sfx != null ) {
                return this.loopSFX.mute;
            }
            Debug.Log("ERROR: AudioManager.S.loopSFX == null");
            return true;
        }
    }

    /// <summary>
    /// Pausing mutes only music and the looping source, leaving one-shot effects alone. Resuming
    /// unmutes each channel only if its preference is on.
    /// </summary>
    public void PauseSounds(bool pause) {
        if ( pause ) {
            if( this.music != null) {
                this.music.mute = true;
            }

            if ( this.loopSFX != null ) {
                this.loopSFX.mute = true;
            }
        } else {
            if ( PlayerPrefs.GetInt("music") > 0 ) {
                this.music.mute = false;
            }

            if ( PlayerPrefs.GetInt("sfx") > 0 ) {
                this.loopSFX.mute   = false;
            }
        }
    }

    /// <summary>
    /// Uses the first of the three effect sources that is idle. If all three are playing, the sound
    /// is dropped.
    /// </summary>
    public void PlayUISound(UISoundType sound) {
        if(!sfx[(int)SFX_Source.PRIMARY].isPlaying) {
            sfx[(int)SFX_Source.PRIMARY].PlayOneShot(UISounds[(int)sound]);
        } else if (!sfx[(int)SFX_Source.SECONDARY].isPlaying) {
            sfx[(int)SFX_Source.SECONDARY].PlayOneShot(UISounds[(int)sound]);
        } else if (!sfx[(int)SFX_Source.TERTIARY].isPlaying) {
            sfx[(int)SFX_Source.TERTIARY].PlayOneShot(UISounds[(int)sound]);
        }
    }

    /// <summary>
    /// Returns early when the requested clip is already loaded, so repeated calls do not restart
    /// the fade.
    /// </summary>
    public void PlaySong(SongType song) {
        if ( this.music.clip == this.backgroundMusic[(int)song] ) {
            return;
        }
        StartCoroutine(ChangeSong(song));
    }

    public void PlayVoiceOver(AudioClip voiceOver) {
        if ( PlayerPrefs.GetInt("music") > 0 ) {
            this.music.volume = 0.25f;
        }

        if ( PlayerPrefs.GetInt("sfx") > 0 ) {
            this.loopSFX.volume = 0.25f;
            this.sfx[0].volume = 0.25f;
            this.sfx[1].volume = 0.25f;
            this.sfx[2].volume = 0.25f;
        }

        this.voiceOver.volume = 1f;
        this.voiceOver.clip = voiceOver;
        this.voiceOver.Play();

        // Stopping and starting by name restarts the monitor. StopCoroutine with a string only
        // stops coroutines started with that string, so both calls must use it.
        StopCoroutine("MonitorVoiceOver");
        StartCoroutine("MonitorVoiceOver");
    }

    public void StopVoiceOver() {
        StopCoroutine("MonitorVoiceOver");

        if ( PlayerPrefs.GetInt("music") > 0 ) {
            this.music.volume = 1f;
        }

        if ( PlayerPrefs.GetInt("sfx") > 0 ) {
            this.loopSFX.volume = 1f;
            this.sfx[0].volume = 1f;
            this.sfx[1].volume = 1f;
            this.sfx[2].volume = 1f;
        }

        if ( this.voiceOver.isPlaying ) {
            this.voiceOver.Stop();
        }
    }

    /// <summary>
    /// Fades in tenths of the starting volume every 0.05 s. From volume 1 that means steps of 0.1,
    /// about half a second down and half a second back up. The rise continues until volume passes
    /// 1, so a ducked start of 0.25 rises in 0.025 steps to full volume.
    /// </summary>
    private IEnumerator ChangeSong(SongType song) {
        float volume = this.music.volume;
        float interval = (this.music.volume / 10f);
        float fadeTime = 0.05f;

        while ( volume > 0f) {
            this.music.volume = volume -= interval;
            yield return new WaitForSeconds(fadeTime);
        }

        this.music.Stop();
        this.music.clip = this.backgroundMusic[(int)song];
        this.music.Play();

        while ( volume <= 1f) {
            this.music.volume = volume += interval;
            yield return new WaitForSeconds(fadeTime);
        }

        yield return null;
    }

    /// <summary>
    /// Reapplies the ducked volumes each frame while the clip plays, in case something else raises
    /// them. When playback ends, StopVoiceOver restores full volume.
    /// </summary>
    private IEnumerator MonitorVoiceOver() {
        while (this.voiceOver.isPlaying) {
            if ( PlayerPrefs.GetInt("music") > 0 && this.music.volume != 0.25f ) {
                this.music.volume = 0.25f;
            }

            if ( PlayerPrefs.GetInt("sfx") > 0 && this.sfx[0].volume != 0.25f) {
                this.loopSFX.volume = 0.5f;
                this.sfx[0].volume = 0.25f;
                this.sfx[1].volume = 0.25f;
                this.sfx[2].volume = 0.25f;
            }
            yield return new WaitForEndOfFrame();
        }

        this.StopVoiceOver();
    }
}
