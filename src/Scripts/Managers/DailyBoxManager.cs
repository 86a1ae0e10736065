/*
 * Runs a reward box that unlocks once timeToOpen seconds have passed since its last opening, then
 * fills with score until it can be opened. Awake restores the open time, score and pending box
 * type from PlayerPrefsData. Update drives the countdown and then the score display, AddScore
 * fills the box, and OpenDailyBox hands the current box to openLoader, resets time and score, and
 * rolls the next box.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class DailyBoxManager : MonoBehaviour
{
    private DateTime previousTime;
    [SerializeField] private Text _scoreText;
    [SerializeField] private Image fillImage;
    [SerializeField] private Image openImage;
    [SerializeField] private Image parentImage;
    [SerializeField] private LoadOpenBoxCanvas openLoader;
    /// <summary>
    /// Countdown length in seconds: right after an opening the text reads 09:59:59, because 35999 /
    /// 3600 floors to 9 and the remaining 3599 s gives 59 min and 59 s.
    /// </summary>
    private float timeToOpen = 35999;
    private int _currentScore;
    private int _necessaryScore = 10;
    private bool _bIsAvailable;

    [SerializeField] private Sprite[] cajas;
    private LoadOpenBoxCanvas.boxes openingBox;

    // Awake function is called by Unity to initialize variables.
    // It is like the constructor for the MonoBehavior
    private void Awake()
    {
        _currentScore = PlayerPrefsData.GetDailyBoxScore();

        // If the stored open time equals string.Empty, the default DateTime is used, so elapsed
        // time far exceeds timeToOpen and the first Update makes the box available.
        if(PlayerPrefsData.GetDailyBoxOpenTime() == string.Empty)
        {
            previousTime = new System.DateTime();
        }
        else
        {
            previousTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefsData.GetDailyBoxOpenTime()));
        }

        LoadOpeningBox();
    }

    private void Update()
    {
        if(!_bIsAvailable)
        {
            TimeSpan difference = DateTime.Now.Subtract(previousTime);
            float t = (float)difference.TotalSeconds;
            fillImage.fillAmount = t / timeToOpen;
            setText(t);

            if (t >= timeToOpen)
            {
                SetBoxAvailable();
            }

            // Also checked on the frame SetBoxAvailable runs, so a score restored at the cap shows
            // the open state at once.
            if (_currentScore >= _necessaryScore)
            {
                SetBoxOpenable();
            }
        }
        else
        {
            _scoreText.text = _currentScore + "/" + _necessaryScore;
        }
    }

    public void OpenDailyBox()
    {
        // Score grows through AddScore only while the box is available, so reaching the cap means
        // the timer has already finished.
        if(_currentScore < _necessaryScore) { return; }

        _bIsAvailable = false;

        _scoreText.gameObject.SetActive(true);
        openImage.gameObject.SetActive(false);

        // Writing and then reading back the same string keeps previousTime identical to the value
        // Awake will parse on the next launch.
        PlayerPrefsData.SaveDailyBoxOpenTime(DateTime.Now.ToBinary().ToString(CultureInfo.InvariantCulture));

        previousTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefsData.GetDailyBoxOpenTime()));

        PlayerPrefsData.SaveDailyBoxScore(0);
        _currentScore = 0;

        // The box now shown is opened before SetNewBox replaces openingBox with the next roll.
        openLoader.LoadCanvas(openingBox);

        SetNewBox();
    }

    private void setText(float seconds)
    {

        // Remaining seconds are split into hours, minutes and seconds, each padded to two digits;
        // for example, 3725 s left gives 01:02:05.
        float num = timeToOpen - seconds;

        int hour = Mathf.FloorToInt((num) / 3600);
        int min = (Mathf.FloorToInt(num - (hour * 3600))) / 60;
        int seg = Mathf.FloorToInt((num)) % 60;
        string textHour = hour < 10 ? "0" + hour.ToString("N0") : hour.ToString("N0");
        string textMin = min < 10 ? "0" + min.ToString("N0") : min.ToString("N0");
        string textSeg = seg < 10 ? "0" + seg.ToString("N0") : seg.ToString("N0");

        _scoreText.text = textHour + ":" + textMin + ":" + textSeg;
    }

    private void SetBoxAvailable()
    {
        _bIsAvailable = true;
        // The fill switches from time progress to score progress, so 3 of 10 points shows 0.3.
        fillImage.fillAmount = (float)_currentScore/_necessaryScore;
    }

    private void SetBoxOpenable()
    {
        _scoreText.gameObject.SetActive(false);
        openImage.gameObject.SetActive(true);
        Animate();
    }

    public void AddScore(int qty = 1)
    {
        // Ignored during the countdown or at the cap. For example, 9 points plus 3 gives 12, which
        // Mathf.Min clamps to 10.
        if (!_bIsAvailable || _currentScore >= _necessaryScore) { return; }

        _currentScore += qty;
        _currentScore = Mathf.Min(_currentScore, _necessaryScore);
        PlayerPrefsData.SaveDailyBoxScore(_currentScore);

        _scoreText.text = _currentScore + "/" + _necessaryScore;
        fillImage.fillAmount = (float)_currentScore / _necessaryScore;

        if(_currentScore>= _necessaryScore)
        {
            SetBoxOpenable();
        }
    }

    private void Animate()
    {
        // Scales up to 1.1 over 0.25 s and back to 1 over 0.25 s, then Reanimate decides whether
        // to pulse again.
        LeanTween.scale(parentImage.rectTransform, Vector3.one * 1.1f, 0.25f).setOnComplete(() =>
        {
            LeanTween.scale(parentImage.rectTransform, Vector3.one, 0.25f).setOnComplete(Reanimate);
        });
    }

    private void Reanimate()
    {
        // The pulse loop ends after its current cycle once OpenDailyBox hides openImage.
        if (openImage.gameObject.activeSelf)
        {
            Animate();
        }
    }

    private void SetNewBox()
    {
        // Integer Range excludes 100, giving 0 to 99: 50% caja_amarilla, 35% caja_roja, 10%
        // caja_verde and 5% caja_azul. For example, 90 lands in the caja_verde branch.
        int random = UnityEngine.Random.Range(0, 100);

        if(random < 50)
        {
            openingBox = LoadOpenBoxCanvas.boxes.caja_amarilla;

            parentImage.sprite = cajas[0];
            fillImage.sprite = cajas[0];

            PlayerPrefsData.SaveDailyBoxType(LoadOpenBoxCanvas.boxes.caja_amarilla);
        }
        else if(random < 85)
        {
            openingBox = LoadOpenBoxCanvas.boxes.caja_roja;

            parentImage.sprite = cajas[1];
            fillImage.sprite = cajas[1];

            PlayerPrefsData.SaveDailyBoxType(LoadOpenBoxCanvas.boxes.caja_roja);
        }
        else if (random < 95)
        {
            openingBox = LoadOpenBoxCanvas.boxes.caja_verde;

            parentImage.sprite = cajas[2];
            fillImage.sprite = cajas[2];

            PlayerPrefsData.SaveDailyBoxType(LoadOpenBoxCanvas.boxes.caja_verde);
        }
        else
        {
            openingBox = LoadOpenBoxCanvas.boxes.caja_azul;

            parentImage.sprite = cajas[3];
            fillImage.sprite = cajas[3];

            PlayerPrefsData.SaveDailyBoxType(LoadOpenBoxCanvas.boxes.caja_azul);
        }
    }

    private void LoadOpeningBox()
    {
        // Cases 0 to 3 use the same cajas indices as SetNewBox; any other value leaves openingBox
        // at its default and keeps the sprites set in the inspector.
        int box = PlayerPrefsData.GetDailyBoxType();

        switch(box)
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
