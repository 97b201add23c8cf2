using System.Collections;
using UnityEngine;

/// <summary>
/// The coin balance, saved under "Coin" and shown on LabelCoin.
/// </summary>
public class CoinManager : MonoBehaviour
{
    public static CoinManager coinmanger;
    public UILabel LabelCoin;

    // Coins of each shop pack by IDcoin; packs 0 to 2 grant no coins.
    int[] coinPack = { 0, 0, 0, 700, 2400, 3600, 8500, 16000 };

    public int Coin
    {
        get { return PlayerPrefs.GetInt("Coin"); }
        set
        {
            PlayerPrefs.SetInt("Coin", value);
            LabelCoin.text = value.ToString();
        }
    }

    void Awake()
    {
        coinmanger = this;
    }

    void Start()
    {
        LabelCoin.text = Coin.ToString();
    }

    public void AddCoinForPrice(int amount, float delay = 0)
    {
        if (delay > 0)
        {
            StartCoroutine(DelayAddCoin(amount, delay));
        }
        else
        {
            Coin += amount;
        }
    }

    IEnumerator DelayAddCoin(int amount, float delay)
    {
        yield return new WaitForSeconds(delay);
        Coin += amount;
    }

    public void AddCoin(int IDcoin)
    {
        if (IDcoin < coinPack.Length)
        {
            AddCoinForPrice(coinPack[IDcoin]);
        }
    }
}
