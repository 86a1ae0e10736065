/*
 * Runs the loot-box opening sequence: the first Open call picks the box's reward count and rarity
 * odds, lifts the cap and reveals a card, and later Open calls advance to the next card. Each card
 * is rolled by rarity, recorded with ItemsController.AddCards and animated in with LeanTween. The
 * tween's completion sets IsNextReady, so taps during an animation do nothing. Once every card has
 * been shown, ResetAll closes the box, hides the canvas and tells the bottle, if any, that the
 * panel is closed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OpenBox : MonoBehaviour
{
    [SerializeField] private GameObject boxCap;

    [SerializeField] private GameObject boxImage;

    [SerializeField] private Text openText;

    [SerializeField] private Text counterText;

    [SerializeField] private Image counterImage;

    [SerializeField] private GameObject canvas;

    /// <summary>
    /// Chooses the odds table in SetOdds.
    /// </summary>
    public LoadOpenBoxCanvas.boxes boxSelected;

    private int classicOdds = 0, crazyOdds = 0, weirdOdds = 0, omgOdds = 0, legendOdds = 0, luxuryOdds = 0;

    /// <summary>
    /// rewards is the number of cards in this opening and currentReward is how many have been
    /// revealed so far.
    /// </summary>
    private int rewards = 0, currentReward = 0;

    /// <summary>
    /// Card count per rarity. FindReward returns 1 to qty as an index into the matching sprite
    /// array, so each array needs at least this many sprites.
    /// </summary>
    private const int classicQty = 29;

    private const int crazyQty = 20;

    private const int weirdQty = 21;

    private const int omgQty = 20;

    private const int legendQty = 13;

    private const int luxuryQty = 2;

    private bool IsOpen = false, IsNextReady = false;

    private int globalReward = 0;

    [Header("Rewards")] [SerializeField] private Image RewardImg;

    [SerializeField] private Image SunImg;

    [Header("Positions")] [SerializeField] private GameObject boxCapInitialPosition;

    [SerializeField] private GameObject boxCapFinalPosition;

    [SerializeField] private GameObject RewardFinalPos;

    [SerializeField] private GameObject RewardInitialPos;

    [Header("Cards")] [SerializeField] private Sprite[] classicSprites;

    [SerializeField] private Sprite[] weirdSprites;

    [SerializeField] private Sprite[] omgSprites;

    [SerializeField] private Sprite[] crazySprites;

    [SerializeField] private Sprite[] legendSprites;

    [SerializeField] private Sprite[] luxurySprites;

    private Quaternion finalRot;

    [Header("BottleRef")] [SerializeField] private ThrowBottle bottle;

    public void Open()
    {
        // The first call starts the opening; later calls only advance once the previous reveal
        // animation has finished.
        if (!IsOpen)
        {
            IsOpen = true;
            this.openText.gameObject.SetActive(false);

            SetOdds();

            this.counterImage.gameObject.SetActive(true);
            // Shows the full count first; ShowReward lowers it as soon as the first card appears.
            counterText.text = rewards.ToString();
            MoveCap();
        }
        else if (IsNextReady)
        {
            CheckNextReward();
        }
    }

    private void SetOdds()
    {
        RewardImg.transform.Rotate(Vector3.forward, 7f);
        finalRot = RewardImg.transform.rotation;
        RewardImg.transform.Rotate(Vector3.forward, -7f);

        // There is no default case, so any other box value leaves the odds and reward count from
        // the previous call.
        switch (boxSelected)
        {
            case LoadOpenBoxCanvas.boxes.caja_amarilla:
                SetAmarillaOdds();
                break;
            case LoadOpenBoxCanvas.boxes.caja_periodica:
                SetAmarillaOdds();
                break;
            case LoadOpenBoxCanvas.boxes.caja_diaria:
                SetRojaOdds();
                break;
            case LoadOpenBoxCanvas.boxes.caja_roja:
                SetRojaOdds();
                break;
            case LoadOpenBoxCanvas.boxes.caja_verde:
                SetVerdeOdds();
                break;
            case LoadOpenBoxCanvas.boxes.caja_azul:
                SetAzulOdds();
                break;
            case LoadOpenBoxCanvas.boxes.caja_negra:
                SetNegraOdds();
                break;
            case LoadOpenBoxCanvas.boxes.caja_purple:
                SetPurpleOdds();
                break;
        }
    }

    private void SetRewards(int min, int mid, int max)
    {
        // Range with ints excludes 101, so the roll is 1 to 100: 1–50 gives min (50%), 51–80 gives
        // mid (30%) and 81–100 gives max (20%).
        int reward = UnityEngine.Random.Range(1, 101);
        if (reward <= 50)
        {
            rewards = min;
        }
        else if (reward <= 80)
        {
            rewards = mid;
        }
        else
        {
            rewards = max;
        }
    }

    /// <summary>
    /// The six odds set by each of these methods add up to 100, so ShowReward's 1–100 roll always
    /// lands in one band.
    /// </summary>
    private void SetAmarillaOdds()
    {
        SetRewards(2, 3, 4);

        classicOdds = 75;
        crazyOdds = 20;
        weirdOdds = 5;
        omgOdds = 0;
        legendOdds = 0;
        luxuryOdds = 0;
    }

    private void SetRojaOdds()
    {
        SetRewards(4, 5, 6);

        classicOdds = 0;
        crazyOdds = 65;
        weirdOdds = 20;
        omgOdds = 15;
        legendOdds = 0;
        luxuryOdds = 0;
    }

    private void SetVerdeOdds()
    {
        SetRewards(6, 7, 8);

        classicOdds = 0;
        crazyOdds = 0;
        weirdOdds = 65;
        omgOdds = 30;
        legendOdds = 5;
        luxuryOdds = 0;
    }

    private void SetAzulOdds()
    {
        SetRewards(10, 11, 12);

        classicOdds = 0;
        crazyOdds = 0;
        weirdOdds = 0;
        omgOdds = 75;
        legendOdds = 15;
        luxuryOdds = 10;
    }


    private void SetNegraOdds()
    {
        SetRewards(10, 11, 12);

        // With classic at 1, a roll of 1 yields a classic card; the legend band is then 2–76 and
        // luxury is 77–100.
        classicOdds = 1;
        crazyOdds = 0;
        weirdOdds = 0;
        omgOdds = 0;
        legendOdds = 75;
        luxuryOdds = 24;
    }

    private void SetPurpleOdds()
    {
        SetRewards(30, 31, 32);

        classicOdds = 0;
        crazyOdds = 0;
        weirdOdds = 0;
        omgOdds = 35;
        legendOdds = 45;
        luxuryOdds = 20;
    }

    private void MoveCap()
    {
        this.boxImage.SetActive(false);
        this.boxCap.SetActive(true);

        ShowReward(RewardImg, RewardFinalPos);
    }

    private void ShowReward(Image RewardImage, GameObject RewardPosition)
    {
        currentReward++;
        // With rewards = 3, the counter reads 2 after the first card and 0 after the last.
        counterText.text = (rewards - currentReward).ToString();
        int randomCard = UnityEngine.Random.Range(1, 101);

        // The bands are cumulative and ordered classic, crazy, weird, legend, luxury, omg. For the
        // red box, crazy is 1–65, weird 66–85 and omg 86–100.
        if (randomCard <= classicOdds)
        {
            // The second argument offsets into one id range for all cards: classic 0–28, crazy
            // 29–48, weird 49–69, legend 70–82, luxury 83–84, omg 85–104.
            randomCard = FindReward(classicQty, 0);
            RewardImage.sprite = classicSprites[randomCard - 1];
        }
        else if (randomCard <= classicOdds + crazyOdds)
        {
            randomCard = FindReward(crazyQty, classicQty);
            RewardImage.sprite = crazySprites[randomCard - 1];
        }
        else if (randomCard <= classicOdds + crazyOdds + weirdOdds)
        {
            randomCard = FindReward(weirdQty, classicQty + crazyQty);
            RewardImage.sprite = weirdSprites[randomCard - 1];
        }
        else if (randomCard <= classicOdds + crazyOdds + weirdOdds + legendOdds)
        {
            randomCard = FindReward(legendQty, classicQty + crazyQty + weirdQty);
            RewardImage.sprite = legendSprites[randomCard - 1];
        }
        else if (randomCard <= classicOdds + crazyOdds + weirdOdds + legendOdds + luxuryOdds)
        {
            randomCard = FindReward(luxuryQty, classicQty + crazyQty + weirdQty + legendQty);
            RewardImage.sprite = luxurySprites[randomCard - 1];
        }
        else if (randomCard <= classicOdds + crazyOdds + weirdOdds + legendOdds + luxuryOdds + omgOdds)
        {
            randomCard = FindReward(omgQty, classicQty + crazyQty + weirdQty + legendQty + luxuryQty);
            RewardImage.sprite = omgSprites[randomCard - 1];
        }

        ShowRewardContinue(RewardImage, RewardPosition);
    }

    private void ShowRewardContinue(Image RewardImage, GameObject RewardPosition)
    {
        // Only the sun tween has a completion callback, so the next tap is accepted 0.25 seconds
        // after the reveal starts.
        LeanTween.move(SunImg.gameObject, RewardPosition.transform.position, 0.25f).setOnComplete(SetNextReady);
        LeanTween.move(RewardImg.gameObject, RewardPosition.transform.position, 0.25f);
        LeanTween.scale(SunImg.rectTransform, Vector3.one * 2.35f, 0.25f);
        LeanTween.scale(RewardImg.rectTransform, Vector3.one * 2f, 0.25f);
        LeanTween.rotate(RewardImage.rectTransform, 7f, 0.25f);
    }

    private int FindReward(int qty, int minId)
    {
        // Returns 1 to qty; the saved card id is zero-based and offset by minId, while the
        // returned value stays one-based for the sprite lookup.
        int random = UnityEngine.Random.Range(1, qty + 1);
        ItemsController.AddCards(random - 1 + minId, 1);
        return random;
    }

    private void CheckNextReward()
    {
        // Cleared first so that repeated taps cannot skip a card while the next animation runs.
        IsNextReady = false;
        ResetRewardPosition();
        if (currentReward < rewards)
        {
            ShowReward(RewardImg, RewardFinalPos);
        }
        else
        {
            ResetAll();
        }
    }

    private void SetNextReady()
    {
        IsNextReady = true;
    }

    private void ResetRewardPosition()
    {
        // Scaling to zero hides both images until the next tween grows them back.
        SunImg.rectTransform.localScale = Vector3.zero;
        RewardImg.rectTransform.localScale = Vector3.zero;
        SunImg.transform.position = RewardInitialPos.transform.position;
        RewardImg.transform.position = RewardInitialPos.transform.position;
        // Undoes the 7-degree turn from ShowRewardContinue so that each reveal starts from the
        // same angle.
        RewardImg.transform.Rotate(Vector3.forward, -7f);
    }

    private void ResetAll()
    {
        IsOpen = false;
        IsNextReady = false;
        RewardImg.transform.localScale = Vector3.zero;
        this.boxCap.SetActive(false);
        this.boxImage.SetActive(true);
        this.openText.gameObject.SetActive(true);
        canvas.SetActive(false);
        counterImage.gameObject.SetActive(false);
        // Resetting the count lets the next Open start a fresh sequence; rewards is rolled again
        // in SetOdds.
        currentReward = 0;

        // Unity's bool conversion skips the call when no bottle is assigned or it has been
        // destroyed.
        if (bottle)
        {
            bottle.BoxPanelOpen(false);
        }
    }
}
