/*
 * Tracks a ten-step daily bonus in PlayerPrefs using three keys. "today" holds how many steps have
 * been claimed, "daily" holds the claimed step numbers joined by dashes, and "DailyBonus" holds
 * the last claim date with the step count. Start shows the panel when the stored date is earlier
 * than the current date. ClaimDaily, or DoneClaimX2 reached through a rewarded ad, advances the
 * count, marks matching items and grants coins or a random helmet or weapon. It then wraps the
 * cycle after step ten and stamps the current date, so the panel stays closed until the next
 * calendar day.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using DateTime = System.DateTime;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Awake, so it is only set once this component has awakened.
    /// </summary>
    public static DataManager Data;

    void Awake()
    {

        Data = this;

    }

    public GameObject PanelDailyBonus;
    public DailyBonus[] listDailyItem;

    public List<int> ClaimDailyBonus
    {
        get
        {
            // Each get parses a fresh list from the stored string, so changes to the returned list
            // are not saved until it is assigned back. The default "0" yields [0]; "0-1-2" yields
            // [0, 1, 2].
            List<int> tempList = new List<int>();
            string[] temStrings = PlayerPrefs.GetString("daily", "0").Split('-');
            foreach (var piece in temStrings)
            {
                tempList.Add(int.Parse(piece));
            }
            return tempList;
        }

        set
        {
            // Writes the list back as a dash-joined string, so [0, 3] is stored as "0-3".
            string[] tempStrings = new string[value.Count];
            for (int i = 0; i < tempStrings.Length; i++)
            {
                tempStrings[i] = value[i] + string.Empty;
            }
            PlayerPrefs.SetString("daily", string.Join("-", tempStrings));
        }
    }

    public void AddClaimedDaily(int day)
    {
        // Reads, appends and reassigns so the setter persists the change; a step already present
        // is not added twice.
        if (!ClaimDailyBonus.Contains(day))
        {
            List<int> temList = ClaimDailyBonus;
            temList.Add(day);
            ClaimDailyBonus = temList;
        }

    }

    void Start()
    {
        // The count is saved after every claim and wraps to 0 after step ten, so the panel is
        // skipped only for a stored value above 10.
        _today = PlayerPrefs.GetInt("today");
        if(_today <= 10)
        DailyBonus();
    }

    void Update()
    {

    }

    /// <summary>
    /// Static and shared by every DataManager; it mirrors the "today" key, and both claim methods
    /// increment it before using it.
    /// </summary>
    public static int _today = 0;

    public static string CurrentDailyBonus
    {
        // Format is day:month:year:count. The default parses as day 11, month 11, year 1111 with
        // count 0, which is earlier than any current date, so the panel appears on first launch.
        get { return PlayerPrefs.GetString("DailyBonus", "11:11:1111:0"); }
        set { PlayerPrefs.SetString("DailyBonus", value); }
    }

    public void ShowDaily()
    {
        PanelDailyBonus.SetActive(true);
        // AutoMod is a one-shot key: it is deleted as soon as it is read, so the GameControl flag
        // is set only on this showing.
        if (PlayerPrefs.GetInt("AutoMod") == 1)
        {
            PlayerPrefs.DeleteKey("AutoMod");
            GameControl.gamecontrol.AutoMod = true;
        }
    }

    private void DailyBonus()
    {
        // The fourth field is the claimed count, used directly as an index into listDailyItem.
        int currentDay = int.Parse(CurrentDailyBonus.Split(':')[0]);
        int currentMonth = int.Parse(CurrentDailyBonus.Split(':')[1]);
        int currentYear = int.Parse(CurrentDailyBonus.Split(':')[2]);
        int Idday = int.Parse(CurrentDailyBonus.Split(':')[3]);
        // Both dates are built from year, month and day only, so the time of day does not matter
        // and the panel opens once the calendar date has moved past the last claim.
        System.DateTime currentdate = new System.DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        System.DateTime datetimeTemDailyBonus = new System.DateTime(currentYear, currentMonth, currentDay);
        if (currentdate > datetimeTemDailyBonus)
        {
            ShowDaily();
            // After three claims the stored count is 3, so listDailyItem[3] is labelled TODAY in
            // gold.
            listDailyItem[Idday].LabelDay.text = "TODAY";
            listDailyItem[Idday].LabelDay.color = new Color32(246, 181, 4, 255);
        }
        else
        {
            // On the claim date, or if the stored date is later than today, the panel stays
            // hidden.
            PanelDailyBonus.SetActive(false);
        }
        

    }

    public GameObject GroupDailyBonus;

    public void ClaimDaily()
    {
        Sound.sound.ClickButton();
        GroupDailyBonus.SetActive(false);
        // Delay is called by name after one second to close the whole panel, so renaming Delay
        // breaks this call.
        this.Invoke("Delay", 1f);

        // The count is incremented before matching, so the first claim uses step 1 and the item
        // whose idDaily is 1.
        _today++;
        PlayerPrefs.SetInt("today",_today);
        foreach (var dailyItem in listDailyItem)
        {
            if (_today == dailyItem.idDaily)
            {
                dailyItem.Claimed(_today);
                AddClaimedDaily(_today);
            }
        }

        // Steps 4, 7 and 10 grant an item instead of coins. The item is picked at random and
        // removed from its list so it cannot be won again; with the list empty, the step pays 250
        // coins.
        if (_today == 4)
        {
            if (MenuControl.menucontrol.helmet.Count > 0)
            {
                var i = Random.Range(0, MenuControl.menucontrol.helmet.Count);
                MenuControl.menucontrol.helmet[i].WinItem();
                MenuControl.menucontrol.PanelTraThuong.gameObject.SetActive(true);
                MenuControl.menucontrol.LabelTrathuong.text = null;
                // The reward icon copies the sprite name from the third child of the item's Unlock
                // object.
                LuckySpinUI.luckyspin.sprIcon.spriteName = MenuControl.menucontrol.helmet[i].Unlock.transform.GetChild(2).GetComponent<UISprite>().spriteName;
                LuckySpinUI.luckyspin.sprIcon.MakePixelPerfect();
                LuckySpinUI.IDtrathuong = 2;
                MenuControl.menucontrol.helmet.Remove(MenuControl.menucontrol.helmet[i]);
            }
            else
            {
                CoinManager.coinmanger.AddCoinForPrice(250, 0.5f);
            }

        }
        else if (_today == 7)
        {
            if (MenuControl.menucontrol.WeaponRiu.Count > 0)
            {
                var i = Random.Range(0, MenuControl.menucontrol.WeaponRiu.Count);
                MenuControl.menucontrol.WeaponRiu[i].WinItem();
                MenuControl.menucontrol.PanelTraThuong.gameObject.SetActive(true);
                MenuControl.menucontrol.LabelTrathuong.text = null;
                LuckySpinUI.luckyspin.sprIcon.spriteName = MenuControl.menucontrol.WeaponRiu[i].Unlock.transform.GetChild(2).GetComponent<UISprite>().spriteName;
                LuckySpinUI.luckyspin.sprIcon.MakePixelPerfect();
                // Weapon icons are set to 220 by 90 after MakePixelPerfect, so the fixed size is
                // the one shown.
                LuckySpinUI.luckyspin.sprIcon.width = 220;
                LuckySpinUI.luckyspin.sprIcon.height = 90;
                LuckySpinUI.IDtrathuong = 2;
                MenuControl.menucontrol.WeaponRiu.Remove(MenuControl.menucontrol.WeaponRiu[i]);
            }
            else
            {
                CoinManager.coinmanger.AddCoinForPrice(250, 0.5f);
            }
        }else if (_today == 10)
        {
            if (MenuControl.menucontrol.WeaponRiu.Count > 0)
            {
                var i = Random.Range(0, MenuControl.menucontrol.WeaponRiu.Count);
                MenuControl.menucontrol.WeaponRiu[i].WinItem();
                MenuControl.menucontrol.PanelTraThuong.gameObject.SetActive(true);
                MenuControl.menucontrol.LabelTrathuong.text = null;
                LuckySpinUI.luckyspin.sprIcon.spriteName = MenuControl.menucontrol.WeaponRiu[i].Unlock.transform.GetChild(2).GetComponent<UISprite>().spriteName;
                LuckySpinUI.luckyspin.sprIcon.MakePixelPerfect();
                LuckySpinUI.luckyspin.sprIcon.width = 220;
                LuckySpinUI.luckyspin.sprIcon.height = 90;
                LuckySpinUI.IDtrathuong = 2;
                MenuControl.menucontrol.WeaponRiu.Remove(MenuControl.menucontrol.WeaponRiu[i]);
            }
            else
            {
                CoinManager.coinmanger.AddCoinForPrice(250, 0.5f);
            }
        }

        else
        {
            // Other steps index coinDaily by count minus one, so step 2 pays coinDaily[1]. Steps
            // up to 9 reach index 8, so the array needs at least nine entries.
            CoinManager.coinmanger.AddCoinForPrice(coinDaily[_today - 1], 0.5f);
        }

      
            // After step ten the cycle restarts: the count returns to 0, and deleting the "daily"
            // key makes the claimed list fall back to its default [0].
            if (_today == 10)
            {
                _today = 0;
                PlayerPrefs.SetInt("today", _today);
                ClaimDailyBonus.Clear();
                PlayerPrefs.DeleteKey("daily");
            }
        

        // Stores today's date with the new count in the day:month:year:count form that DailyBonus
        // parses; after a wrap, the count saved is 0.
        DateTime currentDay = new System.DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day);
        CurrentDailyBonus = currentDay.Day + ":" + currentDay.Month + ":" + currentDay.Year + ":" + _today;
    }

    /// <summary>
    /// Coin amounts for the plain steps, indexed by step minus one.
    /// </summary>
    public int[] coinDaily;

    /// <summary>
    /// Same flow as ClaimDaily but without the click sound, and each reward is doubled: fallback
    /// coins are 500 instead of 250, and plain steps pay twice their coinDaily entry.
    /// </summary>
    public void DoneClaimX2()
    {
        GroupDailyBonus.SetActive(false);
        this.Invoke("Delay", 1f);

        _today++;
        PlayerPrefs.SetInt("today", _today);
        foreach (var dailyItem in listDailyItem)
        {
            if (_today == dailyItem.idDaily)
            {
                dailyItem.Claimed(_today);
                AddClaimedDaily(_today);
            }
        }
        // This second pass calls Claimed again on the same matching items; AddClaimedDaily ignores
        // the repeated step.
        foreach (var dailyItem in listDailyItem)
        {
            if (_today == dailyItem.idDaily)
            {
                dailyItem.Claimed(_today);
                AddClaimedDaily(_today);
            }
        }
        if (_today == 4)
        {
            if (MenuControl.menucontrol.helmet.Count > 0)
            {
                var i = Random.Range(0, MenuControl.menucontrol.helmet.Count);
                MenuControl.menucontrol.helmet[i].WinItem();
                MenuControl.menucontrol.PanelTraThuong.gameObject.SetActive(true);
                MenuControl.menucontrol.LabelTrathuong.text = null;
                LuckySpinUI.luckyspin.sprIcon.spriteName = MenuControl.menucontrol.helmet[i].Unlock.transform.GetChild(2).GetComponent<UISprite>().spriteName;
                LuckySpinUI.luckyspin.sprIcon.MakePixelPerfect();
                LuckySpinUI.IDtrathuong = 2;
                MenuControl.menucontrol.helmet.Remove(MenuControl.menucontrol.helmet[i]);
            }
            else
            {
                CoinManager.coinmanger.AddCoinForPrice(500, 0.5f);
            }

        }
        else if (_today == 7)
        {
            if (MenuControl.menucontrol.WeaponRiu.Count > 0)
            {
                var i = Random.Range(0, MenuControl.menucontrol.WeaponRiu.Count);
                Debug.Log(i);
                MenuControl.menucontrol.WeaponRiu[i].WinItem();
                MenuControl.menucontrol.PanelTraThuong.gameObject.SetActive(true);
                MenuControl.menucontrol.LabelTrathuong.text = null;
                LuckySpinUI.luckyspin.sprIcon.spriteName = MenuControl.menucontrol.WeaponRiu[i].Unlock.transform.GetChild(2).GetComponent<UISprite>().spriteName;
                LuckySpinUI.luckyspin.sprIcon.MakePixelPerfect();
                LuckySpinUI.luckyspin.sprIcon.width = 220;
                LuckySpinUI.luckyspin.sprIcon.height = 90;
                LuckySpinUI.IDtrathuong = 2;
                MenuControl.menucontrol.WeaponRiu.Remove(MenuControl.menucontrol.WeaponRiu[i]);
            }
            else
            {
                CoinManager.coinmanger.AddCoinForPrice(500, 0.5f);
            }
        }
        else if (_today == 10)
        {
            if (MenuControl.menucontrol.WeaponRiu.Count > 0)
            {
                var i = Random.Range(0, MenuControl.menucontrol.WeaponRiu.Count);
                MenuControl.menucontrol.WeaponRiu[i].WinItem();
                MenuControl.menucontrol.PanelTraThuong.gameObject.SetActive(true);
                MenuControl.menucontrol.LabelTrathuong.text = null;
                LuckySpinUI.luckyspin.sprIcon.spriteName = MenuControl.menucontrol.WeaponRiu[i].Unlock.transform.GetChild(2).GetComponent<UISprite>().spriteName;
                LuckySpinUI.luckyspin.sprIcon.MakePixelPerfect();
                LuckySpinUI.luckyspin.sprIcon.width = 220;
                LuckySpinUI.luckyspin.sprIcon.height = 90;
                LuckySpinUI.IDtrathuong = 2;
                MenuControl.menucontrol.WeaponRiu.Remove(MenuControl.menucontrol.WeaponRiu[i]);
            }
            else
            {
                CoinManager.coinmanger.AddCoinForPrice(500, 0.5f);
            }
        }


        else
        {
            // For step 3 this pays coinDaily[2] * 2.
            CoinManager.coinmanger.AddCoinForPrice(coinDaily[_today-1] * 2, 0.5f);
        }


        if (_today == 10)
        {
            _today = 0;
            PlayerPrefs.SetInt("today", _today);
            ClaimDailyBonus.Clear();
            PlayerPrefs.DeleteKey("daily");
        }


        DateTime currentDay = new System.DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        CurrentDailyBonus = currentDay.Day + ":" + currentDay.Month + ":" + currentDay.Year + ":" + _today;
    }

    public void ClaimDailyX2()
    {
        Sound.sound.ClickButton();
        // DoneClaimX2 is reached only through this listener handed to ShowRewarded, so the doubled
        // bonus depends on that call invoking it.
        UnityEvent onDone = new UnityEvent();
        onDone.AddListener(OnDoneX2);
        LormeTix.LormeTixServices.instance.ads.ShowRewarded(onDone);

    }

    void OnDoneX2()
    {
        // Calls DoneClaimX2 on the DataManager found in the scene rather than on this instance.
        FindObjectOfType<DataManager>().DoneClaimX2();
    }

    void Delay()
    {
        // Target of the delayed Invoke in both claim methods; it hides the panel one second after
        // a claim.
        PanelDailyBonus.SetActive(false);
    }
}
