/*
 * Loads SplashScene as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Preload : MonoBehaviour
{
    private void Start()
    {
        SceneManager.LoadScene("SplashScene");
    }
}
