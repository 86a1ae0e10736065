/*
 * Turns finished consumable purchases into rewards: the base class hands a product code to
 * SuccessCONSUMABLE, which adds the matching coin amount or opens a box through openLoader, while
 * each public Purchase method starts a purchase of one fixed product.
 */
using UnityEngine;

public class Iap : IapBase {
   
    public LoadOpenBoxCanvas openLoader;


    void Awake() {
       // Keeps this object alive across scene loads, so the purchase handler stays in place after
       // the scene changes.
       DontDestroyOnLoad(gameObject);
    }

    protected override void SuccessCONSUMABLE(string code) {

        Debug.Log("IAP    SuccessWithCode " + code);

        // A code that matches none of the products is only logged.
        if (code.Equals(coins300))
        {
            CoinsController.AddCoin(300);
        }
        else if (code.Equals(coins700))
        {
            CoinsController.AddCoin(700);
        }
        else if (code.Equals(coins2400))
        {
            CoinsController.AddCoin(2400);
        }
        else if (code.Equals(coins3300))
        {
            CoinsController.AddCoin(3300);
        }
        else if (code.Equals(coins9900))
        {
            CoinsController.AddCoin(9900);
        }
        else if (code.Equals(blueBox))
        {
            openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_azul);
        }
        else if (code.Equals(blackBox))
        {
            openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_negra);
        }
        else if (code.Equals(purpleBox))
        {
            openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_purple);
        }

    }

    public void Purchase300()
    {
        Purchase(coins300);
    }
    public void Purchase700()
    {
        Purchase(coins700);
    }
    public void Purchase2400()
    {
        Purchase(coins2400);
    }
    public void Purchase3300()
    {
        Purchase(coins3300);
    }
    public void PurchaseBlue()
    {
        Purchase(blueBox);
    }
    public void PurchaseBlack()
    {
        Purchase(blackBox);
    }
}
