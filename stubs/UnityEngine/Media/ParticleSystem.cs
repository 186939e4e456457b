// Stand-in for UnityEngine.ParticleSystem, its modules, Particle and ParticleSystemRenderer (Unity engine): holds the
// settings and a list of particles; Play/Stop/Pause/Simulate keep Unity's states, Emit adds particles that age and move
// in straight lines. No emission over time, shapes or other modules: nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public enum ParticleSystemAnimationType { WholeSheet, SingleRow }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystemRenderer : Renderer { }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public float Evaluate(float time) { return constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public Color Evaluate(float time) { return color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct Particle
        {
            public Vector3 position, velocity;
            public float rotation, startLifetime, remainingLifetime, startSize;
            public Color32 startColor;
            public uint randomSeed;
            public Color32 GetCurrentColor(ParticleSystem system) { return startColor; }
            public float GetCurrentSize(ParticleSystem system) { return startSize; }
        }

        // Modules are views on the system, as in Unity: setting a property on a copy changes the system.
        public struct MainModule
        {
            readonly ParticleSystem s;
            internal MainModule(ParticleSystem s) { this.s = s; }
            public float duration { get { return s.duration; } set { s.duration = value; } }
            public bool loop { get { return s.looping; } set { s.looping = value; } }
            public bool playOnAwake { get { return s.playOnAwake; } set { s.playOnAwake = value; } }
            public int maxParticles { get { return s.maxParticles; } set { s.maxParticles = Math.Max(0, value); } }
            public MinMaxCurve startLifetime { get { return s.startLifetime; } set { s.startLifetime = value; } }
            public MinMaxCurve startSpeed { get { return s.startSpeed; } set { s.startSpeed = value; } }
            public MinMaxCurve startSize { get { return s.startSize; } set { s.startSize = value; } }
            public MinMaxCurve startRotation { get { return s.startRotation; } set { s.startRotation = value; } }
            public MinMaxGradient startColor { get { return s.startColor; } set { s.startColor = value; } }
            public float simulationSpeed { get { return s.simulationSpeed; } set { s.simulationSpeed = value; } }
            public ParticleSystemScalingMode scalingMode { get { return s.scalingMode; } set { s.scalingMode = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return s.simulationSpace; } set { s.simulationSpace = value; } }
        }

        public struct TextureSheetAnimationModule
        {
            readonly ParticleSystem s;
            internal TextureSheetAnimationModule(ParticleSystem s) { this.s = s; }
            public bool enabled { get { return s.sheetEnabled; } set { s.sheetEnabled = value; } }
            public int numTilesX { get { return s.numTilesX; } set { s.numTilesX = Math.Max(1, value); } }
            public int numTilesY { get { return s.numTilesY; } set { s.numTilesY = Math.Max(1, value); } }
            public ParticleSystemAnimationType animation { get { return s.sheetAnimation; } set { s.sheetAnimation = value; } }
            public int cycleCount { get { return s.cycleCount; } set { s.cycleCount = value; } }
            public int rowIndex { get { return s.rowIndex; } set { s.rowIndex = value; } }
            public MinMaxCurve frameOverTime { get { return s.frameOverTime; } set { s.frameOverTime = value; } }
        }

        // Settings (Unity's defaults).
        float duration = 5f, simulationSpeed = 1f;
        bool looping = true, playOnAwake = true;
        int maxParticles = 1000;
        MinMaxCurve startLifetime = 5f, startSpeed = 5f, startSize = 1f, startRotation = 0f;
        MinMaxGradient startColor = Color.white;
        ParticleSystemScalingMode scalingMode = ParticleSystemScalingMode.Local;
        ParticleSystemSimulationSpace simulationSpace = ParticleSystemSimulationSpace.Local;
        bool sheetEnabled;
        int numTilesX = 1, numTilesY = 1, cycleCount = 1, rowIndex;
        ParticleSystemAnimationType sheetAnimation = ParticleSystemAnimationType.WholeSheet;
        MinMaxCurve frameOverTime = 0f;

        public MainModule main { get { return new MainModule(this); } }
        public TextureSheetAnimationModule textureSheetAnimation { get { return new TextureSheetAnimationModule(this); } }

        // Runtime state; a copy made by Instantiate sees a token not its own and starts fresh, as Unity's does.
        static readonly List<ParticleSystem> all = new List<ParticleSystem>();
        static readonly HashSet<ParticleSystem> allSet = new HashSet<ParticleSystem>(ReferenceEqualityComparer.Instance);
        OwnerToken self;
        bool playing, paused, emitting, observedActive, syncing;
        float clock;
        List<Particle> particles;

        public ParticleSystem() { self = new OwnerToken(this); Fresh(); Own(); }
        void Fresh() { playing = paused = emitting = observedActive = false; clock = 0f; particles = new List<Particle>(); }

        // Registers the system, resets a fresh copy, and plays it when it becomes active with playOnAwake.
        void Own()
        {
            if (!ReferenceEquals(self.owner, this)) { self = new OwnerToken(this); Fresh(); }
            if (allSet.Add(this)) all.Add(this);
            if (syncing) return;
            bool active = gameObject != null && gameObject.activeInHierarchy && gameObject.sceneName != null && !EngineHost.IsPrefab(gameObject);
            bool starting = active && !observedActive;
            observedActive = active;
            if (starting && playOnAwake) { syncing = true; try { Restart(); } finally { syncing = false; } }
        }

        // EngineHost.Step calls it each frame (through MediaHost): playing systems age their particles.
        internal static void TickAll(float deltaTime)
        {
            all.RemoveAll(p => p.destroyed || p.gameObject == null || p.gameObject.sceneName == null);
            foreach (ParticleSystem p in all.ToList())
            {
                if (p.destroyed) continue;
                p.Own();
                if (p.observedActive && p.playing && !p.paused) p.Advance(deltaTime * p.simulationSpeed);
            }
        }

        void Advance(float t)
        {
            clock += t;
            if (clock >= duration)
            {
                if (looping && duration > 0f) clock %= duration;
                else { clock = duration; emitting = false; }
            }
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                Particle p = particles[i];
                p.remainingLifetime -= t;
                if (p.remainingLifetime <= 0f) { particles.RemoveAt(i); continue; }
                p.position += p.velocity * t;
                particles[i] = p;
            }
            if (!emitting && particles.Count == 0) playing = false;
        }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
        void Restart() { particles.Clear(); clock = 0f; playing = emitting = true; paused = false; }

        public bool isPlaying { get { Own(); return playing && !paused; } }
        public bool isEmitting { get { Own(); return playing && emitting && !paused; } }
        public bool isPaused { get { Own(); return paused; } }
        public bool isStopped { get { Own(); return !playing && !paused; } }
        public int particleCount { get { Own(); return particles.Count; } }
        public float time { get { Own(); return clock; } set { Own(); clock = Math.Max(0f, value); } }
        public float totalTime { get { return time; } }
        public bool IsAlive(bool withChildren = true) { return Systems(withChildren).Any(s => { s.Own(); return s.playing || s.particles.Count > 0; }); }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem s in Systems(withChildren))
            {
                s.Own();
                if (s.paused) { s.paused = false; s.playing = true; }
                else if (!s.playing || !s.emitting) { s.clock = 0f; s.playing = s.emitting = true; }
            }
        }
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (ParticleSystem s in Systems(withChildren))
            {
                s.Own();
                s.emitting = s.paused = false;
                s.clock = 0f;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) s.particles.Clear();
                if (s.particles.Count == 0) s.playing = false;
            }
        }
        public void Pause(bool withChildren = true)
        {
            foreach (ParticleSystem s in Systems(withChildren)) { s.Own(); if (s.playing) s.paused = true; }
        }
        public void Clear(bool withChildren = true)
        {
            foreach (ParticleSystem s in Systems(withChildren)) { s.Own(); s.particles.Clear(); }
        }
        // Unity: fast-forwards by t seconds and leaves the system paused.
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true)
        {
            foreach (ParticleSystem s in Systems(withChildren))
            {
                s.Own();
                if (restart) s.Restart();
                else if (!s.playing && !s.paused) { s.clock = 0f; s.emitting = true; }
                s.playing = true;
                s.Advance(t);
                s.paused = s.playing;
            }
        }

        public void Emit(int count)
        {
            Own();
            Vector3 origin = simulationSpace == ParticleSystemSimulationSpace.World ? transform.position : Vector3.zero;
            Vector3 dir = simulationSpace == ParticleSystemSimulationSpace.World ? transform.rotation * Vector3.forward : Vector3.forward;
            for (int i = 0; i < count && particles.Count < maxParticles; i++)
                particles.Add(new Particle
                {
                    position = origin, velocity = dir * startSpeed.constant, rotation = startRotation.constant,
                    startLifetime = startLifetime.constant, remainingLifetime = startLifetime.constant,
                    startSize = startSize.constant, startColor = startColor.color, randomSeed = (uint)particles.Count
                });
            if (count > 0 && !playing) { playing = true; emitting = false; }
        }

        public int GetParticles(Particle[] particles)
        {
            Own();
            if (particles == null) throw new ArgumentNullException(nameof(particles));
            int n = Math.Min(particles.Length, this.particles.Count);
            this.particles.CopyTo(0, particles, 0, n);
            return n;
        }
        public void SetParticles(Particle[] particles) { SetParticles(particles, particles == null ? 0 : particles.Length); }
        public void SetParticles(Particle[] particles, int size)
        {
            Own();
            int n = Math.Min(Math.Min(size, particles == null ? 0 : particles.Length), maxParticles);
            this.particles.Clear();
            for (int i = 0; i < n; i++) if (particles[i].remainingLifetime > 0f) this.particles.Add(particles[i]);
        }
    }
}
