// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Unity engine): no platform account here, so the
// local user is never signed in and Authenticate calls back false ("not signed in").
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        bool underage { get; }
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    sealed class LocalPlatform : ISocialPlatform
    {
        public ILocalUser localUser { get; } = new LocalUser();

        sealed class LocalUser : ILocalUser
        {
            public string userName { get { return ""; } }
            public string id { get { return ""; } }
            public bool isFriend { get { return false; } }
            public bool authenticated { get { return false; } }
            public bool underage { get { return false; } }
            public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
            public void Authenticate(Action<bool, string> callback) { callback?.Invoke(false, "not signed in"); }
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        static ISocialPlatform active = new LocalPlatform();
        public static ISocialPlatform Active { get { return active; } set { active = value ?? new LocalPlatform(); } }
        public static ILocalUser localUser { get { return active.localUser; } }
    }
}
