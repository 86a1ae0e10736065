/*
 * Loads scenes asynchronously behind a fade, keeping each new scene inactive until the load has
 * reached 0.9 and the fade image reports it is faded. Each public Load method starts nothing while
 * a load is already under way. Otherwise it stores the current scene name as the previous one,
 * starts the fade-in and begins the load with activation turned off. Update shows the progress
 * text and decides when to activate. On the splash scene it also waits for the interstitial-shown
 * flag, which an ad or a cooldown sets. Escape leads to GoBack only while no load is running.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    /// <summary>
    /// Fades the screen, reports when fading has finished and shows the progress text.
    /// </summary>
    [SerializeField] private FadeImage fadeImage;
    /// <summary>
    /// Inspector-set scene name that GoBack loads, separate from the name kept in PlayerPrefsData.
    /// </summary>
    [SerializeField] private string previousScene;

    /// <summary>
    /// Non-null means a load has started, which blocks every further load and the Escape key;
    /// nothing here sets it back to null.
    /// </summary>
    private AsyncOperation loading;

    private const float cd = 6; //COOLDOWN PARA QUE APAREZCA UN AD EN EL SPLASH
    /// <summary>
    /// Seconds spent loading on the splash scene; it is only ever added to here.
    /// </summary>
    private float cdcount = 0;

    void Update()
    {
        if (loading != null)
        { 
            // Above 1% the text shows the rounded percentage, so 0.456 gives "46%". While
            // activation is held Unity stops progress at 0.9, so the text stops at 90%.
            if (loading.progress * 100 > 1)
            {
                if (SceneManager.GetActiveScene().name.Equals("SplashScene"))
                    fadeImage.setLoadText(Mathf.Round(loading.progress * 100) +
                                          "%\nIf it takes too long maybe you don't have Internet.");
                else
                    fadeImage.setLoadText(Mathf.Round(loading.progress * 100) + "%");
            }
            else
                fadeImage.setLoadText("loading");
        }

        if (loading != null)
        {
            if (SceneManager.GetActiveScene().name.Equals("SplashScene"))
            {
                // Once cd seconds have passed, the flag is set even if no ad has appeared, so
                // activation below no longer waits on the ad.
                cdcount += Time.deltaTime;
                if (cdcount >= cd && !AdController.InterstitialShown)
                {
                    AdController.InterstitialShown = true;
                }

                try
                {
                    Debug.Log("LOADED: " + AdController.InterstitialLoaded + " SHOWN: " +
                              AdController.InterstitialShown);

                    if (AdController.InterstitialLoaded && !AdController.InterstitialShown)
                    {
                        Debug.Log("MOSTRANDO AD");
                        // The flag picks which of the two interstitial calls is used.
                        if (AdController.AdmobFirstInsterstitial)
                        {
                            AdsManager.Instance.ShowInterstitial();
                        }
                        else
                        {
                            AdsManager.Instance.ShowInterstitialFacebook();
                        }
                        
                    }
                }
                catch (Exception)
                {
                }



                // On the splash scene, activation needs the load to be ready, the fade to be done
                // and the interstitial flag to be set.
                if (loading.progress >= 0.9f && fadeImage.IsFaded() && AdController.InterstitialShown)
                {
                    loading.allowSceneActivation = true;
                }
            }
            else
            {
                if (loading.progress >= 0.9f && fadeImage.IsFaded())
                {
                    loading.allowSceneActivation = true;
                }
            }
        }


        
        // In SlotScene, while the rating window pref is still 0, Escape is ignored.
        if (SceneManager.GetActiveScene().name.Equals("SlotScene") && PlayerPrefsData.GetRatingWindowShowed() == 0)
        {
            return;
        }

        if (loading == null && Input.GetKeyDown(KeyCode.Escape))
        {
            GoBack();
        }
    }

    /// <summary>
    /// Lets LoadPreviousScene return here later.
    /// </summary>
    private void SavePreviousScene()
    {
        PlayerPrefsData.SavePreviousScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Activation stays off so that Update can switch scenes only after the fade has finished.
    /// </summary>
    public void LoadGameScene()
    {
        if (loading != null) return;
        
        SavePreviousScene();
        fadeImage.StarFadingIn();
        loading = SceneManager.LoadSceneAsync("GameScene");
        loading.allowSceneActivation = false;
    }

    public void LoadSlotScene()
    {
        if (loading != null) return;
        
        SavePreviousScene();
        fadeImage.StarFadingIn();
        loading = SceneManager.LoadSceneAsync("SlotScene");
        loading.allowSceneActivation = false;
    }

    public void LoadInventoryScene()
    {
        if (loading != null) return;
        
        // At 30 or more throws, an interstitial is shown and the counter is set back to 0, so the
        // next ad needs 30 more throws.
        if (PlayerPrefsData.GetThrows() >= 30)
        {
            if (AdController.AdmobFirstInsterstitial)
            {
                AdsManager.Instance.ShowInterstitial();
            }
            else
            {
                AdsManager.Instance.ShowInterstitialFacebook();
            }

            PlayerPrefsData.SaveThrows(0);
        }

        SavePreviousScene();
        fadeImage.StarFadingIn();
        loading = SceneManager.LoadSceneAsync("InventoryScene");
        loading.allowSceneActivation = false;
    }


    public void LoadSplashScene()
    {
        if (loading != null) return;

        // Clears the flag so that the splash scene waits again for an ad or the cooldown before it
        // activates.
        AdController.InterstitialShown = false;

        SavePreviousScene();
        fadeImage.StarFadingIn();
        loading = SceneManager.LoadSceneAsync("SplashScene");
        loading.allowSceneActivation = false;
    }

    public void LoadStoreScene()
    {
        if (loading != null) return;

        if (PlayerPrefsData.GetThrows() >= 30)
        {
            if (AdController.AdmobFirstInsterstitial)
            {
                AdsManager.Instance.ShowInterstitial();
            }
            else
            {
                AdsManager.Instance.ShowInterstitialFacebook();
            }

            PlayerPrefsData.SaveThrows(0);
        }

        SavePreviousScene();
        fadeImage.StarFadingIn();
        loading = SceneManager.LoadSceneAsync("StoreScene");
        loading.allowSceneActivation = false;
    }

    public void LoadPreviousScene()
    {
        if (loading != null)
            return;

        fadeImage.StarFadingIn();
        // The stored name is read before SavePreviousScene overwrites it with the current scene.
        // In the reverse order this would load the current scene again.
        loading = SceneManager.LoadSceneAsync(PlayerPrefsData.GetPreviousScene());
        loading.allowSceneActivation = false;

        SavePreviousScene();
    }

    public void GoBack()
    {
        // Back does nothing from the splash scene.
        if (loading != null || SceneManager.GetActiveScene().name.Equals("SplashScene"))
            return;

        if (SceneManager.GetActiveScene().name.Equals("GameScene"))
        {
            // Toggled on each back press from GameScene, so the first press shows an ad, the
            // second does not, and so on.
            AdController.ShowAdTime = !AdController.ShowAdTime;

            if (AdController.ShowAdTime)
            {
                if (AdController.AdmobFirstInsterstitial)
                {
                    AdsManager.Instance.ShowInterstitial();
                }
                else
                {
                    AdsManager.Instance.ShowInterstitialFacebook();
                }
            }
        }

        fadeImage.fade();

        fadeImage.StarFadingIn();

        // Goes to the inspector-set scene, not the saved previous scene.
        loading = SceneManager.LoadSceneAsync(previousScene);
        loading.allowSceneActivation = false;
    }
}
