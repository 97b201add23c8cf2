/*
 * Drives one shop button whose behaviour is picked by IDcoin. Addcoin starts a store purchase for
 * the product id mapped to that number. ProcessDonePurchase applies the result: id 0 stores the
 * premium flag and hides the button, and id 1 adds ten doubled-coin uses; after that, CoinManager
 * is told the id. Start restores the same visible state from PlayerPrefs when the object loads.
 */
using UnityEngine;

public class AddCoin : MonoBehaviour {
    public int IDcoin;
    public UILabel LabelSL;
	void Start () {
	    switch (IDcoin)
	    {
	        case 0:
                // Once the premium flag is stored, the button is hidden and the grid is
                // repositioned so the remaining packs close the gap.
                if (PlayerPrefs.GetInt("PremiumPack") == 1)
                {
                    gameObject.SetActive(false);
                    MenuControl.menucontrol.GridPack.Reposition();

                }
                else
                {
                    gameObject.SetActive(true);
                }
                break;
            case 1:
                ControlSL();
                break;
	    }


	}

    // Update is called once per frame
    void Update () {
	
	}

    /// <summary>
    /// Keeps the label and the game's coin multiplier in step with the stored count of doubled-coin
    /// uses.
    /// </summary>
    public void ControlSL()
    {
        // With SLx2Coin at 3 the label reads "x3" and the multiplier is 2; at 0 it reads "x0" and
        // the multiplier drops back to 1.
        LabelSL.text = "x" + Int.SLx2Coin;
        if (Int.SLx2Coin > 0)
        {
            GameControl.gamecontrol.xCoin = 2;
        }
        else
        {
            GameControl.gamecontrol.xCoin = 1;
        }
    }

    public void Addcoin()
    {
        switch (IDcoin)
        {
                
            case 0:
                LormeTix.LormeTixServices.instance.iap.BuyProduct("game_remove_ads", this);
                break;
            case 1:
                LormeTix.LormeTixServices.instance.iap.BuyProduct("game_x2_coin_10_times", this);
                break;
            // Id 2 maps to no product, so nothing is bought.
            case 2:
                break;
            case 3:
                LormeTix.LormeTixServices.instance.iap.BuyProduct("gamecoin_099_700", this);
                break;
            case 4:
                LormeTix.LormeTixServices.instance.iap.BuyProduct("gamecoin_299_2400", this);
                break;
            case 5:
                LormeTix.LormeTixServices.instance.iap.BuyProduct("gamecoin_499_3600", this);
                break;
            case 6:
                LormeTix.LormeTixServices.instance.iap.BuyProduct("gamecoin_999_8500", this);
                break;
            case 7:
                LormeTix.LormeTixServices.instance.iap.BuyProduct("gamecoin_1999_16000", this);
                break;
            

        }
    }
    public void ProcessDonePurchase()
    {
        switch (IDcoin)
        {

            case 0:
                // A completion for a premium pack that is already owned returns early, so
                // CoinManager.AddCoin is skipped for it.
                if (PlayerPrefs.GetInt("PremiumPack") != 1)
                {
                    PlayerPrefs.SetInt("PremiumPack", 1);
                    gameObject.SetActive(false);
                    MenuControl.menucontrol.GridPack.Reposition();
                 }
                else
                {
                    return;
                }
                break;
            case 1:
                // Each completed purchase of this product adds ten uses, so a count of 3 becomes
                // 13 and the multiplier stays 2.
                Int.SLx2Coin += 10;
                ControlSL();
                break;
        }
      
        CoinManager.coinmanger.AddCoin(IDcoin);
    }
}
