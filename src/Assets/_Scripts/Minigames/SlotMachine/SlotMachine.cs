/*
 * Runs a three-reel slot machine minigame that spends one of the static chances per spin and pays
 * out coins, boxes or bottle cards. Update turns each reel by its entry in speedRots every frame,
 * and LeanTween value tweens drive those speeds up and down through the ChangeSpeed callbacks.
 * StartRotating launches StartRotationsCoroutine, which chains into StopRotationsCoroutine; that
 * picks the outcome, snaps each reel to a face angle as it stops, then calls ShowPrize. HidePrize
 * grants a won prize. FindReward runs once in Awake and chooses which bottle cards the two bottle
 * faces offer for the object's lifetime.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class SlotMachine : MonoBehaviour {
    /// <summary>
    /// Nine reel face angles in degrees, 40 apart; a reel snapped to one of them shows a single
    /// face.
    /// </summary>
    private int[] rotations;
    [SerializeField]
    GameObject[] reels;

    /// <summary>
    /// Current spin speed of each reel in degrees per second, set by the ChangeSpeed tween
    /// callbacks and read by Update.
    /// </summary>
    private float[] speedRots;
    private int firstRotation;
    private int seconRotation;
    private int thirdRotation;
    [SerializeField]
    Button spinButton;

    [SerializeField]
    Image SunImage;
    [SerializeField]
    Image RewardImage;
    [SerializeField]
    GameObject RewardImageClick;
    [SerializeField]
    GameObject backButton;
    [SerializeField]
    Sprite[] rewardSprites;
    [SerializeField]
    Sprite[] bottlesSprites;
    /// <summary>
    /// Renderers for the first and second bottle faces; FindReward gives them the chosen card
    /// sprite, or the coin2id sprite when no card qualified.
    /// </summary>
    [SerializeField]
    SpriteRenderer[] bottles1;
    [SerializeField]
    SpriteRenderer[] bottles2;

    AudioSource asource;
    [SerializeField]
    AudioClip gift;

    [SerializeField]
    LoadOpenBoxCanvas boxOpener;

    /// <summary>
    /// Spins left; static, so shared by every instance. StartRotating takes one per spin, and a
    /// value below 1 disables the spin button and stops the jackpot pulse.
    /// </summary>
    public static int chances;
    bool rotating = false;
    bool rewarded = false;
    /// <summary>
    /// -1 marks a losing spin; otherwise it holds one of the ids below, which also index
    /// rewardSprites, so that array needs at least nine sprites in id order.
    /// </summary>
    int prize = -1;
    int prizeType = 0;
    //0 coins; 1 chest
    const int coin1id = 0;
    const int coin2id = 1;
    const int coin3id = 2;
    const int caja1id = 3;
    const int caja2id = 4;
    const int caja3id = 5;
    const int caja4id = 6;
    const int botella1id = 7;
    const int botella2id = 8;
    int coins1prize = 60;
    int coins2prize = 300;
    int coins3prize = 700;


    [SerializeField]
    Text counterText;
    [SerializeField]
    GameObject oneMorebutton;
    [SerializeField]
    GameObject hitJackpot;

    [SerializeField]
    GameObject ratingWindow;

    private void Awake() {
        speedRots = new float[3];
        rotations = new int[] { 0, 40, 80, 120, 160, 200, 240, 280, 320 };
        FindReward();
        asource = GetComponent<AudioSource>();
    }

    private void Update() {
        reels[0].transform.Rotate(Vector3.left, speedRots[0] * Time.deltaTime);
        reels[1].transform.Rotate(Vector3.left, speedRots[1] * Time.deltaTime);
        reels[2].transform.Rotate(Vector3.left, speedRots[2] * Time.deltaTime);

        counterText.text = chances + "";
        // Restarts the pulse whenever the button is active but has no running tween, for example
        // on the first frame after it is shown.
        if (oneMorebutton.activeSelf && !LeanTween.isTweening(oneMorebutton))
            TweenButton();

        if (!LeanTween.isTweening(hitJackpot) && chances > 0)
            TweenHit();
        else if (chances < 1)
            LeanTween.cancel(hitJackpot);

        // The button stays disabled from StartRotating until ShowPrize (on a loss) or HidePrize
        // (on a win) clears rotating.
        spinButton.interactable = (!rotating && chances > 0);
    }

    public void StartRotating() {
        if (chances < 1)
            return;

        StartCoroutine(StartRotationsCoroutine());

        // Decremented right after the coroutine starts, so StopRotationsCoroutine, which reads
        // chances 1.5 s later, sees below 1 on a spin that used the last chance.
        chances--;
        asource.Play();
        rotating = true;
    }

    public float targetSpeed = 5000f;
    bool rewardFound = false;
    bool reward2Found = false;
    int reward1 = 0;
    int reward2 = 0;
    /// <summary>
    /// Tries to pick a bottle card for each bottle face: a random sprite index is kept only if
    /// ItemsController reports fewer cards for it than its range's cap (1 for 0 to 7, 2 for 8 to 17
    /// and 29 to 38, 3 for 18 to 28 and 39 to 59, 4 for 60 to 69 and 85 to 104, 5 for 70 to 82, 8
    /// for 83, 10 for 84). Index 15 and any index above 104 never qualify.
    /// </summary>
    private void FindReward() {
        reward1 = 0;
        reward2 = 0;
        rewardFound = false;
        reward2Found = false;
        // limitFound is shared by both loops: a first card found on draw 1 leaves the second loop
        // two draws, while three failed first draws leave it one, since a do-while always runs
        // once.
        int limitFound = 0;
        do {
            limitFound++;
            reward1 = Random.Range(0, bottlesSprites.Length);

            if (reward1 == 15) {
                // continue in a do-while jumps to the condition, so a skipped draw still uses up
                // an attempt.
                continue;
            }
            //1
            if (reward1 >= 0 && reward1 <= 7) {
                if (ItemsController.GetCards(reward1) < 1) {
                    rewardSprites[botella1id] = bottlesSprites[reward1];
                    rewardFound = true;
                }
            }//2
            else if (reward1 >= 8 && reward1 <= 17 && reward1 != 15 ||
                reward1 >= 29 && reward1 <= 38) {
                if (ItemsController.GetCards(reward1) < 2) {
                    rewardSprites[botella1id] = bottlesSprites[reward1];
                    rewardFound = true;
                }
            }//3
            else if (reward1 >= 18 && reward1 <= 28 ||
                reward1 >= 39 && reward1 <= 59) {
                if (ItemsController.GetCards(reward1) < 3) {
                    rewardSprites[botella1id] = bottlesSprites[reward1];
                    rewardFound = true;
                }
            }//4
            else if (reward1 >= 60 && reward1 <= 69 ||
                reward1 >= 85 && reward1 <= 104) {
                if (ItemsController.GetCards(reward1) < 4) {
                    rewardSprites[botella1id] = bottlesSprites[reward1];
                    rewardFound = true;
                }
            }//5
            else if (reward1 >= 70 && reward1 <= 82) {
                if (ItemsController.GetCards(reward1) < 5) {
                    rewardSprites[botella1id] = bottlesSprites[reward1];
                    rewardFound = true;
                }
            }//8
            else if (reward1 == 83) {
                if (ItemsController.GetCards(reward1) < 8) {
                    rewardSprites[botella1id] = bottlesSprites[reward1];
                    rewardFound = true;
                }
            }//10
            else if (reward1 == 84) {
                if (ItemsController.GetCards(reward1) < 10) {
                    rewardSprites[botella1id] = bottlesSprites[reward1];
                    rewardFound = true;
                }
            }
        } while (!rewardFound && limitFound < 3);

        do {
            limitFound++;
            reward2 = Random.Range(0, bottlesSprites.Length);

            // The second card must differ from the first; reward1 keeps its last draw even when no
            // first card was found, so that index is still excluded.
            if (reward2 == 15 || reward2 == reward1) {
                continue;
            }
            //1
            if (reward2 >= 0 && reward2 <= 7) {
                if (ItemsController.GetCards(reward2) < 1) {
                    rewardSprites[botella2id] = bottlesSprites[reward2];
                    reward2Found = true;
                }
            }//2
            else if (reward2 >= 8 && reward2 <= 17 && reward2 != 15 ||
                reward2 >= 29 && reward2 <= 38) {
                if (ItemsController.GetCards(reward2) < 2) {
                    rewardSprites[botella2id] = bottlesSprites[reward2];
                    reward2Found = true;
                }
            }//3
            else if (reward2 >= 18 && reward2 <= 28 ||
                reward2 >= 39 && reward2 <= 59) {
                if (ItemsController.GetCards(reward2) < 3) {
                    rewardSprites[botella2id] = bottlesSprites[reward2];
                    reward2Found = true;
                }
            }//4
            else if (reward2 >= 60 && reward2 <= 69 ||
                reward2 >= 85 && reward2 <= 104) {
                if (ItemsController.GetCards(reward2) < 4) {
                    rewardSprites[botella2id] = bottlesSprites[reward2];
                    reward2Found = true;
                }
            }//5
            else if (reward2 >= 70 && reward2 <= 82) {
                if (ItemsController.GetCards(reward2) < 5) {
                    rewardSprites[botella2id] = bottlesSprites[reward2];
                    reward2Found = true;
                }
            }//8
            else if (reward2 == 83) {
                if (ItemsController.GetCards(reward2) < 8) {
                    rewardSprites[botella2id] = bottlesSprites[reward2];
                    reward2Found = true;
                }
            }//10
            else if (reward2 == 84) {
                if (ItemsController.GetCards(reward2) < 10) {
                    rewardSprites[botella2id] = bottlesSprites[reward2];
                    reward2Found = true;
                }
            }
        } while (!reward2Found && limitFound < 3);

        // A face without a card shows the coin2id sprite, and HidePrize pays coins2prize for it
        // instead.
        foreach (var rend in bottles1) {
            if (rewardFound)
                rend.sprite = rewardSprites[botella1id];
            else
                rend.sprite = rewardSprites[coin2id];
        }
        foreach (var rend in bottles2) {
            if (reward2Found)
                rend.sprite = rewardSprites[botella2id];
            else
                rend.sprite = rewardSprites[coin2id];
        }
    }
    System.Collections.IEnumerator StartRotationsCoroutine() {
        // Each reel ramps to targetSpeed over 1 s, the next starting 0.5 s later; the stop
        // sequence begins 1.5 s in, while the third reel is halfway through its ramp.
        var wfs = new WaitForSeconds(.5f);

        LeanTween.value(gameObject, ChangeSpeed0, speedRots[0], targetSpeed, 1.0f);
        yield return wfs;
        LeanTween.value(gameObject, ChangeSpeed1, speedRots[1], targetSpeed, 1.0f);
        yield return wfs;
        LeanTween.value(gameObject, ChangeSpeed2, speedRots[2], targetSpeed, 1.0f);
        yield return wfs;

        StartCoroutine(StopRotationsCoroutine());
    }

    
    System.Collections.IEnumerator StopRotationsCoroutine() {
        var wfs = new WaitForSeconds(.5f);

        // Rolls 0 to 99: 34 to 99 (66 values) lose, 0 to 33 go on to the prize roll.
        int prized = Random.Range(0, 100);
        // On the last chance before the rating window has ever been shown, the spin is sent down
        // the win path, and prize 23 below then selects the loaded face, worth coins1prize.
        if(chances < 1 && PlayerPrefsData.GetRatingWindowShowed() == 0) {
            prized = 1;//nunca gana
        }

        if (prized > 33) {
            prize = -1;//muerte
            firstRotation = rotations[Random.Range(0,rotations.Length)];
            // First and second reels always differ, so a losing spin never shows three matching
            // faces; the third copies the second for rolls 34 to 99 and is random otherwise.
            do {
                seconRotation = rotations[Random.Range(0, rotations.Length)];
            } while (seconRotation == firstRotation);

            if (Random.Range(0, 100) > 33)
                thirdRotation = seconRotation;
            else
                thirdRotation = rotations[Random.Range(0, rotations.Length)];

        }
        else {
            int blueRotation = 0;
            int greenRotation = 320;
            int redRotation = 280;
            int yellowRotation = 240;
            int loadedRotation = 200;
            int setRotation = 160;
            int requestRotation = 120;
            int bottle1Rotation = 80;
            int bottle2Rotation = 40;
            // prize is first a 0 to 99 roll, then overwritten with the reward id. Bands: 0-23
            // loaded (24), 24-35 set (12), 36-41 request (6), 42-65 yellow box (24), 66-75 red
            // (10), 76-81 green (6), 82-83 blue (2), 84-91 first bottle (8), 92-99 second bottle
            // (8). With the 34 in 100 win chance, a blue box comes up on 0.34 × 0.02 = 0.68% of
            // spins.
            prize = Random.Range(0, 100);
            if (chances < 1 && PlayerPrefsData.GetRatingWindowShowed() == 0) {
                prize = 23;
            }

            if (prize < 24) {// loaded
                firstRotation = loadedRotation;
                seconRotation = loadedRotation;
                thirdRotation = loadedRotation;
                prize = coin1id;
                prizeType = 0;
            } else if (prize > 23 && prize < 36) { //set
                firstRotation = setRotation;
                seconRotation = setRotation;
                thirdRotation = setRotation;
                prize = coin2id;
                prizeType = 0;
            } else if (prize > 35 && prize < 42) { //request
                firstRotation = requestRotation;
                seconRotation = requestRotation;
                thirdRotation = requestRotation;
                prize = coin3id;
                prizeType = 0;
            } else if (prize > 41 && prize < 66) { //yellow
                firstRotation = yellowRotation;
                seconRotation = yellowRotation;
                thirdRotation = yellowRotation;
                prize = caja1id;
                prizeType = 1;
            } else if (prize > 65 && prize < 76) { //red
                firstRotation = redRotation;
                seconRotation = redRotation;
                thirdRotation = redRotation;
                prize = caja2id;
                prizeType = 1;
            } else if (prize > 75 && prize < 82) { //green
                firstRotation = greenRotation;
                seconRotation = greenRotation;
                thirdRotation = greenRotation;
                prize = caja3id;
                prizeType = 1;
            } else if (prize > 81 && prize < 84) { //blue
                firstRotation = blueRotation;
                seconRotation = blueRotation;
                thirdRotation = blueRotation;
                prize = caja4id;
                prizeType = 1;
            } else if (prize > 83 && prize < 92) {
                firstRotation = bottle1Rotation;
                seconRotation = bottle1Rotation;
                thirdRotation = bottle1Rotation;
                // Bottle prizes use prizeType 0, so HidePrize handles them in its coin switch
                // alongside the coin ids.
                prize = botella1id;// a
                prizeType = 0;
            } else if (prize > 91) {
                firstRotation = bottle2Rotation;
                seconRotation = bottle2Rotation;
                thirdRotation = bottle2Rotation;
                prize = botella2id;// b
                prizeType = 0;
            }
        }
        // Each reel slows to 0 over 1 s and only then snaps to its chosen angle, 0.5 s apart; the
        // third finishes 2 s after this point and ShowPrize runs at 2.25 s, after all three have
        // snapped.
        LeanTween.value(gameObject, ChangeSpeed0, speedRots[0], 0.0f, 1.0f).setOnComplete(() => {
            SetRotation(ref reels[0], firstRotation);
        });
        yield return wfs;
        LeanTween.value(gameObject, ChangeSpeed1, speedRots[1], 0.0f, 1.0f).setOnComplete(() => {
            SetRotation(ref reels[1], seconRotation);
        });
        yield return wfs;
        LeanTween.value(gameObject, ChangeSpeed2, speedRots[2], 0.0f, 1.0f).setOnComplete(() => {
            SetRotation(ref reels[2], thirdRotation);
        });
        yield return new WaitForSeconds(1.25f);
        ShowPrize();
    }

    /// <summary>
    /// A loss frees the spin button at once; a win leaves rotating true, so the button stays
    /// disabled until HidePrize runs.
    /// </summary>
    private void ShowPrize() {

        if (prize < 0) {
            rotating = false;
            rewarded = false;
            if (chances < 1) {
                // A 0-to-1 value tween over 1 s serves only as a delay before showing the one-more
                // button.
                LeanTween.value(0,1,1).setOnComplete(()=> {
                    oneMorebutton.SetActive(true);
                });
            }
        } else {
            rewarded = true;
            RewardImage.sprite = rewardSprites[prize];
            RewardImageClick.SetActive(true);
            LeanTween.scale(SunImage.rectTransform, Vector3.one, .25f);
            LeanTween.scale(RewardImage.rectTransform, Vector3.one, .25f);


            asource.PlayOneShot(gift);
        }

    }

    /// <summary>
    /// Grants the prize chosen in StopRotationsCoroutine: box ids open a box canvas, other ids add
    /// coins or 10 bottle cards, using prize and prizeType as the last win left them.
    /// </summary>
    public void HidePrize() {
        LeanTween.scale(SunImage.rectTransform, Vector3.zero, .25f);
        LeanTween.scale(RewardImage.rectTransform, Vector3.zero, .25f);
        RewardImageClick.SetActive(false);

        rotating = false;

        if (prizeType == 1) {
            switch (prize) {
                case caja1id:
                    boxOpener.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_amarilla);
                    break;
                case caja2id:
                    boxOpener.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_roja);
                    break;
                case caja3id:
                    boxOpener.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_verde);
                    break;
                case caja4id:
                    boxOpener.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_azul);
                    break;
            }

        }
        else {
            switch (prize) {
                case coin1id:
                    CoinsController.AddCoin(coins1prize);
                    break;
                case coin2id:
                    CoinsController.AddCoin(coins2prize);
                    break;
                case coin3id:
                    CoinsController.AddCoin(coins3prize);
                    break;
                case botella1id:
                    if (rewardFound) {
                        ItemsController.AddCards(reward1,10);
                    } else {
                        CoinsController.AddCoin(coins2prize);
                    }
                    break;
                case botella2id:
                    if (reward2Found) {
                        ItemsController.AddCards(reward2, 10);
                    } else {
                        CoinsController.AddCoin(coins2prize);
                    }
                    break;
            }
        }

        // The rating window opens at most once: the saved flag also stops StopRotationsCoroutine
        // from forcing a win on later last chances.
        if (chances < 1) {
            if (PlayerPrefsData.GetRatingWindowShowed() == 0) {
                ratingWindow.SetActive(true);
                backButton.SetActive(true);
                PlayerPrefsData.SaveRatingWindowShowed();
            }
            // Same delay-only tween as in ShowPrize, shortened to 0.5 s.
            LeanTween.value(0, 1, 0.5f).setOnComplete(() => {
                oneMorebutton.SetActive(true);
            });
        }
    }

    void ChangeSpeed0(float newSpeed) {
        speedRots[0] = newSpeed;
    }
    void ChangeSpeed1(float newSpeed) {
        speedRots[1] = newSpeed;
    }
    void ChangeSpeed2(float newSpeed) {
        speedRots[2] = newSpeed;
    }

    /// <summary>
    /// Sets an absolute X angle, discarding any partial turn left from spinning, so the reel lands
    /// exactly on a face.
    /// </summary>
    void SetRotation(ref GameObject obj, int rot) {
        obj.transform.rotation = Quaternion.Euler(rot,0,0);
    }

    /// <summary>
    /// Asks AdsManager to play a rewarded video and hides the one-more button; Update does not
    /// pulse it while it is inactive.
    /// </summary>
    public void RewardChance() {
        AdsManager.Instance.ShowRewardBasedVideo(false);
        oneMorebutton.SetActive(false);
    }
    /// <summary>
    /// Grows the button to 1.2× over 0.25 s, shrinks it back, then calls itself, so the pulse
    /// repeats until its tween is cancelled.
    /// </summary>
    public void TweenButton() {
        LeanTween.scale(oneMorebutton, Vector3.one * 1.2f, .25f).setOnComplete(() => {
            LeanTween.scale(oneMorebutton, Vector3.one, .25f).setOnComplete(TweenButton);
        });
    }

    /// <summary>
    /// Same looping pulse for hitJackpot at 1.1× and 0.5 s per half; Update cancels it once no
    /// spins remain.
    /// </summary>
    public void TweenHit() {
        LeanTween.scale(hitJackpot, Vector3.one * 1.1f, .5f).setOnComplete(() => {
            LeanTween.scale(hitJackpot, Vector3.one, .5f).setOnComplete(TweenHit);
        });
    }
}
