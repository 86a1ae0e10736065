/*
 * Buys a table or background with coins. A locked item that costs too much shows a toast. An
 * affordable locked item is recorded as owned, its price is deducted and its lock cleared. The
 * toaster is found by name in Start.
 */
using UnityEngine;

public class BuyItem : MonoBehaviour
{
    [SerializeField] private CoinsController coins;
    
    private ToastMessage toaster;

    private void Start()
    {
        toaster = GameObject.Find("Toaster").GetComponent<ToastMessage>();
    }
    
    public void Buy(PriceItemData item)
    {
        if (!item.BIsUnlocked && item.GetPrice() > coins.GetCoins())
        {
            toaster.showToastOnUiThread("Not enough coins. Purchase coins to buy this item");
        }

        // An item that is already unlocked returns here without any message.
        if (item.GetPrice() > coins.GetCoins() || item.BIsUnlocked)
            return;

        if (item.BIsTable)
        {
            ItemsController.AddTable(item.GetId());
        }
        else
        {
            ItemsController.AddBackground(item.GetId());
        }

        coins.UseCoins(item.GetPrice());

        item.UnlockItem();
    }
}
