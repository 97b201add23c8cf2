using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu around a round: the play button, the shop lists, the saved helmet unlocks and the
/// prize panel.
/// </summary>
public class MenuControl : MonoBehaviour
{
    public static MenuControl menucontrol;
    // The helmet last equipped, by its IDHelmet.
    public static int ChangeSlotHelmet;

    public GameObject PanelMenu;
    public UIGrid GridPack;
    public GameObject PanelTraThuong;
    public UILabel LabelTrathuong;
    public Transform GridWeapon;

    public List<HelmetChoose> HelmetShop = new List<HelmetChoose>();
    // Helmets and weapons still locked: the pools that prizes come from.
    public List<HelmetChoose> helmet = new List<HelmetChoose>();
    public List<WeaponChoose> WeaponShop = new List<WeaponChoose>();
    public List<WeaponChoose> weapon = new List<WeaponChoose>();
    public List<WeaponChoose> WeaponRiu = new List<WeaponChoose>();

    void Awake()
    {
        menucontrol = this;
    }

    void Start()
    {
        // Every load of the scene opens on the menu.
        GameControl.isStart = false;
    }

    /// <summary>
    /// The saved helmet IDs, as "1-2-3" under "HelmetUnlocks".
    /// </summary>
    public List<int> PrefabHelmetUnlocks
    {
        get
        {
            List<int> tempList = new List<int>();
            foreach (var item in PlayerPrefs.GetString("HelmetUnlocks", string.Empty).Split('-'))
            {
                if (item != string.Empty)
                {
                    tempList.Add(int.Parse(item));
                }
            }
            return tempList;
        }
    }

    public void AddPrefabHelmetUnlocks(int id)
    {
        List<int> tempList = PrefabHelmetUnlocks;
        tempList.Add(id);
        PlayerPrefs.SetString("HelmetUnlocks", string.Join("-", tempList));
        MissionManager.missionmanager.UnlockItem(2);
    }

    /// <summary>
    /// Slides the weapon grid so that the child stands at the centre of the screen.
    /// </summary>
    public void GridWeaponCenterOnchild(Transform child)
    {
        GridWeapon.position = GridWeapon.position - new Vector3(child.position.x, 0, 0);
    }

    /// <summary>
    /// The play button: starts the round with the first enemy on each side and the first coin,
    /// spending one double-coin use when coins are doubled.
    /// </summary>
    public void Play()
    {
        if (GameControl.isStart)
        {
            return;
        }
        GameControl.isStart = true;
        PanelMenu.SetActive(false);
        LeftWave.leftWave.RandomStartgame();
        RightWave.rightWave.RandomStartgame();
        GameControl.gamecontrol.ShowCoin();
        if (GameControl.gamecontrol.CurrentPlayer.PlayerVip)
        {
            GameControl.gamecontrol.CoroUltimate();
        }
        if (GameControl.gamecontrol.xCoin == 2)
        {
            Int.SLx2Coin--;
        }
    }

    public void Replay()
    {
        Application.LoadLevel("GamePlay");
    }

    public void BtnClaimTrathuong()
    {
        PanelTraThuong.SetActive(false);
    }
}
