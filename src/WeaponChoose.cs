using UnityEngine;

/// <summary>
/// A weapon of the shop, twin of HelmetChoose. IDtype is the weapon's kind: 0 sword, 1 long sword,
/// 2 spear, 3 shield, 4 axe.
/// </summary>
public class WeaponChoose : MonoBehaviour
{
    public int ID;
    public int IDtype;
    public bool Unlocked;

    public GameObject Lock;
    public GameObject Unlock;
    public GameObject Equip;
    public GameObject NotEquip;

    void Start()
    {
        MenuControl.menucontrol.WeaponShop.Add(this);

        // Weapon 0 is always unlocked; the others once saved under "WeaponUnlock" + ID.
        if (ID == 0 || PlayerPrefs.GetInt("WeaponUnlock" + ID) == 1)
        {
            Unlocked = true;
        }

        CheckUnlock();

        if (ID == PlayerPrefs.GetInt("chooseWeapon"))
        {
            Choosing();
        }

        if (!Unlocked)
        {
            MenuControl.menucontrol.weapon.Add(this);
            if (IDtype == 4)
            {
                MenuControl.menucontrol.WeaponRiu.Add(this);
            }
        }
    }

    public void CheckUnlock()
    {
        if (Unlocked)
        {
            Lock.SetActive(false);
            Unlock.SetActive(true);

            if (PlayerPrefs.GetInt("WeaponUnlock" + ID) != 1)
            {
                PlayerPrefs.SetInt("WeaponUnlock" + ID, 1);
                MissionManager.missionmanager.UnlockItem(1);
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
        Sound.sound.ClickChonvukhi();
    }

    /// <summary>
    /// A prize: unlocks the weapon, saves it and equips it.
    /// </summary>
    public void WinItem()
    {
        Unlocked = true;
        CheckUnlock();
        ChooseItem();
    }

    private void Choosing()
    {
        PlayerPrefs.SetInt("chooseWeapon", ID);
        foreach (WeaponChoose c in MenuControl.menucontrol.WeaponShop)
        {
            c.Equip.SetActive(c.ID == ID);
            c.NotEquip.SetActive(c.ID != ID);
        }
        GameControl.gamecontrol.PlayerInShop[0].ChangeSlotWeapon(ID, IDtype);
        GameControl.gamecontrol.Player[0].ChangeSlotWeapon(ID, IDtype);
    }
}
