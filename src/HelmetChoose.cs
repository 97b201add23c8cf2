/*
 * A shop entry for one helmet. Start registers it in MenuControl's HelmetShop list. It becomes
 * unlocked when IDHelmet is 42 or its ID is already in PrefabHelmetUnlocks, and CheckUnlock then
 * syncs the lock visuals. It is re-equipped when its ID matches the saved chooseHelmet value, and
 * if it stays locked it joins MenuControl's helmet list, which the lucky spin draws prizes from.
 * Choosing saves the choice, flips the equip marks on every registered entry and passes IDHelmet
 * to both player objects.
 */
using UnityEngine;

public class HelmetChoose : MonoBehaviour 
{
	public int ID;
	public int IDHelmet;
	public int UnlockPrice;
	public bool Unlocked;

	public GameObject Lock;
	public GameObject Unlock;
	public GameObject Equip;
	public GameObject NotEquip;

	public  UILabel TextPriceCoin;
	public  UILabel TextVideoWatch;

    // Use this for initialization
    void Awake () 
	{
       
    }

    void Start () 
	{
        MenuControl.menucontrol.HelmetShop.Add(this);

        if (IDHelmet == 42)
		{
			Unlocked = true;
		}
		
		if (MenuControl.menucontrol.PrefabHelmetUnlocks.Contains(ID)) {
			Unlocked = true;
		}

        CheckUnlock();
		
		if(ID == PlayerPrefs.GetInt("chooseHelmet"))
		{
			Choosing();
		}
		
		// Only locked entries join the prize pool; LuckySpinUI removes an entry from it once that
		// entry is won.
		if (!Unlocked) {
			MenuControl.menucontrol.helmet.Add (this);
		}
    }
	
	public void CheckUnlock()
	{
		if(Unlocked)
		{
            Lock.SetActive(false);
            Unlock.SetActive(true);

            // Unlocking is also persisted here, and the guard adds the ID only once.
            if (!MenuControl.menucontrol.PrefabHelmetUnlocks.Contains(ID)) {
				MenuControl.menucontrol.AddPrefabHelmetUnlocks (ID);
			}
        }
        else
        {
            Lock.SetActive(true);
            Unlock.SetActive(false);
        }
	}

	public void ChooseItem()
	{
		if (!Unlocked)
		{
			return;
		}
		Choosing();
		Sound.sound.ClickChonvukhi ();


	}

	/// <summary>
	/// A prize: unlocks the helmet, saves it and equips it.
	/// </summary>
	public void WinItem()
	{
		Unlocked = true;
		CheckUnlock();
		ChooseItem();
	}

    private void Choosing()
	{
        if(Unlocked)
        {
			PlayerPrefs.SetInt("chooseHelmet", ID);
            // Entries register in Start, so an entry whose Start runs later is not refreshed by
            // this loop.
            foreach (HelmetChoose c in MenuControl.menucontrol.HelmetShop)
            {
                if (ID == c.ID)
                {
                    c.Equip.SetActive(true);
                    c.NotEquip.SetActive(false);
                }
                else
                {
                    c.Equip.SetActive(false);
                    c.NotEquip.SetActive(true);
                }
            }
            GameControl.gamecontrol.PlayerInShop[0].ChangeSlotHelmet(IDHelmet);
			GameControl.gamecontrol.Player[0].ChangeSlotHelmet(IDHelmet);

			MenuControl.ChangeSlotHelmet = IDHelmet;
        }
	}

	public void bla()
	{
		MenuControl.menucontrol.GridWeaponCenterOnchild (transform.parent);
	}

	public void Ting(bool showLock, bool showUnlock)
	{
		Lock.SetActive (showLock);
		Unlock.SetActive (showUnlock);
		NotEquip.SetActive (false);
		Equip.SetActive (true);
	}
}
