using UnityEngine;
using Xunit;

public class GameTests : Host
{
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
}
