// Stand-in for the native iOS keychain plugin (KeyChainBinding): an in-memory keychain that starts empty, as on a fresh device.
public static class KeyChainBinding
{
    static string storedKey = string.Empty;
    static string storedData = string.Empty;

    // key: the name the entry was stored under (e.g. "HouseFlipUniqueID"); data: the value stored with it. Both "" when empty.
    public static void GetKeyChainData(out string key, out string data)
    {
        key = storedKey;
        data = storedData;
    }

    // Test hook (what the native side would have stored on the device).
    public static void SetKeyChainData(string key, string data)
    {
        storedKey = key ?? string.Empty;
        storedData = data ?? string.Empty;
    }

    public static void DeleteKeyChainData()
    {
        storedKey = string.Empty;
        storedData = string.Empty;
    }
}
