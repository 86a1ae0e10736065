/*
 * Fades a black Image overlay by changing only its alpha, at 5 units per second. A fade-out
 * deactivates the object when it ends, and a fade-in sets faded once the image is nearly opaque.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeImage : MonoBehaviour
{
    private Image image;
    bool fadingIn, faded;
    /// <summary>
    /// Starts as true, so the black overlay set in Awake fades away as soon as the scene starts.
    /// </summary>
    bool fadingOut = true;
    private Text loadText = null;
    void Awake()
    {
        image = GetComponent<Image>();
        image.color = Color.black;
        loadText = GetComponentInChildren<Text>();
    }

    void Update () {
        if (loadText)
        {
        }
        if(fadingOut)
        {
            // Alpha falls by 5 per second, so going from 1 down to the 0.05 cutoff takes about
            // 0.95 / 5 = 0.19 s.
            image.color -= new Color(0, 0, 0, Time.deltaTime * 5);
            if (image.color.a <= 0.05f)
            {
                fadingOut = false;
                image.gameObject.SetActive(false);
            }
        }

        if(fadingIn)
        {
            image.color += new Color(0, 0, 0, Time.deltaTime * 5);
            if (image.color.a >= 0.95f)
            {
                fadingIn = false;
                // Only this branch and fade() set faded, and nothing in this class clears it
                // again.
                faded = true;
            }
        }
    }

    public void setLoadText(string text)
    {
        if (loadText)
        {
            this.loadText.text = text;
        }
    }

    public void StarFadingIn()
    {
        image.gameObject.SetActive(true);
        fadingIn = true;
    }

    public void StarFadingOut()
    {
        image.gameObject.SetActive(true);
        fadingOut = true;
    }

    public bool IsFaded()
    {
        return faded;
    }

    public void fade()
    {
        faded = true;
    }
}
