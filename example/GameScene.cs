// The game scene as its scene file would build it (scenes are not written here): the objects its scripts
// touch, with their serialized values, woken in the order Unity would wake them. Placeholder art is blank.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameScene
{
    public ScoreManager Score;
    public ThrowBottle Bottle;
    public DailyBoxManager Daily;
    public Text DailyText;
    public LoadOpenBoxCanvas BoxLoader;
    public OpenBox Box;
    public GameObject RewardedWindow;

    // A component on a new object that stays inactive, so that its serialized fields are set before it wakes.
    public static T Make<T>(string name, params object[] fields) where T : Component => Set(Hidden(name).AddComponent<T>(), fields);

    /// <summary>
    /// Reads fields as name, value pairs and passes each pair to Player.Set, so Set(x, "a", 1, "b",
    /// 2) sets a and then b; a trailing name with no value makes fields[i + 1] run past the end.
    /// </summary>
    public static T Set<T>(T target, params object[] fields) where T : Object
    {
        for (int i = 0; i < fields.Length; i += 2) Player.Set(target, (string)fields[i], fields[i + 1]);
        return target;
    }

    /// <summary>
    /// Unlike Make, the new object starts active unless active is false, as for CounterImage and
    /// DailyOpen.
    /// </summary>
    public static T Ui<T>(string name, bool active = true) where T : Component
    {
        var ui = new GameObject(name);
        ui.SetActive(active);
        return ui.AddComponent<T>();
    }

    public static GameObject Hidden(string name)
    {
        var hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }

    public static Sprite[] Art(int count) => Enumerable.Range(0, count).Select(i => new Sprite()).ToArray();

    public static void Run(float seconds)
    {
        // Plays seconds * 50 frames of 0.02 s each: Run(0.5f) gives 25 frames and Run(0.1f) gives
        // 5.
        for (int frame = 0; frame < seconds * 50; frame++) Player.Frame(0.02f);
    }

    public static GameScene Build()
    {
        var scene = new GameScene();
        // Each object made by Make stays inactive until the loop at the end of Build, so objects
        // that refer to each other can all have their fields filled first.
        var cards = Make<LoadCards>("LoadCards");
        var ads = Make<AdsManager>("AdsManager");
        var sounds = Make<SoundsManager>("SoundsManager", "bottleHit1", new AudioClip(0.2f), "bottleHit2", new AudioClip(0.2f),
            "bottleThrow", new AudioClip(0.3f), "win", new AudioClip(1f));
        var gifs = Make<GifsController>("Gifs", "player", Ui<RawImage>("GifPlayer"));
        gifs.gameObject.AddComponent<Canvas>();
        for (int gif = 1; gif <= 6; gif++) Player.Set(gifs, "gif" + gif, new[] { new Texture2D() });
        var coins = Make<CoinsController>("Coins", "_coinsText", Ui<Text>("CoinsText"));

        scene.Bottle = Make<ThrowBottle>("Bottle");
        // LoadSprites looks this renderer up with GetComponent when it is built below, so it has
        // to be added before then.
        scene.Bottle.gameObject.AddComponent<SpriteRenderer>();
        var boxCanvas = Hidden("OpenBoxCanvas");
        // OpenBox sits on the hidden canvas and is not in the activation list, so it is still
        // inactive when Build returns; its canvas field points back at that same object.
        scene.Box = Set(boxCanvas.AddComponent<OpenBox>(), "boxCap", Hidden("BoxCap"), "boxImage", new GameObject("BoxImage"),
            "openText", Ui<Text>("OpenText"), "counterText", Ui<Text>("CounterText"), "counterImage", Ui<Image>("CounterImage", false),
            "canvas", boxCanvas, "RewardImg", Ui<Image>("Card"), "SunImg", Ui<Image>("Sun"),
            "boxCapInitialPosition", new GameObject("CapStart"), "boxCapFinalPosition", new GameObject("CapEnd"),
            "RewardFinalPos", new GameObject("CardEnd"), "RewardInitialPos", new GameObject("CardStart"),
            "classicSprites", Art(29), "crazySprites", Art(20), "weirdSprites", Art(21), "omgSprites", Art(20),
            "legendSprites", Art(13), "luxurySprites", Art(2), "bottle", scene.Bottle);
        scene.BoxLoader = Make<LoadOpenBoxCanvas>("LoadOpenBoxCanvas", "openBoxCanvas", boxCanvas, "boxImage", Ui<Image>("Box"),
            "boxCapImage", Ui<Image>("BoxCapImage"), "openBoxManager", scene.Box, "bottle", scene.Bottle,
            "boxesImages", Art(6), "boxesOpened", Art(6));

        scene.DailyText = Ui<Text>("DailyText");
        scene.Daily = Make<DailyBoxManager>("DailyBox", "_scoreText", scene.DailyText, "fillImage", Ui<Image>("DailyFill"),
            "openImage", Ui<Image>("DailyOpen", false), "parentImage", Ui<Image>("DailyBoxImage"), "openLoader", scene.BoxLoader, "cajas", Art(4));
        scene.RewardedWindow = Hidden("RewardedWindow");
        scene.Score = Make<ScoreManager>("Score", "_scoreText", Ui<Text>("ScoreText"), "_bestScoreText", Ui<Text>("BestText"),
            "_dailyBoxManager", scene.Daily, "_ratingWindow", Hidden("RatingWindow"), "_rewardedWindow", scene.RewardedWindow,
            "_rewardImage", Ui<Image>("CoinsReward"), "_5coins", new Sprite(), "_10coins", new Sprite(), "_20coins", new Sprite(),
            "_30coins", new Sprite(), "_coinsController", coins, "_bottle", scene.Bottle);
        // Score and Bottle refer to each other, so the bottle, made first, gets its score manager
        // only once Score exists.
        Player.Set(scene.Bottle, "_scoreManager", scene.Score);
        var sprites = Make<LoadSprites>("LoadSprites", "_bottleSprite", scene.Bottle.GetComponent<SpriteRenderer>(),
            "_tableSprite", Ui<Image>("Table"), "_backgroundSprite", Ui<Image>("Background"));

        // Objects turn active in this array's order: managers first, then the box loader, the
        // daily box, the score, the bottle and the sprite loader.
        foreach (var component in new Component[] { cards, ads, sounds, gifs, coins, scene.BoxLoader, scene.Daily, scene.Score, scene.Bottle, sprites })
            component.gameObject.SetActive(true);
        return scene;
    }

    // Taps the bottle; if it flies, lands it at that angle in degrees as the physics engine would.
    public string Throw(float angle)
    {
        // OnMouseDown adds force only when the bottle is not already in flight and no panel is
        // open, so a body that is still asleep after the tap means the tap was refused.
        var body = Bottle.GetComponent<Rigidbody2D>();
        Bottle.gameObject.SendMessage("OnMouseDown");
        if (body.IsSleeping()) return "throw blocked";
        // While the body moves, ThrowBottle.Update returns at once, so these frames decide
        // nothing.
        Run(0.5f);
        // eulerAngles reads this back in [0, 360), so -5 gives 355 and counts as upright, while 15
        // does not.
        Bottle.transform.rotation = Quaternion.Euler(0, 0, angle);
        Bottle.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D());
        // Stopping the body lets ThrowBottle.Update judge the landing: the next 5 frames score or
        // reset the score and put the bottle back.
        body.Sleep();
        Run(0.1f);
        return "thrown, landed at " + angle + " degrees";
    }
}
