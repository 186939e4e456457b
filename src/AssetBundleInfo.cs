using UnityEngine;

namespace URLConfig
{
    // Where the asset bundles are: the address the game server names in its houseflipinit reply (GameTextManager.AssetURL).
    public class AssetBundleInfo : MonoBehaviour
    {
        public static AssetBundleInfo Instance { get; private set; }

        // This build's number; when the server lists bundles for it, GameTextManager takes those rather than the default ones.
        public string buildNumber = string.Empty;

        public string AssetBundleURL { get; private set; }

        private void Awake()
        {
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
                return;
            }
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        // The fallback is AssetBundleLoader's second try at the same address: it appends the platform folder itself, so the URL ends in '/'.
        public void SetAssetBundleURL(bool fallback)
        {
            string url = GameTextManager._instance != null ? GameTextManager._instance.AssetURL : string.Empty;
            AssetBundleURL = fallback && !url.EndsWith("/") ? url + "/" : url;
        }
    }
}
