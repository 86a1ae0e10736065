/*
 * Shows the saved coin balance from PlayerPrefsData on a UI text and changes it. The instance
 * methods read, adjust and save the balance, then refresh the label. The static AddCoin changes
 * only the stored value. Update rewrites the label every frame, so its change still appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsController : MonoBehaviour
{
    [SerializeField] private Text _coinsText;

    private void Awake()
    {
        _coinsText.text = PlayerPrefsData.GetCoins().ToString();
    }

    private void Update()
    {
        _coinsText.text = PlayerPrefsData.GetCoins().ToString();
    }

    public void AddCoins(int coin)
    {
        int savedCoins = GetCoins();
        savedCoins += coin;
        PlayerPrefsData.SaveCoins(savedCoins);
        _coinsText.text = PlayerPrefsData.GetCoins().ToString();
    }

    public void UseCoins(int coin)
    {
        int savedCoins = PlayerPrefsData.GetCoins();
        savedCoins -= coin;
        PlayerPrefsData.SaveCoins(savedCoins);
        _coinsText.text = PlayerPrefsData.GetCoins().ToString();
    }

    public int GetCoins()
    {
        return PlayerPrefsData.GetCoins();
    }

    /// <summary>
    /// This method is static, so code without a controller instance can grant coins, as
    /// ItemsController does on first run.
    /// </summary>
    public static void AddCoin(int coin)
    {
        int savedCoins = PlayerPrefsData.GetCoins();
        savedCoins += coin;
        PlayerPrefsData.SaveCoins(savedCoins);
    }
}
