using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Box = LoadOpenBoxCanvas.boxes;

public class GameTests : Host
{
    private static GameScene Scene()
    {
        var scene = GameScene.Build();
        GameScene.Run(0.1f);
        return scene;
    }

    // Opens the box and taps through its cards; gives the cards it added, by id.
    private static int[] OpenAll(GameScene scene, Box box)
    {
        var before = Cards();
        scene.BoxLoader.LoadCanvas(box);
        do
        {
            scene.Box.Open();
            GameScene.Run(0.3f);
        } while (Shown("OpenBoxCanvas"));
        return Cards().Zip(before, (after, was) => after - was).ToArray();
    }

    [Fact]
    public void FirstLaunchGivesTheStarterCollectionAndAReloadReadsIt()
    {
        Live<LoadCards>("LoadCards");
        Assert.Equal(100, Coins);
        Assert.Equal(4, ItemsController.GetCards(15));
        Assert.Equal(1, ItemsController.GetTable(0));
        Assert.Equal(1, ItemsController.GetBackground(1));
        Assert.Equal("agua", PlayerPrefsData.GetBottleData().Name);
        ItemsController.AddCards(3, 2);

        Live<LoadCards>("LoadCards");
        Assert.Equal(100, Coins);
        Assert.Equal(2, ItemsController.GetCards(3));
        Assert.Equal(4, JsonUtility.FromJson<Items>(PlayerPrefsData.GetLoadItems()).cardsFound[15]);
    }

    [Fact]
    public void AnUprightThrowScoresPaysAndCelebrates()
    {
        var scene = Scene();
        Assert.StartsWith("thrown", scene.Throw(4));
        Assert.Equal(1, scene.Score.GetScore());
        Assert.Equal(105, Coins);
        Assert.Equal(1, PlayerPrefsData.GetBestScore());
        Assert.Equal("1/10", scene.DailyText.text);
        Assert.Equal(1, PlayerPrefsData.GetThrows());
        Assert.True(SoundsManager.Instance.IsPlaying());
        Assert.True(GameObject.Find("Gifs").GetComponent<Canvas>().enabled);

        scene.Bottle.BoxPanelOpen(true);
        Assert.Equal("throw blocked", scene.Throw(0));
        Assert.Equal(1, PlayerPrefsData.GetThrows());
    }

    [Fact]
    public void CoinsGrowWithTheScoreAndOnlyAHigherScoreIsTheBest()
    {
        PlayerPrefsData.SaveBestScore(3);
        var scene = Scene();
        foreach (var (pay, best) in new[] { (5, 3), (10, 3), (20, 3), (30, 4), (30, 5) })
        {
            int coins = Coins;
            scene.Throw(-5);
            Assert.Equal(pay, Coins - coins);
            Assert.Equal(best, PlayerPrefsData.GetBestScore());
        }
    }

    [Fact]
    public void AMissWithAScoreOffersTheVideoThatKeepsIt()
    {
        var scene = Scene();
        scene.Throw(0);
        scene.Throw(120);
        Assert.True(scene.RewardedWindow.activeSelf);
        Assert.Equal("throw blocked", scene.Throw(0));

        AdsManager.Instance.ShowRewardBasedVideo(true);
        GameScene.Run(0.1f);
        Assert.False(scene.RewardedWindow.activeSelf);
        Assert.Equal(1, scene.Score.GetScore());

        scene.Throw(200);
        ScoreManager.CloseVideo();
        GameScene.Run(0.1f);
        Assert.False(scene.RewardedWindow.activeSelf);
        Assert.Equal(0, scene.Score.GetScore());
    }

    [Fact]
    public void AMissWithoutAScoreOpensNothing()
    {
        var scene = Scene();
        scene.Throw(90);
        Assert.False(scene.RewardedWindow.activeSelf);
        Assert.StartsWith("thrown", scene.Throw(0));
    }

    [Fact]
    public void TenPointsOpenTheDueDailyBoxAndStartItsCountdown()
    {
        PlayerPrefsData.SaveDailyBoxType(Box.caja_verde);
        var scene = Scene();
        for (int i = 0; i < 10; i++) scene.Daily.AddScore();
        GameScene.Run(0.1f);
        Assert.True(Shown("DailyOpen"));

        scene.Daily.OpenDailyBox();
        Assert.True(Shown("OpenBoxCanvas"));
        Assert.Equal(Box.caja_verde, scene.Box.boxSelected);
        Assert.NotEqual(-1, PlayerPrefs.GetInt("dailyType", -1));
        GameScene.Run(0.1f);
        Assert.Matches("^09:59:5[89]$", scene.DailyText.text);
        Assert.Equal(0, PlayerPrefsData.GetDailyBoxScore());
    }

    [Fact]
    public void TheDailyBoxCountsNoPointsBeforeItIsDueAndStaysShutBelowTen()
    {
        PlayerPrefsData.SaveDailyBoxOpenTime(DateTime.Now.AddSeconds(-3600.5).ToBinary().ToString());
        var scene = Scene();
        scene.Daily.AddScore();
        GameScene.Run(0.1f);
        Assert.Equal("08:59:58", scene.DailyText.text);
        Assert.Equal(0, PlayerPrefsData.GetDailyBoxScore());

        PlayerPrefsData.SaveDailyBoxOpenTime("");
        scene = Scene();
        for (int i = 0; i < 9; i++) scene.Daily.AddScore();
        scene.Daily.OpenDailyBox();
        Assert.False(Shown("OpenBoxCanvas"));
        Assert.Equal("9/10", scene.DailyText.text);
    }

