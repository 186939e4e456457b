// What the SplashScreen scene holds: the splash (its jingle and disconnect popup), and the services that stay for
// the whole game (they call DontDestroyOnLoad): game text (with the audio manager under it), the bundle address
// and the server client. AssetBundleLoader is a prefab the splash instantiates.
using UnityEngine;
using UnityEngine.UI;
using URLConfig;

public static partial class Scenes
{
    static void Build_SplashScreen()
    {
        SceneKit.MainCamera();

        GameObject text = SceneKit.Path((Transform)null, "GameTextManager");
        text.AddComponent<GameTextManager>();
        GameObject audio = SceneKit.Path(text, "AudioManager");
        foreach (string source in new[] { "Music", "loopSFX", "voiceOver" }) SceneKit.At<AudioSource>(audio, source);
        GameObject sfx = SceneKit.Path(audio, "SFX");
        for (int i = 0; i < 3; i++) sfx.AddComponent<AudioSource>();
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        audioManager.backgroundMusic = new AudioClip[4];
        audioManager.backgroundMusicFileNames = new[] { "music_main", "music_main", "music_main", "music_main" };
        audioManager.UISoundFileNames = new string[System.Enum.GetValues(typeof(AudioManager.UISoundType)).Length];
        for (int i = 0; i < audioManager.UISoundFileNames.Length; i++) audioManager.UISoundFileNames[i] = "ui_sound";

        SceneKit.At<AssetBundleInfo>("AssetBundleInfo");
        SceneKit.At<HFServerClient>("HFServerClient");

        // (last: its Awake signs in, and the sign-in's answer goes on to wait for the game text)
        GameObject splash = SceneKit.Path((Transform)null, "SplashScreen");
        SceneKit.Add<AudioSource>(splash).clip = AudioClip.Create("splash", 2f);
        SplashScreenScript script = splash.AddComponent<SplashScreenScript>();
        script.disconectPopup = SceneKit.Path(splash, "DisconnectPopup");
        script.disconectPopup.SetActive(false);
        script.tryAgainButton = SceneKit.At<Button>(script.disconectPopup, "TryAgain");
    }

    static void Register_SplashScreen()
    {
        Resources.Register(AssetBundleLoader.PREFAB_PATH, () => { GameObject go = new GameObject("AssetBundleLoader"); go.AddComponent<AssetBundleLoader>(); return go; });
    }
}
