/*
 * Spends the player's in-game coins on a box. Each Buy method checks the price against the current
 * balance and shows a toast if it is short, leaving the coins unchanged. Otherwise it deducts the
 * price through CoinsController and opens the box canvas with its own box enum value. The price
 * comes from the caller, and the five methods differ only in that enum value.
 */
using UnityEngine.SocialPlatforms;
using UnityEngine;

public class BuyManager : MonoBehaviour {
    [SerializeField]
    LoadOpenBoxCanvas openLoader;
    [SerializeField]
    CoinsController coinsController;

    ToastMessage toaster;

    // Use this for initialization
    void Start() {

        // Needs a scene object named exactly "Toaster" that carries a ToastMessage;
        // GameObject.Find returns null otherwise, and the GetComponent call then throws.
        toaster = GameObject.Find("Toaster").GetComponent<ToastMessage>();
    }

    public void BuyYellowBox(int price) {
        // Coins are only spent when the price does not exceed the balance; a price equal to the
        // balance, e.g. 100 with 100 coins, is accepted.
        if (price > coinsController.GetCoins()) {
            toaster.showToastOnUiThread("Not enough coins. Purchase coins to buy this item");
            return;
        }
        coinsController.UseCoins(price);
        openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_amarilla);
    }
    public void BuyRedBox(int price) {
        if (price > coinsController.GetCoins()) {
            toaster.showToastOnUiThread("Not enough coins. Purchase coins to buy this item");
            return;
        }
        coinsController.UseCoins(price);
        openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_roja);
    }
    public void BuyGreenBox(int price) {
        if (price > coinsController.GetCoins()) {
            toaster.showToastOnUiThread("Not enough coins. Purchase coins to buy this item");
            return;
        }
        coinsController.UseCoins(price);
        openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_verde);
    }
    public void BuyBlueBox(int price) {
        if (price > coinsController.GetCoins()) {
            toaster.showToastOnUiThread("Not enough coins. Purchase coins to buy this item");
            return;
        }
        coinsController.UseCoins(price);
        openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_azul);
    }
    public void BuyBlackBox(int price) {
        if (price > coinsController.GetCoins()) {
            toaster.showToastOnUiThread("Not enough coins. Purchase coins to buy this item");
            return;
        }
        coinsController.UseCoins(price);
        openLoader.LoadCanvas(LoadOpenBoxCanvas.boxes.caja_negra);
    }
}
