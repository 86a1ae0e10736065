using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneTests : Host
{
    private static string Active => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Builds a slot machine wired like the scene: three reels, a spin button, prize images, hidden
    /// panels for the prize click, the back button, one-more-chance and rating, nine reward sprites
    /// and 105 bottle sprites. The box loader comes from `GameScene.Build`.
    /// </summary>
    private static SlotMachine Slot()
    {
        var scene = GameScene.Build();
        var slot = GameScene.Make<SlotMachine>("Slot", "reels", new[] { new GameObject("Reel0"), new GameObject("Reel1"), new GameObject("Reel2") },
            "spinButton", GameScene.Ui<Button>("Spin"), "SunImage", GameScene.Ui<Image>("SlotSun"), "RewardImage", GameScene.Ui<Image>("Prize"),
            "RewardImageClick", GameScene.Hidden("PrizeClick"), "backButton", GameScene.Hidden("Back"), "rewardSprites", GameScene.Art(9),
            "bottlesSprites", GameScene.Art(105), "bottles1", new[] { GameScene.Ui<SpriteRenderer>("SlotBottle1") },
            "bottles2", new[] { GameScene.Ui<SpriteRenderer>("SlotBottle2") }, "gift", new AudioClip(1), "boxOpener", scene.BoxLoader,
            "counterText", GameScene.Ui<Text>("Chances"), "oneMorebutton", GameScene.Hidden("OneMore"), "hitJackpot", new GameObject("Jackpot"),
            "ratingWindow", GameScene.Hidden("SlotRating"));
        slot.gameObject.AddComponent<AudioSource>();
        // The object is activated only once every field and the audio source are set.
        slot.gameObject.SetActive(true);
        return slot;
    }

    // A scene's loader with its fade and the fade's loading text, once the fade has opened.
    private static SceneLoader Loader(string previousScene)
    {
        var fade = GameScene.Make<FadeImage>("Fade");
        fade.gameObject.AddComponent<Image>();
        // The loading text sits under the fade, so `Text("LoadText")` reads the percentage and
        // messages the loader writes.
        GameScene.Ui<Text>("LoadText").transform.SetParent(fade.transform);
        var loader = Live<SceneLoader>("SceneLoader", "fadeImage", fade, "previousScene", previousScene);
        fade.gameObject.SetActive(true);
        GameScene.Run(0.3f);
        return loader;
    }

    [Fact]
    public void TheFirstLastChanceStopsOnAPrizeThatPaysAndAsksForARating()
    {
        var slot = Slot();
        SlotMachine.chances = 1;
        slot.StartRotating();
        // A chance is used up as soon as the spin starts, not when the reels stop.
        Assert.Equal(0, SlotMachine.chances);
        GameScene.Run(1.2f);
        float angle = GameObject.Find("Reel0").transform.rotation.eulerAngles.x;
        Player.Frame(0.05f);
        // Adding 360 and taking the remainder keeps the drop positive when the angle wraps. For
        // example, going from 10 to 120 degrees gives (10 - 120 + 360) % 360 = 250, so one 0.05 s
        // frame turns a reel back 250 degrees.
        Assert.Equal(250f, (angle - GameObject.Find("Reel0").transform.rotation.eulerAngles.x + 360) % 360, 1);
        GameScene.Run(3f);
        Assert.True(Shown("PrizeClick"));
        // After 4.2 s all three reels have stopped on the same 200-degree face, which the test
        // treats as the paying prize for a first last chance.
        Assert.All(new[] { "Reel0", "Reel1", "Reel2" }, reel => Assert.Equal(200f, GameObject.Find(reel).transform.rotation.eulerAngles.x));

        slot.HidePrize();
        // Coins start at 100, so 160 means this prize paid 60.
        Assert.Equal(160, Coins);
        Assert.True(Shown("SlotRating"));
        // Showing the rating window also records it, which is what makes later last chances
        // ordinary spins.
        Assert.Equal(1, PlayerPrefsData.GetRatingWindowShowed());

        GameScene.Run(1f);
        Assert.True(Shown("OneMore"));
        // With no chances left the spin button is disabled, and a further `StartRotating` leaves
        // the count at zero.
        Assert.False(GameObject.Find("Spin").GetComponent<Button>().interactable);
        slot.StartRotating();
        Assert.Equal(0, SlotMachine.chances);
        slot.RewardChance();
        Assert.Equal(1, SlotMachine.chances);
        Assert.False(Shown("OneMore"));
    }

    [Fact]
    public void ALastChanceAfterTheRatingIsAnOrdinarySpin()
    {
        PlayerPrefsData.SaveRatingWindowShowed();
        var slot = Slot();
        SlotMachine.chances = 1;
        slot.StartRotating();
        GameScene.Run(4f);
        // An ordinary spin may or may not land on a prize, so the prize is dismissed only when it
        // shows.
        if (Shown("PrizeClick")) slot.HidePrize();
        Assert.False(Shown("SlotRating"));
    }

    [Fact]
    public void EachKindOfPrizePaysOut()
    {
        var slot = Slot();
        SlotMachine.chances = 1000;
        bool coins = false, box = false, cards = false;
        // With 1000 chances the loop never runs dry. It ends early once coins, a box and cards
        // have each been paid, and gives up after 300 spins.
        for (int spin = 0; spin < 300 && !(coins && box && cards); spin++)
        {
            slot.StartRotating();
            GameScene.Run(4f);
            if (!Shown("PrizeClick")) continue;
            int coinsBefore = Coins, cardsBefore = Cards().Sum();
            slot.HidePrize();
            // Each payout adds 0, 60, 300 or 700 coins.
            Assert.Contains(Coins - coinsBefore, new[] { 0, 60, 300, 700 });
            coins |= Coins > coinsBefore;
            // A card prize adds 10 cards in total across the 105 card slots.
            cards |= Cards().Sum() == cardsBefore + 10;
            if (!Shown("OpenBoxCanvas")) continue;
            box = true;
            // The box canvas is hidden again so the next spin's box prize can be seen.
            GameObject.Find("OpenBoxCanvas").SetActive(false);
        }
        Assert.True(coins && box && cards);
    }

    [Fact]
    public void ScenesSwitchOnceFadedAndLoaded()
    {
        Live<AdsManager>("AdsManager");
        Live<Preload>("Preload");
        Player.Frame();
        Assert.Equal("SplashScene", Active);

        // A button press switches the scene at once, with no fade, and the log shows the ad banner
        // being taken down.
        Live<LoadSceneButton>("Play", "scene", "GameScene").gameObject.SendMessage("OnMouseDown");
        Assert.Equal("GameScene", Active);
        Assert.Contains("Banner down", Log.ToString());

        var loader = Loader("MenuScene");
        loader.LoadStoreScene();
        GameScene.Run(0.1f);
        // 0.1 s after the request the text already reads 90% while the old scene stays active; the
        // switch waits until the fade is done.
        Assert.Equal("90%", Text("LoadText"));
        Assert.Equal("GameScene", Active);
        GameScene.Run(0.5f);
        Assert.Equal("StoreScene", Active);
        // Leaving a scene saves its name as the previous scene.
        Assert.Equal("GameScene", PlayerPrefsData.GetPreviousScene());

        // The loader's own `previousScene` says MenuScene, but `LoadPreviousScene` returns to the
        // saved name, GameScene.
        Loader("MenuScene").LoadPreviousScene();
        GameScene.Run(0.5f);
        Assert.Equal("GameScene", Active);
        Assert.Equal("StoreScene", PlayerPrefsData.GetPreviousScene());

        Loader("MenuScene");
        // Escape, in contrast, goes to the loader's `previousScene` field.
        Player.Press(KeyCode.Escape);
        GameScene.Run(0.5f);
        Assert.Equal("MenuScene", Active);
    }

    [Fact]
    public void ThirtyThrowsShowAnInterstitialBeforeTheStoreOrTheInventory()
    {
        Live<AdsManager>("AdsManager");
        // 29 saved throws stay under the threshold, so opening the inventory shows no
        // interstitial.
        for (int i = 0; i < 29; i++) PlayerPrefsData.SaveThrows(1);
        Loader("GameScene").LoadInventoryScene();
        Assert.DoesNotContain("Interstitial", Log.ToString());

        PlayerPrefsData.SaveThrows(1);
        Loader("GameScene").LoadInventoryScene();
        Assert.Contains("Interstitial shown", Log.ToString());
        // The thirtieth throw triggers the ad, and showing it resets the throw count to zero.
        Assert.Equal(0, PlayerPrefsData.GetThrows());

        GameScene.Run(0.5f);
        for (int i = 0; i < 30; i++) PlayerPrefsData.SaveThrows(1);
        Loader("GameScene").LoadStoreScene();
        // The same count triggers the ad before the store, again resetting throws.
        Assert.Equal(0, PlayerPrefsData.GetThrows());
    }

    [Fact]
    public void TheSplashWaitsOutItsCooldownWhenNoAdLoaded()
    {
        SceneManager.LoadScene("SplashScene");
        Loader("GameScene").LoadGameScene();
        // With no ad loaded, the splash still holds after 5 s and shows the no-Internet hint. It
        // switches within the next 1.5 s once its wait has run out.
        GameScene.Run(5f);
        Assert.Equal("SplashScene", Active);
        Assert.EndsWith("If it takes too long maybe you don't have Internet.", Text("LoadText"));
        GameScene.Run(1.5f);
        Assert.Equal("GameScene", Active);
    }

    [Fact]
    public void EscapeIsIgnoredOnTheSplashAndOnAFirstSlotVisit()
    {
        SceneManager.LoadScene("SplashScene");
        Loader("GameScene");
        Player.Press(KeyCode.Escape);
        GameScene.Run(0.5f);
        Assert.Equal("SplashScene", Active);

        // On the slot scene, Escape is ignored until the rating window has been recorded as shown.
        SceneManager.LoadScene("SlotScene");
        Loader("GameScene");
        Player.Press(KeyCode.Escape);
        GameScene.Run(0.5f);
        Assert.Equal("SlotScene", Active);

        PlayerPrefsData.SaveRatingWindowShowed();
        Player.Press(KeyCode.Escape);
        GameScene.Run(0.5f);
        // After that, Escape goes to the loader's `previousScene`.
        Assert.Equal("GameScene", Active);
    }

    [Fact]
    public void TheRatingWindowOpensTheStorePageOrShowsAnAdAndCloses()
    {
        Live<AdsManager>("AdsManager");
        var rate = Live<Rate>("Rate", "packagename", "com.example.bottleflip");
        // Rating opens the store page built from `packagename` and closes the window; declining
        // shows an interstitial and closes it too.
        rate.callURL();
        Assert.Contains("OpenURL market://details?id=com.example.bottleflip", Log.ToString());
        Assert.False(rate.gameObject.activeSelf);

        rate.gameObject.SetActive(true);
        rate.no();
        Assert.Contains("Interstitial shown", Log.ToString());
        Assert.False(rate.gameObject.activeSelf);
    }

    [Fact]
    public void FacebookStartsAndSurvivesSceneChanges()
    {
        var facebook = Live<FacebookManager>("Facebook");
        Assert.True(FB.IsInitialized);
        Assert.Contains("app activation sent", Log.ToString());
        SceneManager.LoadScene("GameScene");
        // Unity's bool conversion of an object is false once it is destroyed, so this checks the
        // manager outlived the scene load.
        Assert.True(facebook);
    }

    [Fact]
    public void DecorationsDriftPulseAndTurnAndTheFadeOpensAndCloses()
    {
        var cloud = Live<MoveItem>("Cloud", "movingHorizontal", true, "movingRight", true);
        var button = Live<ScaleButton>("PlayButton", "scaleMultiplier", 1.2f, "animTime", 1f);
        var sun = Live<ConstantRotate>("Sun");
        var fade = GameScene.Make<FadeImage>("Fade");
        fade.gameObject.AddComponent<Image>();
        fade.gameObject.SetActive(true);
        GameScene.Run(0.5f);
        Assert.InRange(cloud.transform.position.x, 0.125f, 0.75f);
        Assert.InRange(button.transform.localScale.x, 1.15f, 1.2f);
        // 12.5 degrees in 0.5 s means the sun turns at 25 degrees per second.
        Assert.Equal(12.5f, sun.transform.rotation.eulerAngles.z, 2);
        // The fade opens and deactivates itself within half a second of being shown.
        Assert.False(fade.gameObject.activeSelf);

        GameScene.Run(0.5f);
        // With `animTime` 1 the button is near its 1.2 peak at 0.5 s and back near 1 at 1 s.
        Assert.InRange(button.transform.localScale.x, 1f, 1.05f);
        fade.StarFadingIn();
        GameScene.Run(0.3f);
        Assert.True(fade.IsFaded());
    }

    [Fact]
    public void MovingItemsKeepTheirSpeedAndWrapOrRestartAtTheirBounds()
    {
        var wraps = Live<MoveItem>("Wraps", "movingVertical", true, "movingUp", true, "minSpeed", 10f, "maxSpeed", 10f, "maxY", 1.1f, "minY", -1.1f);
        var restarts = Live<MoveItem>("Restarts", "movingHorizontal", true, "restartPos", true, "minSpeed", 10f, "maxSpeed", 10f, "maxX", 1.2f, "minX", -1.2f);
        restarts.transform.position = new Vector3(0.5f, 0, 0);
        // The asserts imply 0.2 units per default frame at speed 10. `wraps` climbs to 1.2 after
        // six frames, passes `maxY` 1.1 and jumps to `minY` -1.1, while `restarts` moves left from
        // 0.5 to -0.7.
        for (int frame = 0; frame < 6; frame++) Player.Frame();
        Assert.Equal(-1.1f, wraps.transform.position.y);
        Assert.Equal(-0.7f, restarts.transform.position.x, 3);
        for (int frame = 0; frame < 3; frame++) Player.Frame();
        // Three more frames carry `restarts` to -1.3, past `minX` -1.2, so it goes back to its
        // starting 0.5.
        Assert.Equal(0.5f, restarts.transform.position.x);

        var drifts = Live<MoveItem>("Drifts", "movingHorizontal", true, "movingRight", true, "minSpeed", 1f, "maxSpeed", 1f);
        // At speed 1, five frames of 0.1 s move the drifting item 0.5 to the right.
        for (int frame = 0; frame < 5; frame++) Player.Frame(0.1f);
        Assert.Equal(0.5f, drifts.transform.position.x, 3);
    }
}
