/*
 * Makes an object pulse without end: it scales to scaleMultiplier over half of animTime, back to 1
 * over the other half, then repeats.
 */
using UnityEngine;

public class ScaleButton : MonoBehaviour
{
    /// <summary>
    /// With the default 0, the object shrinks to nothing on each cycle.
    /// </summary>
    public float scaleMultiplier = 0;
    public float animTime;

    void Update()
    {
        // Restarts the loop whenever no tween is running on this object, such as on the first
        // frame.
        if (!LeanTween.isTweening(gameObject))
        {
            TweenButton();
        }
    }

    public void TweenButton()
    {
        LeanTween.scale(gameObject, Vector3.one * scaleMultiplier, animTime / 2).setOnComplete(() =>
        {
            LeanTween.scale(gameObject, Vector3.one * 1f, animTime / 2).setOnComplete(TweenButton);
        });
    }
}
