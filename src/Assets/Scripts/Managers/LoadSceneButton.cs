/*
 * When this object's collider is clicked, it requests a banner through either AdMob or the
 * Facebook method, chosen by AdController.AdmobFirstBanner, and then loads the named scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneButton : MonoBehaviour
{
    [SerializeField] private string scene;
    public bool bannerUpInSplash;

    private void OnMouseDown()
    {
        if (AdController.AdmobFirstBanner)
        {
            AdsManager.Instance.RequestBanner(bannerUpInSplash);
        }
        else
        {
            AdsManager.Instance.RequestBannerFacebook(bannerUpInSplash);
        }

        SceneManager.LoadScene(scene);
    }
}
