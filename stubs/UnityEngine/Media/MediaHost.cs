// The engine stand-in's own per-frame step for its media types (no Unity counterpart): EngineHost.Step calls
// MediaHost.Tick(Time.deltaTime) after the Update coroutines and before LateUpdate, where Unity updates animation.
namespace UnityEngine
{
    internal static class MediaHost
    {
        internal static void Tick(float deltaTime)
        {
            AudioSource.TickAll();
            Animator.TickAll(deltaTime);
            ParticleSystem.TickAll(deltaTime);
        }
    }
}

namespace UnityEngine
{
    // Marks whose runtime state a component holds: Instantiate's memberwise copy keeps the original's token (and its
    // reference remapping leaves it alone, not being an Object), so the copy knows to start fresh.
    internal sealed class OwnerToken
    {
        internal readonly object owner;
        internal OwnerToken(object owner) { this.owner = owner; }
    }
}
