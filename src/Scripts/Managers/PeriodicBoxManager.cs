/*
 * Runs a reward box that becomes openable once timeToOpen seconds have passed since its last
 * opening. Awake restores the last open time and the pending box type from PlayerPrefsData. Update
 * then drives the fill and countdown until SetBoxAvailable swaps in the open prompt and starts a
 * pulse animation. OpenPeriodicBox hands the current box to openLoader, saves the new open time
 * and rolls the next box with SetNewBox.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class PeriodicBoxManager : MonoBehaviour
{
    private DateTime previousTime;
    [SerializeField] private Text timeText;
    [SerializeField] private Image openImage;
    [SerializeField] private Image fillImage;
    [SerializeField] private Image parentImage;
    [SerializeField] private LoadOpenBoxCanvas openLoader;
    [SerializeField] private Sprite[] cajas;
    private LoadOpenBoxCanvas.boxes openingBox;
    /// <summary>
    /// Measured in seconds against the elapsed TotalSeconds, so the countdown reads 09:59:59 just
    /// after an opening.
    /// </summary>
    private float timeToOpen = 35999;
    private bool _bIsAvailable;

    // Awake function is called by Unity to initialize variables.
    // It is like the constructor for the MonoBehavior
    private void Awake()
    {
        // If the stored open time equals string.Empty, the default DateTime is used, so elapsed
        // time far exceeds timeToOpen and the first Update makes the box available.
        if (PlayerPrefsData.GetPeriodicBoxOpenTime() == string.Empty)
        {
            previousTime = new System.DateTime();
        }
        else
        {
            // Parses the invariant-culture DateTime.ToBinary string written by OpenPeriodicBox.
            previousTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefsData.GetPeriodicBoxOpenTime()));
        }

        LoadOpeningBox();
    }

    private void Update()
    {
        if (!_bIsAvailable)
        {
            TimeSpan difference = DateTime.Now.Subtract(previousTime);
            float t = (float)difference.TotalSeconds;
            fillImage.fillAmount = t / timeToOpen;
            setText(t);

            // Once this is reached, _bIsAvailable stops further countdown updates until the next
            // opening.
            if (t >= timeToOpen)
            {
                SetBoxAvailable();
            }
        }
    }

    public void OpenPeriodicBox()
    {
        // Does nothing until the countdown has finished.
        if (!_bIsAvailable) { return; }

        _bIsAvailable = false;

        timeText.gameObject.SetActive(true);
        openImage.gameObject.SetActive(false);

        // Writing and then reading back the same string keeps previousTime identical to the value
        // Awake will parse on the next launch.
        PlayerPrefsData.SavePeriodicBoxOpenTime(DateTime.Now.ToBinary().ToString(CultureInfo.InvariantCulture));

        previousTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefsData.GetPeriodicBoxOpenTime()));

        // The box now shown is opened before SetNewBox replaces openingBox with the next roll.
        openLoader.LoadCanvas(openingBox);

        SetNewBox();
    }

    private void setText(float seconds)
    {
        // Remaining seconds are split into two-digit hours, minutes and seconds; for example, 3725
        // s left gives 01:02:05.
        float num = timeToOpen - seconds;

        int hour = Mathf.FloorToInt((num) / 3600);
        int min = (Mathf.FloorToInt(num - (hour * 3600))) / 60;
        int seg = Mathf.FloorToInt((num)) % 60;
        string textHour = hour < 10 ? "0" + hour.ToString("N0") : hour.ToString("N0");
        string textMin = min < 10 ? "0" + min.ToString("N0") : min.ToString("N0");
        string textSeg = seg < 10 ? "0" + seg.ToString("N0") : seg.ToString("N0");

        timeText.text = textHour + ":" + textMin + ":" + textSeg;
    }

    private void SetBoxAvailable()
    {
        _bIsAvailable = true;
        timeText.gameObject.SetActive(false);
        openImage.gameObject.SetActive(true);
        Animate();
    }

    private void Animate()
    {
        LeanTween.scale(parentImage.rectTransform, Vector3.one * 1.1f, 0.25f).setOnComplete(() =>
        {
            LeanTween.scale(parentImage.rectTransform, Vector3.one, 0.25f).setOnComplete(Reanimate);
        });
    }

    private void Reanimate()
    {
        // The pulse repeats only while the box is available. OpenPeriodicBox clears the flag, so
        // the loop stops after its current cycle.
        if (_bIsAvailable)
        {
            Animate();
        }
    }

    private void SetNewBox()
    {
        // Integer Range excludes 100, giving 0 to 99: 50% caja_amarilla, 35% caja_roja, 10%
        // caja_verde and 5% caja_azul. For example, 90 lands in the caja_verde branch.
        int random = UnityEngine.Random.Range(0, 100);

        if (random < 50)
        {
            openingBox = LoadOpenBoxCanvas.boxes.caja_amarilla;

            parentImage.sprite = cajas[0];
            fillImage.sprite = cajas[0];

            PlayerPrefsData.SavePeriodicBoxType(LoadOpenBoxCanvas.boxes.caja_amarilla);
        }
        else if (random < 85)
        {
            openingBox = LoadOpenBoxCanvas.boxes.caja_roja;

            parentImage.sprite = cajas[1];
            fillImage.sprite = cajas[1];

            PlayerPrefsData.SavePeriodicBoxType(LoadOpenBoxCanvas.boxes.caja_roja);
        }
        else if (random < 95)
        {
            openingBox = LoadOpenBoxCanvas.boxes.caja_verde;

            parentImage.sprite = cajas[2];
            fillImage.sprite = cajas[2];

            PlayerPrefsData.SavePeriodicBoxType(LoadOpenBoxCanvas.boxes.caja_verde);
        }
        else
        {
            openingBox = LoadOpenBoxCanvas.boxes.caja_azul;

            parentImage.sprite = cajas[3];
            fillImage.sprite = cajas[3];

            PlayerPrefsData.SavePeriodicBoxType(LoadOpenBoxCanvas.boxes.caja_azul);
        }
    }

    private void LoadOpeningBox()
    {
        // Cases 0 to 3 use the same cajas indices as SetNewBox; any other value leaves openingBox
        // at its default and keeps the sprites set in the inspector.
        int box = PlayerPrefsData.GetPeriodicBoxType();

        switch (box)
        {
            case 0:
                openingBox = LoadOpenBoxCanvas.boxes.caja_amarilla;

                parentImage.sprite = cajas[0];
                fillImage.sprite = cajas[0];

                break;
            case 1:
                openingBox = LoadOpenBoxCanvas.boxes.caja_roja;

                parentImage.sprite = cajas[1];
                fillImage.sprite = cajas[1];
                break;
            case 2:
                openingBox = LoadOpenBoxCanvas.boxes.caja_verde;

                parentImage.sprite = cajas[2];
                fillImage.sprite = cajas[2];
                break;
            case 3:
                openingBox = LoadOpenBoxCanvas.boxes.caja_azul;

                parentImage.sprite = cajas[3];
                fillImage.sprite = cajas[3];
                break;
        }
    }
} 
