/*
 * Tracks the current run's score, animates its display, keeps the best score in PlayerPrefsData
 * and pays coins for each point. Each AddScore call raises the score, saves a new best when it is
 * beaten and shows a coin reward that grows with the score. ResetScore does not clear the score
 * right away. It opens the rewarded window and waits until CloseVideo sets a static flag. Update
 * then clears the score, unless RewardVideo was flagged, in which case the score is kept.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    [SerializeField] private Text _scoreText;

    [SerializeField] private Text _bestScoreText;

    [SerializeField] private DailyBoxManager _dailyBoxManager;

    [SerializeField] private GameObject _ratingWindow;

    [SerializeField] private GameObject _rewardedWindow;

    [SerializeField] private Image _rewardImage;

    [SerializeField] private Sprite _5coins;

    [SerializeField] private Sprite _10coins;

    [SerializeField] private Sprite _20coins;

    [SerializeField] private Sprite _30coins;

    private Vector3 _rewardInitialPos;

    [SerializeField] private CoinsController _coinsController;

    [SerializeField] private ThrowBottle _bottle;

    private int _currentScore = 0;

    /// <summary>
    /// These flags are static so the static RewardVideo and CloseVideo can set them without an
    /// instance; every ScoreManager shares them.
    /// </summary>
    private static bool _bRewarded = false;

    private static bool _bReseting = false;

    private static bool _bVideoClosed = false;

    private void Awake()
    {
        _bestScoreText.text = "Best: " + PlayerPrefsData.GetBestScore();
        _scoreText.text = "0";
        _rewardInitialPos = _rewardImage.transform.position;
    }

    private void Update()
    {
        // Runs once both flags are set, whichever of ResetScore and CloseVideo comes first;
        // clearing both flags keeps it from repeating next frame.
        if (_bReseting && _bVideoClosed)
        {
            SetScoreToZero();
            _bReseting = _bVideoClosed = false;
            _rewardedWindow.SetActive(false);
            _bottle.BoxPanelOpen(false);
        }
    }

    public void AddScore(int qty = 1)
    {
        // The daily box score always rises by 1 per call, even when qty is larger.
        _dailyBoxManager.AddScore(1);
        
        _currentScore += qty;
        
        _scoreText.text = _currentScore.ToString();
        LeanTween.scale(_scoreText.rectTransform, Vector3.one * 2f, 0.25f).setEaseOutBounce().setOnComplete(() =>
        {
            LeanTween.scale(_scoreText.rectTransform, Vector3.one, 0.25f);
        });

        // The check runs against the saved best on every point, so a new best is saved as soon as
        // it is reached, not only when the run ends.
        if (_currentScore > PlayerPrefsData.GetBestScore())
        {
            _bestScoreText.text = "Best: " + _currentScore;
            PlayerPrefsData.SaveBestScore(_currentScore);
            LeanTween.scale(_bestScoreText.rectTransform, Vector3.one * 1.2f, 0.25f).setEaseOutBounce()
                .setOnComplete(() => { LeanTween.scale(_bestScoreText.rectTransform, Vector3.one, 0.25f); });
        }
        // Snapping back first makes each reward animation start from its initial position and zero
        // scale, even if the previous one is still moving.
        ResetRewardPosition();
        ShowReward();
    }

    private void ShowReward()
    {
        // Payout depends on the new score: 1 gives 5 coins, 2 gives 10, 3 gives 20, and 4 or more
        // gives 30. A run of 5 points therefore earns 5+10+20+30+30 = 95. A score of 0 or below
        // pays nothing and keeps the previous sprite.
        switch (_currentScore)
        {
            case 1:
                _rewardImage.sprite = _5coins;
                _coinsController.AddCoins(5);
                break;
            case 2:
                _rewardImage.sprite = _10coins;
                _coinsController.AddCoins(10);
                break;
            case 3:
                _rewardImage.sprite = _20coins;
                _coinsController.AddCoins(20);
                break;
            default:
                if (_currentScore > 3)
                {
                    _rewardImage.sprite = _30coins;
                    _coinsController.AddCoins(30);
                }

                break;
        }

        LeanTween.scale(_rewardImage.rectTransform, Vector3.one, 0.5f);
        // The reward rises to local y 100 over 3 s, then ResetRewardPosition hides it again by
        // setting its scale to zero.
        LeanTween.moveLocalY(_rewardImage.gameObject, 100f, 3f).setOnComplete(ResetRewardPosition);
    }

    private void ResetRewardPosition()
    {
        _rewardImage.transform.position = _rewardInitialPos;
        _rewardImage.rectTransform.localScale = Vector3.zero;
    }

    public void ResetScore()
    {
        // A score of 0 skips the window, since there is nothing to reset.
        if (_currentScore > 0)
        {
            _bReseting = true;
            _rewardedWindow.SetActive(true);
            _bottle.BoxPanelOpen(true);
        }
    }

    public void SetScoreToZero()
    {
        // A rewarded video keeps the score one time and uses up the flag.
        if (_bRewarded)
        {
            _bRewarded = false;
        }
        else
        {
            _currentScore = 0;
            _scoreText.text = _currentScore.ToString();
        }
    }

    public int GetScore()
    {
        return _currentScore;
    }

    public static void RewardVideo()
    {
        _bRewarded = true;
    }

    public static void CloseVideo()
    {
        _bVideoClosed = true;
    }
}