    private static PeriodicBoxManager Periodic(GameScene scene) => Live<PeriodicBoxManager>("PeriodicBox",
        "timeText", GameScene.Ui<Text>("PeriodicText"), "openImage", GameScene.Ui<Image>("PeriodicOpen", false),
        "fillImage", GameScene.Ui<Image>("PeriodicFill"), "parentImage", GameScene.Ui<Image>("PeriodicBoxImage"),
        "openLoader", scene.BoxLoader, "cajas", GameScene.Art(4));

    [Fact]
    public void TheDuePeriodicBoxOpensItsSavedType()
    {
        PlayerPrefsData.SavePeriodicBoxType(Box.caja_verde);
        var scene = Scene();
        var periodic = Periodic(scene);
        GameScene.Run(0.1f);
        Assert.True(Shown("PeriodicOpen"));

        periodic.OpenPeriodicBox();
        Assert.True(Shown("OpenBoxCanvas"));
        Assert.Equal(Box.caja_verde, scene.Box.boxSelected);
        GameScene.Run(0.1f);
        Assert.Matches("^09:59:5[89]$", Text("PeriodicText"));
    }

    [Fact]
    public void ThePeriodicBoxDoesNothingBeforeItsTime()
    {
        PlayerPrefsData.SavePeriodicBoxOpenTime(DateTime.Now.ToBinary().ToString());
        var scene = Scene();
        var periodic = Periodic(scene);
        GameScene.Run(0.1f);
        periodic.OpenPeriodicBox();
        Assert.False(Shown("OpenBoxCanvas"));
        Assert.False(Shown("PeriodicOpen"));
    }

    [Fact]
    public void OpeningABoxRevealsItsCardsOneTapAtATimeWhileTheBottleWaits()
    {
        var scene = Scene();
        scene.BoxLoader.LoadCanvas(Box.caja_azul);
        Assert.NotNull(Image("Box").sprite);
        Assert.Equal("throw blocked", scene.Throw(0));

        var before = Cards();
        scene.Box.Open();
        Assert.Equal(1, Cards().Sum() - before.Sum());
        scene.Box.Open();
        Assert.Equal(1, Cards().Sum() - before.Sum());
        GameScene.Run(0.3f);
        scene.Box.Open();
        Assert.Equal(2, Cards().Sum() - before.Sum());

        do
        {
            GameScene.Run(0.3f);
            scene.Box.Open();
        } while (Shown("OpenBoxCanvas"));
        Assert.InRange(Cards().Sum() - before.Sum(), 10, 12);
        Assert.StartsWith("thrown", scene.Throw(0));
    }

    [Fact]
    public void EachBoxGivesItsCountOfCardsFromItsRarities()
    {
        Func<int, bool> classic = id => id <= 28, crazy = id => id >= 29 && id <= 48, weird = id => id >= 49 && id <= 69,
            legend = id => id >= 70 && id <= 82, luxury = id => id == 83 || id == 84, omg = id => id >= 85;
        var boxes = new (Box, int, Func<int, bool>[])[]
        {
            (Box.caja_amarilla, 2, new[] { classic, crazy, weird }),
            (Box.caja_periodica, 2, new[] { classic, crazy, weird }),
            (Box.caja_roja, 4, new[] { crazy, weird, omg }),
            (Box.caja_diaria, 4, new[] { crazy, weird, omg }),
            (Box.caja_verde, 6, new[] { weird, omg, legend }),
            (Box.caja_azul, 10, new[] { omg, legend, luxury }),
            (Box.caja_negra, 10, new[] { classic, legend, luxury }),
            (Box.caja_purple, 30, new[] { legend, luxury, omg }),
        };
        var scene = Scene();
        foreach (var (box, fewest, rarities) in boxes)
        {
            for (int i = 0; i < 8; i++)
            {
                var added = OpenAll(scene, box);
                Assert.InRange(added.Sum(), fewest, fewest + 2);
                for (int id = 0; id < added.Length; id++)
                    if (added[id] > 0) Assert.True(rarities.Any(rarity => rarity(id)), box + " gave card " + id);
            }
        }
    }

    [Fact]
    public void TheGameSceneShowsTheSavedBottleTableAndBackground()
    {
        var scene = Scene();
        Assert.Equal("agua", scene.Bottle.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("mesa_01", Image("Table").sprite.name);
        Assert.Equal("fondo_02", Image("Background").sprite.name);
    }

    [Fact]
    public void WithNothingSavedTheDefaultSpritesLoad()
    {
        Live<LoadSprites>("LoadSprites", "_bottleSprite", GameScene.Ui<SpriteRenderer>("Bottle"),
            "_tableSprite", GameScene.Ui<Image>("Table"), "_backgroundSprite", GameScene.Ui<Image>("Background"));
        Assert.Equal("agua", GameObject.Find("Bottle").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("mesa_01", Image("Table").sprite.name);
        Assert.Equal("fondo_01", Image("Background").sprite.name);
    }
}
