using UnityEngine;
using Facebook.Unity;

public class FacebookManager : MonoBehaviour
{
    // Awake function from Unity's MonoBehavior
    void Awake()
    {
        // Init runs only once per app; a later instance only reports an activation.
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
           FB.ActivateApp();
        }

        // Kept across scene loads so the SDK keeps a live target for its callbacks.
        DontDestroyOnLoad(gameObject);
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
            // Continue with Facebook SDK
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// The SDK calls this when its UI covers or uncovers the game; timeScale 0 stops everything
    /// driven by scaled time.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }
}
