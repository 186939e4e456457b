using System.Collections.Generic;
using UnityEngine;

// Chip and Jo's video of a skill (the "VideoURLTable" sheet, filled in by AssetManager), offered when the player
// completes that skill's mission: the video fanfare shows the skill, and watching hands the video's URL to the
// device's movie player. audioSource is the videos' sound, muted with the sound effects (AudioManager.ToggleSFX).
public class VideoPlayback : MonoBehaviour
{
    public static VideoPlayback Instance;
    public AudioSource audioSource;
    public Dictionary<string, VideosRow> videoURLs = new Dictionary<string, VideosRow>();

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        audioSource.playOnAwake = false;
        audioSource.mute = PlayerPrefs.GetInt("sfx", 1) == 0;
    }

    // replay: straight to the video, without the fanfare that offers a new one.
    public void PlayVideo(string skill, bool replay)
    {
        VideosRow video;
        if (!videoURLs.TryGetValue(skill, out video))
        {
            return;
        }
        if (replay)
        {
            Play(video);
            return;
        }
        Sprite icon;
        ManagerScript.S.GetTechTreeIcons(skill, out icon);
        ManagerUIScript.S.ShowVideoFanFare(icon, () => Play(video),
            GameTextManager._instance.GetText("videoUnlocked", GameTextManager.GameTextType.game, "You mastered a new skill! Watch Chip and Jo show you how it's done."));
    }

    void Play(VideosRow video)
    {
        AnalyticsManager.S.ChipAndJoVideo(true, video.Skill);
        Application.OpenURL(video.Url);
    }
}
