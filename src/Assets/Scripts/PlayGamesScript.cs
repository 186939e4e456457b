using UnityEngine;

// Google Play Games sign-in through the engine's Social API. Signed in or not, the splash screen then goes on to the menu.
public static class PlayGamesScript
{
    private static bool initialized;
    private static bool signingIn;

    public static void Initialize()
    {
        initialized = true;
        Debug.Log("Play Games platform: " + Social.Active.GetType().Name);
    }

    public static void SignIn()
    {
        if (!initialized)
        {
            Initialize();
        }
        if (signingIn)
        {
            return;
        }
        signingIn = true;
        Social.localUser.Authenticate((bool success) =>
        {
            signingIn = false;
            Debug.Log(success ? "Play Games signed in as " + Social.localUser.userName : "Play Games not signed in");
            if (SplashScreenScript.Instance != null)
            {
                SplashScreenScript.Instance.TransferToMainMenu();
            }
        });
    }
}
