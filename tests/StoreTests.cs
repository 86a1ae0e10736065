using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Box = LoadOpenBoxCanvas.boxes;

public class StoreTests : Host
{
    private static BuyManager Buyer(GameScene scene)
    {
        Live<ToastMessage>("Toaster");
        // The buyer takes the coin controller that `GameScene.Build` placed in the scene, so
        // `Buyer` needs a built scene.
        var buy = Live<BuyManager>("BuyManager", "openLoader", scene.BoxLoader, "coinsController", GameObject.Find("Coins").GetComponent<CoinsController>());
        Player.Frame();
        return buy;
    }

    // An inventory item as the scene file lays it out: its lock images, its selection mark and its button.
    private static T Item<T>(string name, int id, params object[] fields) where T : ItemData
    {
        var item = GameScene.Make<T>(name, "id", id, "_name", name, "_lockedImage", GameScene.Ui<Image>(name + " locked"),
            "_unlockImage", GameScene.Ui<Image>(name + " unlock"), "_selectImage", GameScene.Ui<Image>(name + " mark"));
        // Caller fields are applied after the shared ones, and the item is activated only once its
        // button exists. Unlocking can then turn the button on, as the table test checks.
        GameScene.Set(item, fields);
        item.gameObject.AddComponent<Button>().interactable = false;
        item.gameObject.SetActive(true);
        return item;
    }

    private static PriceItemData Priced(string name, int id, bool table) =>
        Item<PriceItemData>(name, id, "_priceText", GameScene.Ui<Text>(name + " price"), "BIsTable", table);

    private static CardData Card(string name, int id, int needed) =>
        Item<CardData>(name, id, "_unlockText", GameScene.Ui<Text>(name + " found"), "neededCards", needed);

    /// <summary>
    /// An item counts as selected while its mark image is enabled.
    /// </summary>
    private static bool Marked(string name) => Image(name + " mark").enabled;

    private BuyItem Shop()
    {
        Live<LoadCards>("LoadCards");
        Live<ToastMessage>("Toaster");
        var shop = Live<BuyItem>("BuyItem", "coins", Live<CoinsController>("Coins", "_coinsText", GameScene.Ui<Text>("CoinsText")));
        Player.Frame();
        return shop;
    }

    [Fact]
    public void BuyingABoxTakesItsPriceAndOpensIt()
    {
        var scene = GameScene.Build();
        var buy = Buyer(scene);
        var colours = new (Action<int>, Box)[]
        {
            (buy.BuyYellowBox, Box.caja_amarilla), (buy.BuyRedBox, Box.caja_roja), (buy.BuyGreenBox, Box.caja_verde),
            (buy.BuyBlueBox, Box.caja_azul), (buy.BuyBlackBox, Box.caja_negra),
        };
        // Each buy method opens the box of its own colour. Five boxes at 20 coins each spend the
        // starting 100 exactly.
        foreach (var (buyBox, box) in colours)
        {
            buyBox(20);
            Assert.True(Shown("OpenBoxCanvas"));
            Assert.Equal(box, scene.Box.boxSelected);
            GameObject.Find("OpenBoxCanvas").SetActive(false);
        }
        Assert.Equal(0, Coins);
    }

    [Fact]
    public void ABoxDearerThanTheCoinsOnlyToasts()
    {
        var buy = Buyer(GameScene.Build());
        // 101 is one coin more than the 100 held, so nothing is spent and no box opens.
        buy.BuyBlueBox(101);
        Assert.Contains("Toast: Not enough coins", Log.ToString());
        Assert.Equal(100, Coins);
        Assert.False(Shown("OpenBoxCanvas"));
    }

    [Fact]
    public void BuyingATableTakesItsPriceAndUnlocksItOnce()
    {
        var shop = Shop();
        // 100 added to the starting 100 gives 200. The table with id 2 costs 150, leaving 50.
        CoinsController.AddCoin(100);
        var table = Priced("mesa_03", 2, true);
        Assert.Equal("150", Text("mesa_03 price"));
        Assert.False(table.BIsUnlocked);

        shop.Buy(table);
        Assert.Equal(50, Coins);
        Assert.True(table.BIsUnlocked);
        Assert.True(table.GetComponent<Button>().interactable);
        // The saved list marks table 2 as bought beside the default table 0.
        Assert.Contains("\"tablesBought\":[1,0,1", PlayerPrefsData.GetLoadItems());

        // Buying an unlocked table again charges nothing.
        shop.Buy(table);
        Assert.Equal(50, Coins);
        // A new item with the same id reads its unlocked state from the saved data.
        Assert.True(Priced("mesa_03 again", 2, true).BIsUnlocked);
    }

    [Fact]
    public void AnItemDearerThanTheCoinsOnlyToasts()
    {
        var shop = Shop();
        // The background with id 4 costs 200, more than the 100 coins held.
        var background = Priced("fondo_05", 4, false);
        Assert.Equal("200", Text("fondo_05 price"));
        shop.Buy(background);
        Assert.Contains("Toast: Not enough coins", Log.ToString());
        Assert.Equal(100, Coins);
        Assert.False(background.BIsUnlocked);
        Assert.Equal(0, ItemsController.GetBackground(4));
    }

    private static Iap Store()
    {
        var scene = GameScene.Build();
        var iap = Live<Iap>("Iap", "openLoader", scene.BoxLoader);
        Player.Frame();
        return iap;
    }

