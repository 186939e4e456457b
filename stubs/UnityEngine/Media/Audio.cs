// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener (Unity engine): no sound; a source keeps its
// settings, knows how long what it plays lasts (on the unscaled clock, as audio runs), and records what it played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip() { }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { objName = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
        // Stand-in hook: a named clip lasting the given seconds.
        public static AudioClip Create(string name, float seconds)
        {
            return Create(name, (int)Math.Round(seconds * 44100.0), 1, 44100, false);
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        // Stand-in hook: every clip any source played (Play or PlayOneShot), oldest first.
        public static readonly List<(AudioSource source, AudioClip clip, bool oneShot)> Log = new List<(AudioSource, AudioClip, bool)>();

        public AudioClip clip;
        public bool mute, loop, playOnAwake = true, ignoreListenerPause, ignoreListenerVolume;
        public int priority = 128;
        public float panStereo, spatialBlend, minDistance = 1f, maxDistance = 500f;
        float vol = 1f, pit = 1f;
        public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
        public float pitch { get { return pit; } set { pit = Mathf.Clamp(value, -3f, 3f); } }

        // Runtime state; a copy made by Instantiate sees a token not its own and starts silent, as Unity's does.
        static readonly List<AudioSource> all = new List<AudioSource>();
        static readonly HashSet<AudioSource> allSet = new HashSet<AudioSource>(ReferenceEqualityComparer.Instance);
        OwnerToken self;
        AudioClip playingClip;
        bool playing, paused, observedActive, syncing;
        float startedAt, pausedAt;
        List<float> shotEnds;
        List<AudioClip> played;

        public AudioSource() { self = new OwnerToken(this); Fresh(); Own(); }
        void Fresh() { playing = paused = observedActive = false; playingClip = null; shotEnds = new List<float>(); played = new List<AudioClip>(); }
        // Registers the source, resets a fresh copy, and plays the clip when the source becomes active with playOnAwake.
        void Own()
        {
            if (!ReferenceEquals(self.owner, this)) { self = new OwnerToken(this); Fresh(); }
            if (allSet.Add(this)) all.Add(this);
            if (syncing) return;
            bool active = isActiveAndEnabled && gameObject.sceneName != null && !EngineHost.IsPrefab(gameObject);
            if (!active && observedActive) { playing = paused = false; playingClip = null; shotEnds.Clear(); }
            bool starting = active && !observedActive;
            observedActive = active;
            if (starting && playOnAwake && clip != null) { syncing = true; try { Play(); } finally { syncing = false; } }
        }
        // EngineHost.Step calls it each frame (through MediaHost): sources stop when disabled and start with playOnAwake.
        internal static void TickAll()
        {
            all.RemoveAll(a => a.destroyed || a.gameObject == null || a.gameObject.sceneName == null);
            foreach (AudioSource a in all.ToList()) if (!a.destroyed) a.Own();
        }
        static float Now { get { return Time.unscaledTime; } }
        float Rate { get { return Math.Abs(pit); } }

        // Stand-in hook: the clips this source played (Play or PlayOneShot), oldest first.
        public List<AudioClip> Played { get { Own(); return played; } }

        public bool isPlaying
        {
            get
            {
                Own();
                if (paused) return false;
                float now = Now;
                shotEnds.RemoveAll(end => end <= now);
                return MainPlaying(now) || shotEnds.Count > 0;
            }
        }
        bool MainPlaying(float now)
        {
            if (!playing || playingClip == null) return false;
            if (loop || Rate == 0f) return true;
            return (now - startedAt) * Rate < playingClip.length;
        }

        public float time
        {
            get
            {
                Own();
                if (!playing || playingClip == null) return 0f;
                float t = ((paused ? pausedAt : Now) - startedAt) * Rate, len = playingClip.length;
                if (len <= 0f) return 0f;
                return loop ? t % len : Math.Min(t, len);
            }
            set
            {
                Own();
                if (!playing || Rate == 0f) return;
                startedAt = (paused ? pausedAt : Now) - value / Rate;
            }
        }
        public int timeSamples
        {
            get { return playingClip == null ? 0 : (int)(time * playingClip.frequency); }
            set { if (playingClip != null && playingClip.frequency > 0) time = (float)value / playingClip.frequency; }
        }

        public void Play()
        {
            Own();
            if (clip == null) return;
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = true; paused = false;
            playingClip = clip;
            startedAt = Now;
            Record(clip, false);
        }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); startedAt = Now + delay; }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Own();
            if (clip == null) { Debug.LogError("PlayOneShot was called with a null AudioClip."); return; }
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            shotEnds.Add(Now + (Rate > 0f ? clip.length / Rate : float.PositiveInfinity));
            Record(clip, true);
        }

        void Record(AudioClip c, bool oneShot) { played.Add(c); Log.Add((this, c, oneShot)); }

        public void Stop() { Own(); playing = paused = false; playingClip = null; shotEnds.Clear(); }
        public void Pause()
        {
            Own();
            if (paused || !isPlaying) return;
            paused = true; pausedAt = Now;
        }
        public void UnPause()
        {
            Own();
            if (!paused) return;
            float d = Now - pausedAt;
            paused = false;
            startedAt += d;
            for (int i = 0; i < shotEnds.Count; i++) shotEnds[i] += d;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var src = go.AddComponent<AudioSource>();
            src.clip = clip; src.volume = volume;
            src.Play();
            Object.Destroy(go, clip.length);
        }
    }
}
