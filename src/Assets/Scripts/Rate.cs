/*
 * Rating popup buttons: one opens the market page for packagename, the other shows an ad, and both
 * hide the popup.
 */
using UnityEngine;

public class Rate : MonoBehaviour
{

    public string packagename;
    public void callURL()
    {
        Application.OpenURL("market://details?id=" + packagename);
        gameObject.SetActive(false);
    }

    public void no()
    {
        AdsManager.Instance.ShowInterstitialFacebook();
        gameObject.SetActive(false);
    }

}