    [Fact]
    public void TheStoreInitializesAndDeclinesEveryPurchase()
    {
        var iap = Store();
        Assert.Equal("0€", iap.coins300price);
        Assert.Equal("0€", iap.purpleBoxprice);

        iap.Purchase300();
        iap.PurchaseBlack();
        Assert.Equal(100, Coins);
        Assert.False(Shown("OpenBoxCanvas"));
        Assert.Contains("error is PaymentDeclined", Log.ToString());
        Assert.Contains("hide the 'iap waiting' panel", Log.ToString());
    }

    [Fact]
    public void APaymentThisTestApprovesIsDelivered()
    {
        var iap = Store();
        // Once payments are approved, the 300-coin pack raises 100 to 400 and a box purchase opens
        // that box.
        UnityPurchasing.TestApprovesPayments = true;
        iap.Purchase300();
        Assert.Equal(400, Coins);
        iap.PurchaseBlue();
        Assert.True(Shown("OpenBoxCanvas"));
        Assert.Equal(Box.caja_azul, GameObject.Find("OpenBoxCanvas").GetComponent<OpenBox>().boxSelected);
    }

    [Fact]
    public void TheInventoryShowsTheCollectionAndSelectsWhatIsUnlocked()
    {
        Live<LoadCards>("LoadCards");
        var tabs = Live<InventoryButtons>("Tabs", "bottles", new GameObject("Bottles"), "tables", new GameObject("Tables"),
            "backgrounds", new GameObject("Backgrounds"), "bottleImage", GameScene.Ui<Image>("BottlesTab"),
            "tableImage", GameScene.Ui<Image>("TablesTab"), "backgroundImage", GameScene.Ui<Image>("BackgroundsTab"),
            "tablesOnSprite", new Sprite(), "bottlesOffSprite", new Sprite());
        // Switching to tables shows only that panel and sets a sprite on the tables tab and the
        // bottles tab.
        tabs.SwitchTables();
        Assert.True(Shown("Tables"));
        Assert.False(Shown("Bottles") || Shown("Backgrounds"));
        Assert.NotNull(Image("TablesTab").sprite);
        Assert.NotNull(Image("BottlesTab").sprite);

        // The card with id 15 is the default bottle. It shows 4/4, is unlocked and starts marked
        // even though none were collected here.
        var agua = Card("agua", 15, 4);
        Assert.Equal("4/4", Text("agua found"));
        Assert.True(agua.BIsUnlocked);
        Assert.True(Marked("agua"));
        var tables = new[] { Priced("mesa_01", 0, true), Priced("mesa_02", 1, true) };
        Assert.Equal("100", Text("mesa_01 price"));
        // The table with id 0 is the default, priced 100 and marked from the start.
        Assert.True(Marked("mesa_01"));

        ItemsController.AddTable(1);
        // The table is built again after `AddTable`, so the new object reads the bought state.
        tables[1] = Priced("mesa_02 bought", 1, true);
        Live<SelectTable>("SelectTable", "_tables", tables).Select(tables[1]);
        Assert.Equal("mesa_02 bought", PlayerPrefsData.GetTable());
        Assert.True(Marked("mesa_02 bought"));
        // Selecting a table saves its name and moves the mark from the old table to the new one.
        Assert.False(Marked("mesa_01"));

        var background = Priced("fondo_02", 1, false);
        Live<SelectBackground>("SelectBackground", "_backgrounds", new[] { background }).Select(background);
        Assert.Equal("fondo_02", PlayerPrefsData.GetBackground());
    }

    [Fact]
    public void ACardUnlocksAtItsNeededCountAndSavesItsThrowWhenSelected()
    {
        Live<LoadCards>("LoadCards");
        ItemsController.AddCards(20, 2);
        // Two collected cards against three needed leave the card locked, and the display reads
        // 2/3.
        var below = Card("cola", 20, 3);
        Assert.Equal("2/3", Text("cola found"));
        Assert.False(below.BIsUnlocked);
        var select = Live<SelectBottle>("SelectBottle", "_cards", new[] { below });
        select.Select(below);
        // Selecting a locked card keeps the default bottle.
        Assert.Equal("agua", PlayerPrefsData.GetBottleData().Name);

        // The same id with only two needed is unlocked from the same two cards.
        var enough = Card("cola again", 20, 2);
        Assert.True(enough.BIsUnlocked);
        select.Select(enough);
        var saved = PlayerPrefsData.GetBottleData();
        // Selecting it saves its id, its name and its throw force and torque.
        Assert.Equal((20, "cola again", 3100f, 825f), (saved.id, saved.Name, saved.BaseForce, saved.BaseTorque));
        Assert.True(Marked("cola again"));
        Assert.False(Marked("cola"));
    }

    [Fact]
    public void ALockedTableOrBackgroundIsNotSelected()
    {
        Live<LoadCards>("LoadCards");
        var table = Priced("mesa_09", 8, true);
        var background = Priced("fondo_09", 8, false);
        Live<SelectTable>("SelectTable", "_tables", new[] { table }).Select(table);
        Live<SelectBackground>("SelectBackground", "_backgrounds", new[] { background }).Select(background);
        // Neither item with id 8 is unlocked, so the saved choices stay at the defaults and
        // neither gets a mark.
        Assert.Equal("mesa_01", PlayerPrefsData.GetTable());
        Assert.Equal("fondo_02", PlayerPrefsData.GetBackground());
        Assert.False(Marked("mesa_09") || Marked("fondo_09"));
    }
}
