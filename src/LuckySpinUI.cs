/*
 * Runs a paid prize wheel. SpinWithCoin charges SpinPrice and calls StartSpin, which reweights the
 * slot odds, picks the prize up front and starts coroSpin to turn the wheel toward it. When the
 * wheel settles, or when HideLuckySpin closes the panel mid-spin, Reward grants any item prize,
 * fills the label and icon and opens the reward panel. BtnReward then pays out according to the
 * static IDtrathuong, and savePrize and prizeTrathuong carry the chosen slot between these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LuckySpinUI : MonoBehaviour
{
    public SpinSlot[] slots;

    private bool spinning;

    public Transform wheel;
    public GameObject panel;
    public GameObject groupFreeSpin;

    private Coroutine spinningcoro;

    private SpinSlot savePrize;
    private SpinSlot prizeTrathuong;

    public static LuckySpinUI luckyspin;
    public UILabel lbName;
    public UISprite sprIcon;
    public static int IDtrathuong;
    public int SpinPrice = 300;

    private int phase; 
    private float spinSpeed; 
    private float baseSpeed = 500; 
    private Vector3 toPointerDirection = Vector3.up; 
    private float minus;
    private int minuscount;

    void Awake()
    {
        // The most recently awakened instance becomes the static accessor.
        luckyspin = this;
    }

    // Start is called before the first frame update
    void Start()
    {
            
    }

    void Update()
    {
        
    }

    public void HideLuckySpin()
    {
        panel.SetActive(false);
        if (spinningcoro != null)
            StopCoroutine(spinningcoro);

        // Closing mid-spin stops the animation but still grants the prize chosen before it began,
        // so the outcome is the same as letting the wheel stop.
        if (spinning)
        {
            prizeTrathuong = savePrize;
            Reward(savePrize);
            spinning = false;
        }
    }

    public void SpinWithCoin()
    {
        if (spinning)
            return;
        // A paid spin costs SpinPrice coins; with fewer nothing happens.
        if (CoinManager.coinmanger.Coin < SpinPrice)
            return;
        CoinManager.coinmanger.AddCoinForPrice(-SpinPrice);
        StartSpin();
    }

    IEnumerator coroSpin(SpinSlot prize)
    {
        foreach (var p in slots)
            p.lightUp.SetActive(false);

        // Phase 0 spins at full speed for whole turns: the int overload of Random.Range returns 2,
        // 3 or 4, giving 720, 1080 or 1440 degrees.
        float totalAngle = UnityEngine.Random.Range(2, 5) * 360; 
        float maxTotalAnglePhase2 = 2f; 
        phase = 0;
        while (phase < 2 && spinning)
        {
            float angle = spinSpeed * Time.deltaTime; 
            wheel.Rotate(new Vector3(0, 0, angle)); 
            totalAngle -= angle; 
            if (phase == 0)
            {
                if (totalAngle <= 0)
                {
                    phase = 1;
                    // Phase 1 measures how far the wheel must still turn to bring the prize slot
                    // to the up direction. Vector3.Angle gives 0 to 180, and the sign of the cross
                    // product's z chooses that value or its complement, which gives 0 to 360.
                    // Values under 180 get a full extra turn, so the slowdown covers 180 to 540
                    // degrees; for example, 90 becomes 450.
                    Vector3 dirToSlot = prize.transfrom.position - wheel.position; 
                    float absAngle = Mathf.Abs(Vector3.Angle(dirToSlot, toPointerDirection)); 
                    float cross = Vector3.Cross(dirToSlot, toPointerDirection).z; 
                    if (absAngle < 0)
                    {
                        absAngle += 360;
                    }
                    if (cross < 0)
                    {
                        absAngle = 360 - absAngle;
                    }
                        
                    if (absAngle < 180)
                    {
                        absAngle += 360;
                    }
                        
                    // The int Random.Range adds -5 to 4 degrees, which varies the stop point
                    // within the slot, and the result becomes the reference length for the
                    // slowdown.
                    totalAngle = absAngle + UnityEngine.Random.Range(-5, 5);
                    maxTotalAnglePhase2 = totalAngle; 
                }
            }
            else 
            {
                // Speed falls linearly with the remaining angle: with 450 in total and 225 left,
                // it is 500 * 225 / 450 = 250 degrees per second. The loop ends once the speed is
                // below 2 or the angle runs out.
                spinSpeed = baseSpeed * totalAngle / maxTotalAnglePhase2; 
                if (spinSpeed < 2 || totalAngle <= 0)
                {
                    phase = 2;
                }
            }
            yield return new WaitForFixedUpdate();
        }
        prize.lightUp.SetActive(true);
        Reward(prize);
        prizeTrathuong = prize;
        spinning = false;
    }

    public void StartSpin()
	{
        groupFreeSpin.SetActive(false);
        PrepareReward();

        SpinSlot prize = getRandomPrize();

		savePrize = prize;

		spinning = true;
        spinSpeed = baseSpeed; 
        spinningcoro = StartCoroutine(coroSpin(prize));

    }

	private void Reward(SpinSlot prize)
	{
        string namePrize = string.Empty;
        string iconPrize = string.Empty;
        List<int> stat = new List<int>();
        switch(prize.sType)
        {
            case SLOT_TYPE.COIN:
                // The icon is chosen by amount, so 750 gives Stack of Coins; the coins themselves
                // are paid later in BtnReward.
                if (prize.num >= 1000)
                {
                    iconPrize = "Bag of Coin";
                }
                else if (prize.num >= 500)
                {
                    iconPrize = "Stack of Coins";
                }
                else
                {
                    iconPrize = "Pile of Coins";
                }
                namePrize = prize.num + " COINS";
                break;
            case SLOT_TYPE.WEAPON:
                // A random still-locked entry is unlocked and equipped through WinItem, its icon
                // is read from child 2 of child 1, and it is removed from the list so it cannot be
                // won twice. PrepareReward zeroes this slot's odds when the list is empty.
                var indWeapon = UnityEngine.Random.Range(0, MenuControl.menucontrol.weapon.Count);
                MenuControl.menucontrol.weapon[indWeapon].WinItem();
                iconPrize = MenuControl.menucontrol.weapon[indWeapon].transform.GetChild(1).GetChild(2).GetComponent<UISprite>().spriteName;
				stat.Add(prize.num);
                MenuControl.menucontrol.weapon.Remove(MenuControl.menucontrol.weapon[indWeapon]);
                break;
            case SLOT_TYPE.HAT:
                var indHat = UnityEngine.Random.Range(0, MenuControl.menucontrol.helmet.Count);
                
                MenuControl.menucontrol.helmet[indHat].WinItem();
                iconPrize = MenuControl.menucontrol.helmet[indHat].transform.GetChild(1).GetChild(2).GetComponent<UISprite>().spriteName;
                stat.Add(prize.num);
                MenuControl.menucontrol.helmet.Remove(MenuControl.menucontrol.helmet[indHat]);
                break;
        }

        // Item and protect-charm prizes leave namePrize empty, so the label is blank for them.
        MenuControl.menucontrol.LabelTrathuong.text = namePrize;
        sprIcon.spriteName = iconPrize;
        sprIcon.MakePixelPerfect();
        ShowTraThuong();
    }



    private void PrepareReward()
    {
        // tempWinRate is rebuilt from each slot's base winrate on every spin, so adjustments never
        // accumulate. Weapon and hat slots drop to 0 when no locked item of their kind remains,
        // and their base rate is collected in minus.
        minuscount = 0;
        minus = 0;
        foreach (var p in slots)
        {
            var numMax = 0;
            float minusRate = 0f;
            if (p.sType == SLOT_TYPE.COIN || p.sType == SLOT_TYPE.PROTECTCHARM)
            {
                p.tempWinRate = p.winrate;
                
                continue;
            }
            

            switch (p.sType)
            {
                case SLOT_TYPE.WEAPON:
                          if (MenuControl.menucontrol.weapon.Count == 0)
						  {
							  p.tempWinRate = 0f;
							  p.num = 0;
							  if (p.tempWinRate < p.winrate)
							  {
								  minuscount += 1;
								  minus += p.winrate;
							  }
						  }
						  else
                          {
						   	    p.tempWinRate = p.winrate;
                                p.num = numMax;
							  if (p.tempWinRate < p.winrate)
							  {
								  minuscount += 1;
								  minus += minusRate;
							  }
                          }
                    break;
                case SLOT_TYPE.HAT:
					   if (MenuControl.menucontrol.helmet.Count == 0)
						{
							p.tempWinRate = 0f;
							p.num = 0;
							if (p.tempWinRate < p.winrate)
							{
								minuscount += 1;
								minus += p.winrate;
							}
						}
						else
						{
						   	p.tempWinRate = p.winrate;
                            p.num = numMax;
							if (p.tempWinRate < p.winrate)
							{
								minuscount += 1;
								minus += minusRate;
							}
						}
                    break;
            }
        }
        // The collected rate is split in fifths onto each coin and protect-charm slot; for
        // example, a hat rate of 10 gives each such slot +2.
        var plusRate = minus / 5;
        foreach (var p in slots)
        {
            if (p.sType == SLOT_TYPE.COIN || p.sType == SLOT_TYPE.PROTECTCHARM)
                p.tempWinRate += plusRate;
        }
    }

    private SpinSlot getRandomPrize()
    {
        // The int overload rolls a whole number from 0 to 99. The loop adds each tempWinRate in
        // turn and picks the first slot whose running sum exceeds the roll, so with rates 40, 30
        // and 30 a roll of 55 picks the second slot. If the sum never exceeds the roll, slots[0]
        // is returned.
        float diceTotal = UnityEngine.Random.Range(0, 100);
        float diceMin = 0; 
        for (int i = 0; i < slots.Length; ++i)
        {
            diceMin += slots[i].tempWinRate;
            if (diceTotal < diceMin)
                return slots[i];
        }
        return slots[0];
    }

    private void ShowTraThuong()
    {
        MenuControl.menucontrol.PanelTraThuong.SetActive(true); 
        // The tween is reset before it plays, so the panel scales in from the start every time.
        MenuControl.menucontrol.PanelTraThuong.GetComponent<TweenScale>().ResetToBeginning(); 
        MenuControl.menucontrol.PanelTraThuong.GetComponent<TweenScale>().PlayForward(); 

        // Resetting to 0 makes BtnReward pay the spin's coin amount unless other code sets a
        // different value first.
        IDtrathuong = 0;
    }

    public void BtnReward()
    {
        // A value of 0 pays the spin and 5 pays a flat 400, while 1 and 6 hand off to menu and
        // player code; any other value only hides the panel.
        switch (IDtrathuong)
        {
            case 0:
                // Pays the last spin's slot amount. For item prizes, that amount was set to 0 in
                // PrepareReward.
                CoinManager.coinmanger.AddCoinForPrice(prizeTrathuong.num); 
                MenuControl.menucontrol.Replay();
                break;
            case 1:
                MenuControl.menucontrol.BtnClaimTrathuong();
                break;
            case 5:
                CoinManager.coinmanger.AddCoinForPrice(400); 
                MenuControl.menucontrol.Replay();
                break;
            case 6:
                PlayerControl.player.ShowPanelGameOver();
                break;
        }

        MenuControl.menucontrol.PanelTraThuong.SetActive(false);
    }
}
