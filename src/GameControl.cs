/*
 * Runs one gameplay scene: Awake picks the active player from saved prefs, then taps, key presses
 * or the auto mode become attacks on the front enemy of leftList or rightList. A light attack
 * either lowers that enemy's HP or counts as a miss, which stuns the player and resets missions
 * through ControlMissHit. In both cases the train and three background layers are tweened by
 * amounts taken from the enemy's distance or from baseDistance. Skill bars, the rage bar, the auto
 * timer, coin respawns and camera zoom each run as their own coroutine or UI update. Other scripts
 * reach this instance through the static gamecontrol field set in Awake, while the tween fields
 * are filled only in Start, so any movement call must come after Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameControl : MonoBehaviour
{
    /// <summary>
    /// Both arrays are indexed by the saved ChoosePlayer value in ControlCurrentChar: index 0 for
    /// value 0 and index 1 for any other value, so each needs at least two entries.
    /// </summary>
    public PlayerControl[] Player, PlayerInShop;
    /// <summary>
    /// The player that every input handler checks and commands; assigned in ControlCurrentChar,
    /// which runs from Awake.
    /// </summary>
    public PlayerControl CurrentPlayer;

    [Header("GameObj")]
    public GameObject PrefabCoin;
    public GameObject FillUltimate;
    public GameObject FillUltimate2;
    public GameObject FillUltimate3;
    /// <summary>
    /// Its width follows RageCount in ControlRageBar, and only while the chosen player is not index
    /// 1.
    /// </summary>
    public UI2DSprite RageBar;

    public GameObject UltimateBar;
    public GameObject BtnUltimateVIP;
    public Camera Camera;
    public TweenPosition TweenRageBar;
    public GameObject[] Blood;
    public TweenPosition[] PosBlood;
    public TweenAlpha[] AlphaBlood;
    public TweenScale[] ScaleBlood;
    public GameObject ParticleRageBar;

    /// <summary>
    /// Skill bars whose UISprite fillAmount gates Ultimate1 to Ultimate3: a skill fires only when
    /// its bar reads 1.
    /// </summary>
    public GameObject Fill1, Fill2, Fill3;

    [Header("Int")]
    public float baseDistance;
    public float baseSide;
    /// <summary>
    /// bonusPlayerVip is set to 2 for ChoosePlayer 1 and to 1 otherwise in ControlUltimateBar.
    /// </summary>
    public int Pointingame, bonusPlayerVip;
    /// <summary>
    /// Its parity picks the side where Coinspawn places the next coin.
    /// </summary>
    int coinCount;
    /// <summary>
    /// Raised by one per coin in TakeCoin; the combo label appears only from the second coin
    /// onward.
    /// </summary>
    public int comboCoin;
    public int xCoin;
    public int bonusPoint = 1;
    /// <summary>
    /// Seconds each skill bar takes to refill from empty, passed to CountdownUltimate as both
    /// target and duration.
    /// </summary>
    public float TimeUltimate, TimeUltimate2, TimeUltimate3;
    float CurrentTimeUltimate, CurrentTimeUltimate2, CurrentTimeUltimate3;
    public float timeRateQuickAction = 3;
    /// <summary>
    /// Ultimate needs at least 30. ControlRageBar draws 16 width units per point below that and a
    /// fixed 500 once 30 is reached.
    /// </summary>
    public float RageCount;
    public UILabel LabelBonusPoint;
    public UILabel TxtComboCoin;

    [Header("Bool")]
    public static bool isStart;
    /// <summary>
    /// Set true when a light attack lands on a hittable front enemy; nothing in this class sets
    /// them back to false.
    /// </summary>
    public bool clickRight;
    public bool clickLeft;

    [Header("Label")]
    public UILabel textPointingame;
    public UILabel txtShieldCountShop;
    public GameObject Particle;

    [Header("Tutorial")]
    public UILabel LabelTutorial;
    /// <summary>
    /// CheckTut is false while the tutorial is pending. ClickTut is set by the first light attack
    /// during it, and while UseHeavyTut is true both light attacks return at once.
    /// </summary>
    public bool CheckTut, ClickTut, UseHeavyTut;

    /// <summary>
    /// ShowTimeLeft counts it down once a second. It is written to the timeauto pref when auto is
    /// switched off, when it runs out and on quit, and 1800 is used whenever no positive saved
    /// value exists.
    /// </summary>
    public int timeauto; //đơn vị là s
    public UILabel LabelTimeAuto, LabelControlTimeAuto;
    public bool AutoMod;
    /// <summary>
    /// Holds the latest ShowTimeLeft coroutine. Each tick replaces it with the next one, so
    /// stopping this handle ends the whole chain.
    /// </summary>
    Coroutine CoroTimeAuto;

    [Header("List")]
    public List<AIControl> rightList = new List<AIControl>();
    public List<AIControl> rightBoomlist = new List<AIControl>();

    public List<AIControl> leftList = new List<AIControl>();
    public List<AIControl> leftBoomlist = new List<AIControl>();

    public GameObject Train;
    public GameObject Bg1;
    public GameObject Bg2;
    public GameObject Bg3;

    /// <summary>
    /// Fetched in Start. MoveHeavy and the click handlers rewrite their from and to values and then
    /// replay them.
    /// </summary>
    TweenPosition TrainPos;
    TweenPosition BG1Pos;
    TweenPosition BG2Pos;
    TweenPosition BG3Pos;
    public GameObject prefabKiemKhi;

    float rdDir;
    Vector3 vitrisinh;
    /// <summary>
    /// Negative x mirrors the sword spawned by ClickLeft so it faces left.
    /// </summary>
    Vector3 scale = new Vector3(-0.3f, 0.3f, 0);
    /// <summary>
    /// A static handle to the scene's instance; if several instances exist, the last Awake wins.
    /// </summary>
    public static GameControl gamecontrol = null;
    void Awake()
    {
        // Set in Awake so scripts that read GameControl.gamecontrol in their own Start already
        // find this instance.
        gamecontrol = this;
        ControlCurrentChar();



        // Any value other than 1, including the default 0 for a missing key, leaves CheckTut false
        // and keeps the tutorial on.
        if (PlayerPrefs.GetInt("CheckTut") == 1)
        {
            CheckTut = true;
        }
        else
        {
            CheckTut = false;
        }
    }
    void Start()
    {
        // Returns at once for ChoosePlayer 1, which uses the VIP button instead of the rage bar.
        ControlRageBar();

       



        // Each of the four objects must carry a TweenPosition, because every attack and MoveHeavy
        // writes to these fields without a null check.
        TrainPos = Train.GetComponent<TweenPosition>();
        BG1Pos = Bg1.GetComponent<TweenPosition>();
        BG2Pos = Bg2.GetComponent<TweenPosition>();
        BG3Pos = Bg3.GetComponent<TweenPosition>();
        ControlUltimateBar();

        Debug.Log(timeauto);
    }
    /// <summary>
    /// Switches between the rage-bar UI and the VIP UI. For the VIP player it also restores the
    /// auto state from the ControlAuto, AutoMod and timeauto prefs.
    /// </summary>
    public void ControlUltimateBar()
    {
        if (PlayerPrefs.GetInt("ChoosePlayer") == 1)
        {
            UltimateBar.SetActive(false);
            BtnUltimateVIP.SetActive(true);
            bonusPlayerVip = 2;

            Debug.Log(timeauto);
            LabelTimeAuto.gameObject.SetActive(true);
            LabelControlTimeAuto.gameObject.SetActive(true);
            // ControlAuto writes 2 when auto is switched on and 1 when it is switched off.
            // ShowTimeLeft also writes 1 when the time runs out.
            if (PlayerPrefs.GetInt("ControlAuto") == 2)
            {
                // ShowTimeLeft writes 1 to the AutoMod pref only once timeauto drops below zero,
                // marking the auto time as used up.
                if (PlayerPrefs.GetInt("AutoMod") != 1)
                {
                    AutoMod = true;
                    LabelControlTimeAuto.text = "AUTO : ON";
                    LabelControlTimeAuto.color = new Color32(51, 250, 39, 255);
                    if (PlayerPrefs.GetInt("timeauto") > 0)
                    {
                        timeauto = PlayerPrefs.GetInt("timeauto");
                    }
                    else
                    {
                        timeauto = 1800;
                    }
                }
                else
                {
                    AutoMod = false;
                }
                // The countdown is started whether AutoMod ended up true or false.
                CoroTimeAuto = StartCoroutine(ShowTimeLeft());
            }
            else
            {
                if (PlayerPrefs.GetInt("AutoMod") != 1)
                {
                    if (PlayerPrefs.GetInt("timeauto") > 0)
                    {
                        timeauto = PlayerPrefs.GetInt("timeauto");
                    }
                }
                else
                {
                    // Used-up auto time is shown as 00 : 00.
                    timeauto = 0;
                }

                // "[b]" is NGUI's bold tag. For example, 1800 seconds gives 30 and 0 and shows
                // "[b]30 : 00", and 125 gives "[b]02 : 05".
                int minutes = timeauto / 60;
                int seconds = timeauto % 60;
                LabelTimeAuto.text = "[b]" + minutes.ToString("00") + " : " + seconds.ToString("00");

                AutoMod = false;
                LabelControlTimeAuto.text = "AUTO : OFF";
                LabelControlTimeAuto.color = new Color32(47, 33, 37, 255);
            }
        }
        else
        {
            LabelTimeAuto.gameObject.SetActive(false);
            LabelControlTimeAuto.gameObject.SetActive(false);
            UltimateBar.SetActive(true);
            BtnUltimateVIP.SetActive(false);
            bonusPlayerVip = 1;
            AutoMod = false;
        }
    }
    /// <summary>
    /// Toggles auto play. Turning it off stops the countdown and saves the seconds left, so a later
    /// switch-on resumes from them. Turning it on is refused while timeauto is 0 or less, and then
    /// reloads timeauto from the pref or falls back to 1800.
    /// </summary>
    public void ControlAuto()
    {
        if (AutoMod)
        {
            AutoMod = false;
            // Resolves to the parameterless method of this class below, since MonoBehaviour has no
            // parameterless StopCoroutine.
            StopCoroutine();
            PlayerPrefs.SetInt("timeauto", timeauto);
            LabelControlTimeAuto.text = "AUTO : OFF";
            LabelControlTimeAuto.color = new Color32(47, 33, 37, 255);

            PlayerPrefs.SetInt("ControlAuto", 1);
        }
        else
        {
            if (timeauto <= 0)
                return;

            AutoMod = true;
            // Reads the saved value rather than the field, so the timer resumes from the last
            // saved seconds.
            if (PlayerPrefs.GetInt("timeauto") > 0)
            {
                timeauto = PlayerPrefs.GetInt("timeauto");
            }
            else
            {
                timeauto = 1800;
            }


            CoroTimeAuto = StartCoroutine(ShowTimeLeft());

            LabelControlTimeAuto.text = "AUTO : ON";
            LabelControlTimeAuto.color = new Color32(51, 250, 39, 255);


            PlayerPrefs.SetInt("ControlAuto", 2);
        }
    }
    /// <summary>
    /// Stopping the stored handle is enough: each tick starts its successor only after its own
    /// one-second wait, and stores that successor's handle here.
    /// </summary>
    public void StopCoroutine()
    {
        if (CoroTimeAuto != null)
        {
            StopCoroutine(CoroTimeAuto);
        }
    }
    /// <summary>
    /// Keyboard shortcuts: Space sets timeScale to 0, B sets it back to 1 and Z sets it to 0.2. D,
    /// G and J call Ultimate, ClickLeft and ClickRight. Auto runs every frame while AutoMod is
    /// true.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Time.timeScale = 0;
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            Time.timeScale = 1;

        }
        if (Input.GetKeyDown(KeyCode.Z))
        {
            Time.timeScale = 0.2f;
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            Ultimate();
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            ClickLeft();
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            ClickRight();
        }
        if (AutoMod)
        {
            Auto();
        }
    }
    /// <summary>
    /// Runs one tick, then starts a fresh copy of itself instead of looping. WaitForSeconds uses
    /// scaled time, so setting timeScale to 0 also halts the countdown. Example: at 1 the tick
    /// shows 00 : 00 and continues; the next tick reaches -1, switches auto off and saves -1.
    /// </summary>
    IEnumerator ShowTimeLeft()
    {
        yield return new WaitForSeconds(1);
        timeauto--;
        if (timeauto < 0)
        {
            AutoMod = false;
            PlayerPrefs.SetInt("AutoMod", 1);
            LabelControlTimeAuto.text = "AUTO : OFF";
            LabelControlTimeAuto.color = new Color32(47, 33, 37, 255);

            PlayerPrefs.SetInt("ControlAuto", 1);
            PlayerPrefs.SetInt("timeauto", timeauto);
        }
        else
        {
            int minutes = timeauto / 60;
            int seconds = timeauto % 60;
            LabelTimeAuto.text = "[b]" + minutes.ToString("00") + " : " + seconds.ToString("00");

            CoroTimeAuto = StartCoroutine(ShowTimeLeft());
        }
    }
    /// <summary>
    /// Keeps the remaining auto seconds across sessions.
    /// </summary>
    void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("timeauto", timeauto);
    }
    /// <summary>
    /// For each side, when the front enemy can be hit or Enoughdistance is true, it sends a light
    /// attack, or a heavy attack for Shield-type enemies. Both sides are checked in the same frame.
    /// </summary>
    void Auto()
    {
        if (leftList.Count > 0)
        {
            if (leftList[0].isCanGetHit || leftList[0].Enoughdistance)
            {
                if (leftList[0].AIType != AIControl.Type.Shield)
                {
                    ClickLeft();
                }
                else
                {
                    DragLeft();
                }
            }
        }
        if (rightList.Count > 0)
        {
            if (rightList[0].isCanGetHit || rightList[0].Enoughdistance)
            {
                if (rightList[0].AIType != AIControl.Type.Shield)
                {
                    ClickRight();
                }
                else
                {
                    DragRight();
                }
            }
        }
    }
    /// <summary>
    /// ChoosePlayer 0 activates index 0 of both arrays; any other value activates index 1 and hides
    /// index 0.
    /// </summary>
    public void ControlCurrentChar()
    {
        if (PlayerPrefs.GetInt("ChoosePlayer") == 0)
        {
            CurrentPlayer = Player[0];
            PlayerInShop[0].gameObject.SetActive(true);
            PlayerInShop[1].gameObject.SetActive(false);
            Player[0].gameObject.SetActive(true);
            Player[1].gameObject.SetActive(false);


        }
        else
        {
            CurrentPlayer = Player[1];
            PlayerInShop[0].gameObject.SetActive(false);
            PlayerInShop[1].gameObject.SetActive(true);
            Player[0].gameObject.SetActive(false);
            Player[1].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Random.Range with int arguments excludes the max. The blood index is therefore 0 or 1, and
    /// the target is a whole-number point with x from -6 to 5 and y from 0 to 2. All four blood
    /// arrays need at least two entries.
    /// </summary>
    public void HienBlood(float fromx,float fromy)
    {
        int random=Random.Range(0,2);
        Blood[random].SetActive(true);
        AlphaBlood[random].ResetToBeginning();
        PosBlood[random].ResetToBeginning();
        ScaleBlood[random].ResetToBeginning();
        AlphaBlood[random].PlayForward();
        float xx=Random.Range(-6,6);
        float yy=Random.Range(0,3);
        PosBlood[random].to=new Vector3(xx,yy);
        PosBlood[random].PlayForward();
        ScaleBlood[random].PlayForward();
    }
    /// <summary>
    /// Deletes every saved pref, including the tutorial flag, the chosen player and the auto time,
    /// then reloads the GamePlay scene.
    /// </summary>
    public void ResetData()
    {
        PlayerPrefs.DeleteAll();
        Application.LoadLevel("GamePlay");
    }
    //điều khiển xe tàu và nền chạy khi bắn player
    public void MoveHeavy(float x,float y)
    {
        // Starting from current positions lets each move continue from wherever the last tween
        // stopped. Parallax: for x = 10.2, the train moves 9.95 left and the backgrounds about
        // 3.29, 2 and 1. All four tweens share duration y.
        TrainPos.from = Train.transform.position;
        BG1Pos.from = Bg1.transform.position;
        BG2Pos.from = Bg2.transform.position;
        BG3Pos.from = Bg3.transform.position;
        TrainPos.to = new Vector3(Train.transform.position.x - (x - 0.25f), Train.transform.position.y, 0);
        BG1Pos.to = new Vector3(Bg1.transform.position.x - x / 3.1f, Bg1.transform.position.y, 0);
        BG2Pos.to = new Vector3(Bg2.transform.position.x - x / 5.1f, Bg2.transform.position.y, 0);
        BG3Pos.to = new Vector3(Bg3.transform.position.x - x / 10.2f, Bg3.transform.position.y, 0);
        TrainPos.duration = y;
        BG1Pos.duration = y;
        BG2Pos.duration = y;
        BG3Pos.duration = y;


        // ResetToBeginning before PlayForward restarts each tween from its new from value, even
        // when it had already finished.
        TrainPos.ResetToBeginning();
        TrainPos.PlayForward();

        BG1Pos.ResetToBeginning();
        BG1Pos.PlayForward();

        BG2Pos.ResetToBeginning();
        BG2Pos.PlayForward();

        BG3Pos.ResetToBeginning();
        BG3Pos.PlayForward();
    }
    /// <summary>
    /// Heavy attack to the right. It is ignored while the player is stunned, dead, already
    /// heavy-attacking, using an ultimate or flagged isCantHit. dir 0 is the same value ClickRight
    /// uses for the right side.
    /// </summary>
    public void DragRight()
    {
        if (CurrentPlayer.Stun)
        {
            return;
        }
        if (CurrentPlayer.isDie)
        {
            return;
        }
        if (CurrentPlayer.HeavyAtk)
        {
            return;
        }
        if (CurrentPlayer.UseUltimate)
        {
            return;
        }
        if (CurrentPlayer.isCantHit)
        {
            return;
        }

        CurrentPlayer.dir = 0;

        // Only a heavy attack completes the tutorial. It restores time, hides the label, clears
        // UseHeavyTut and saves CheckTut as 1 so later sessions skip it.
        if (CheckTut == false)
        {
            CheckTut = true;
            Time.timeScale = 1;
            LabelTutorial.gameObject.SetActive(false);
            UseHeavyTut = false;
            PlayerPrefs.SetInt("CheckTut",1);
        }

        CurrentPlayer.HeavyAttack();

        // Negative x scale mirrors the sprite to face right; the VIP player uses a smaller scale.
        if (CurrentPlayer.PlayerVip == false)
            CurrentPlayer.transform.localScale = new Vector3(-0.4f, 0.4f, 1);
        else
            CurrentPlayer.transform.localScale = new Vector3(-0.37f, 0.37f, 1);

        // With nobody on the right the heavy attack is a miss: it stuns the player, resets
        // missions through ControlMissHit and stores the current time in timeNext.
        if (rightList.Count > 0)
        {
            CurrentPlayer.isMissHit = false;
        }
        else
        {
            CurrentPlayer.Stun = true;
            CurrentPlayer.isMissHit = true;
            ControlMissHit();
            CurrentPlayer.timeNext = Time.time;
        }
    }
    /// <summary>
    /// Mirror of DragRight for the left side, using dir 1, positive x scale and leftList.
    /// </summary>
    public void DragLeft()
    {
        if (CurrentPlayer.Stun)
        {
            return;
        }
        if (CurrentPlayer.isDie)
        {
            return;
        }
        if (CurrentPlayer.HeavyAtk)
        {
            return;
        }
        if (CurrentPlayer.UseUltimate)
        {
            return;
        }
        if (CurrentPlayer.isCantHit)
        {
            return;
        }



        if (CheckTut == false)
        {
            CheckTut = true;
            Time.timeScale = 1;
            LabelTutorial.gameObject.SetActive(false);
            UseHeavyTut = false;
            PlayerPrefs.SetInt("CheckTut",1);
        }

        CurrentPlayer.HeavyAttack();
        CurrentPlayer.dir = 1;

		 if (CurrentPlayer.PlayerVip == false)
			CurrentPlayer.transform.localScale = new Vector3(0.4f, 0.4f, 1);
        else
            CurrentPlayer.transform.localScale = new Vector3(0.37f, 0.37f, 1);
       


        if (leftList.Count > 0)
        {
            CurrentPlayer.isMissHit = false;
        }
        else
        {
           
            CurrentPlayer.Stun = true;
            CurrentPlayer.isMissHit = true;
            ControlMissHit();
            CurrentPlayer.timeNext = Time.time;
        }

    }
    /// <summary>
    /// Light attack to the right. It has the same guards as the heavy attack plus UseHeavyTut. It
    /// first records the current positions as tween start points, then picks one of three cases:
    /// the TimeUltimate sword throw, an attack on the front enemy, or a swing at nobody.
    /// </summary>
    public void ClickRight()
    {
        if (CurrentPlayer.Stun)
        {
            return;
        }
        if (CurrentPlayer.isDie)
        {
            return;
        }
        if (CurrentPlayer.isCantHit)
        {
            return;
        }
        if (CurrentPlayer.HeavyAtk)
        {
            return;
        }
        if (CurrentPlayer.UseUltimate)
        {
            return;
        }
        if (UseHeavyTut)
        {
            return;
        }
        
        CurrentPlayer.dir = 0;
        TrainPos.from = Train.transform.position;
        BG1Pos.from = Bg1.transform.position;
        BG2Pos.from = Bg2.transform.position;
        BG3Pos.from = Bg3.transform.position;

        // During the tutorial a light attack only resumes time and hides the label; CheckTut stays
        // false until a heavy attack.
        if (CheckTut == false)
        {
            ClickTut = true;
            Time.timeScale = 1;
            LabelTutorial.gameObject.SetActive(false);
        }

        if (CurrentPlayer.PlayerVip == false)
            CurrentPlayer.transform.localScale = new Vector3(-0.4f, 0.4f, 1);
        else
            CurrentPlayer.transform.localScale = new Vector3(-0.36f, 0.36f, 1);

        // While TimeUltimate is on, each tap throws a prefabKiemKhi 2 units right and 1 up, tilted
        // by a whole number of degrees from -10 to 39. It is pushed right with force 500 and
        // destroyed after 0.7 s, and no new tween targets are set. The prefab needs a Rigidbody2D.
        if (CurrentPlayer.TimeUltimate)
        {
            rdDir = Random.Range(-10, 40);
            GameObject kiem = Instantiate(prefabKiemKhi, new Vector3(CurrentPlayer.transform.position.x + 2, CurrentPlayer.transform.position.y + 1, 0),
                Quaternion.Euler(new Vector3(0, 0, rdDir)));
            kiem.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 500);
            Destroy(kiem, 0.7f);
            
        }

        else if (rightList.Count > 0)
        {
            // The train stops short of the enemy. Example with distance 5: a normal hit moves it
            // 4.75; the third hit (atkCount 3) of IDtype 1 or 2 moves it 3; a VIP moves it 4 on
            // atkCount 4 and 3 otherwise. The backgrounds move distance minus 0.3, 0.5 and 0.7.
            if (rightList[0].isCanGetHit)
            {
                clickRight = true;

                if (CurrentPlayer.PlayerVip == false)
                {
                    if ((CurrentPlayer.IDtype == 1 && CurrentPlayer.atkCount == 3) || (CurrentPlayer.IDtype == 2 && CurrentPlayer.atkCount == 3))
                    {
                        TrainPos.to = new Vector3(Train.transform.position.x - (rightList[0].distance - 2f), Train.transform.position.y, 0);
                    }
                    else
                    {
                        TrainPos.to = new Vector3(Train.transform.position.x - (rightList[0].distance - 0.25f), Train.transform.position.y, 0);
                    }
                }
                else
                {
                    if (CurrentPlayer.atkCount == 4)
                    {
                        TrainPos.to = new Vector3(Train.transform.position.x - (rightList[0].distance - 1), Train.transform.position.y, 0);
                    }
                    else
                    {
                        TrainPos.to = new Vector3(Train.transform.position.x - (rightList[0].distance - 2), Train.transform.position.y, 0);
                    }
                }

                BG1Pos.to = new Vector3(Bg1.transform.position.x - (rightList[0].distance - 0.3f), Bg1.transform.position.y, 0);

                BG2Pos.to = new Vector3(Bg2.transform.position.x - (rightList[0].distance - 0.5f), Bg2.transform.position.y, 0);

                BG3Pos.to = new Vector3(Bg3.transform.position.x - (rightList[0].distance - 0.7f), Bg3.transform.position.y, 0);
                // Hitting a shielded enemy does no damage and counts as a miss.
                if (rightList[0].isShield == false)
                {
                    rightList[0].HP = rightList[0].HP - 1;
                    CurrentPlayer.isMissHit = false;
                }
                else
                {
                    CurrentPlayer.Stun = true;
                    CurrentPlayer.isMissHit = true;
                    ControlMissHit();
                    CurrentPlayer.timeNext = Time.time;
                }
            }
            else
            {
                // The front enemy is not yet hittable, so this is a miss and the move uses
                // baseDistance. Example with baseDistance 3: the train moves 2.75 and the
                // backgrounds 1, 0.6 and 0.3.
                CurrentPlayer.Stun = true;
                CurrentPlayer.isMissHit = true;
                ControlMissHit();
                CurrentPlayer.timeNext = Time.time;
                TrainPos.to = new Vector3(Train.transform.position.x - (baseDistance - 0.25f), Train.transform.position.y, 0);

                BG1Pos.to = new Vector3(Bg1.transform.position.x - baseDistance / 3, Bg1.transform.position.y, 0);

                BG2Pos.to = new Vector3(Bg2.transform.position.x - baseDistance / 5, Bg2.transform.position.y, 0);

                BG3Pos.to = new Vector3(Bg3.transform.position.x - baseDistance / 10, Bg3.transform.position.y, 0);
            }
        }
        else
        {
            // Nobody on this side. In a boss battle, CheckPlayerDie runs on the front enemy of the
            // right list, or else the left list, and the method returns before any tween or Attack
            // call.
            CurrentPlayer.Stun = true;
            CurrentPlayer.isMissHit = true;

            if (MissionManager.missionmanager.BattleBoss)
            {
                if (rightList.Count > 0)
                {
                    rightList[0].CheckPlayerDie();
                }
                else if (leftList.Count > 0)
                {
                    leftList[0].CheckPlayerDie();
                }
                return;
            }
            ControlMissHit();
            CurrentPlayer.timeNext = Time.time;
            TrainPos.to = new Vector3(Train.transform.position.x - (baseDistance - 0.25f), Train.transform.position.y, 0);

            BG1Pos.to = new Vector3(Bg1.transform.position.x - baseDistance / 3, Bg1.transform.position.y, 0);

            BG2Pos.to = new Vector3(Bg2.transform.position.x - baseDistance / 5, Bg2.transform.position.y, 0);

            BG3Pos.to = new Vector3(Bg3.transform.position.x - baseDistance / 10, Bg3.transform.position.y, 0);
        }
        // Every case except the boss-battle return ends here, replaying all four tweens and
        // starting the player's attack.
        TrainPos.ResetToBeginning();
        TrainPos.PlayForward();
        CurrentPlayer.Attack();
        


        BG1Pos.ResetToBeginning();
        BG1Pos.PlayForward();

        BG2Pos.ResetToBeginning();
        BG2Pos.PlayForward();

        BG3Pos.ResetToBeginning();
        BG3Pos.PlayForward();

    }
    /// <summary>
    /// Mirror of ClickRight for the left side: targets add the distance instead of subtracting it,
    /// and leftList replaces rightList.
    /// </summary>
    public void ClickLeft()
    {

        if (CurrentPlayer.Stun)
        {
            return;
        }
        if (CurrentPlayer.isDie)
        {
            return;
        }
        if (CurrentPlayer.isCantHit)
        {
            return;
        }
        if (CurrentPlayer.HeavyAtk)
        {
            return;
        }
        if (CurrentPlayer.UseUltimate)
        {
            return;
        }
        if (UseHeavyTut)
        {
            return;
        }
        TrainPos.from = Train.transform.position;
        BG1Pos.from = Bg1.transform.position;
        BG2Pos.from = Bg2.transform.position;
        BG3Pos.from = Bg3.transform.position;


        if (CheckTut == false)
        {
            Time.timeScale = 1;
            LabelTutorial.gameObject.SetActive(false);
            ClickTut = true;
        }


        if (CurrentPlayer.PlayerVip == false)
            CurrentPlayer.transform.localScale = new Vector3(0.4f, 0.4f, 1);
		else
			CurrentPlayer.transform.localScale = new Vector3(0.36f,0.36f, 1);
        if (CurrentPlayer.TimeUltimate)
        {
            // Left throws tilt from -40 to 9 degrees, are flipped by the mirrored scale and are
            // pushed left.
            rdDir = Random.Range(-40, 10);
            GameObject kiem = Instantiate(prefabKiemKhi, new Vector3(CurrentPlayer.transform.position.x - 2, CurrentPlayer.transform.position.y + 1, 0),
                Quaternion.Euler(new Vector3(0, 0, rdDir)));
            kiem.transform.localScale = scale;
            kiem.GetComponent<Rigidbody2D>().AddForce(Vector2.left * 500);
            Destroy(kiem, 0.7f);
            
        }

        else if (leftList.Count > 0)
        {
            if (leftList[0].isCanGetHit)
            {
                clickLeft = true;
                if (CurrentPlayer.PlayerVip == false)
                {
                    if ((CurrentPlayer.IDtype == 1 && CurrentPlayer.atkCount == 3) || (CurrentPlayer.IDtype == 2 && CurrentPlayer.atkCount == 3))
                    {
                        // Same stop-short rule as the right side, but moving the train right,
                        // toward an enemy on the left.
                        TrainPos.to = new Vector3(Train.transform.position.x + (leftList[0].distance - 2f), Train.transform.position.y, 0);
                    }
                    else
                    {
                        TrainPos.to = new Vector3(Train.transform.position.x + (leftList[0].distance - 0.25f), Train.transform.position.y, 0);
                    }
                }
                else
                {
                    if (CurrentPlayer.atkCount == 4)
                    {
                        TrainPos.to = new Vector3(Train.transform.position.x + (leftList[0].distance - 1), Train.transform.position.y, 0);
                    }
                    else
                    {
                        TrainPos.to = new Vector3(Train.transform.position.x + (leftList[0].distance - 2), Train.transform.position.y, 0);
                    }
                }

                BG1Pos.to = new Vector3(Bg1.transform.position.x + (leftList[0].distance - 0.3f), Bg1.transform.position.y, 0);

                BG2Pos.to = new Vector3(Bg2.transform.position.x + (leftList[0].distance - 0.5f), Bg2.transform.position.y, 0);

                BG3Pos.to = new Vector3(Bg3.transform.position.x + (leftList[0].distance - 0.7f), Bg3.transform.position.y, 0);


                if (leftList[0].isShield == false)
                {
                    leftList[0].HP = leftList[0].HP - 1;
                    CurrentPlayer.isMissHit = false;
                }
                else
                {
                    CurrentPlayer.Stun = true;
                    CurrentPlayer.isMissHit = true;
                    ControlMissHit();
                    CurrentPlayer.timeNext = Time.time;
                }

            }
            else
            {
                CurrentPlayer.Stun = true;
                CurrentPlayer.isMissHit = true;
                ControlMissHit();
                CurrentPlayer.timeNext = Time.time;

                // Same baseDistance parallax as a right-side miss, in the opposite direction.
                TrainPos.to = new Vector3(Train.transform.position.x + (baseDistance - 0.25f), Train.transform.position.y, 0);

                BG1Pos.to = new Vector3(Bg1.transform.position.x + baseDistance / 3, Bg1.transform.position.y, 0);
                BG2Pos.to = new Vector3(Bg2.transform.position.x + baseDistance / 5, Bg2.transform.position.y, 0);

                BG3Pos.to = new Vector3(Bg3.transform.position.x + baseDistance / 10, Bg3.transform.position.y, 0);
            }
        }
        else
        {
            CurrentPlayer.Stun = true;
            CurrentPlayer.isMissHit = true;

            // Same boss-battle handling as ClickRight: the death check runs and the method leaves
            // without moving anything.
            if (MissionManager.missionmanager.BattleBoss)
            {
                if (rightList.Count > 0)
                {
                    rightList[0].CheckPlayerDie();
                }
                else if (leftList.Count > 0)
                {
                    leftList[0].CheckPlayerDie();
                }
                return;
            }

            ControlMissHit();
            CurrentPlayer.timeNext = Time.time;
            TrainPos.to = new Vector3(Train.transform.position.x + (baseDistance - 0.25f), Train.transform.position.y, 0);

            BG1Pos.to = new Vector3(Bg1.transform.position.x + (baseDistance / 3), Bg1.transform.position.y, 0);
            BG2Pos.to = new Vector3(Bg2.transform.position.x + (baseDistance / 5), Bg2.transform.position.y, 0);

            BG3Pos.to = new Vector3(Bg3.transform.position.x + (baseDistance / 10), Bg3.transform.position.y, 0);
        }
        CurrentPlayer.Attack();
        TrainPos.ResetToBeginning();
        TrainPos.PlayForward();

        BG1Pos.ResetToBeginning();
        BG1Pos.PlayForward();

        BG2Pos.ResetToBeginning();
        BG2Pos.PlayForward();

        BG3Pos.ResetToBeginning();
        BG3Pos.PlayForward();
    }
    /// <summary>
    /// Rage ultimate: it needs RageCount of at least 30 and is ignored while the player is stunned
    /// or dead.
    /// </summary>
    public void Ultimate()
    {
        if (CurrentPlayer.Stun)
        {
            return;
        }
        if (CurrentPlayer.isDie)
        {
            return;
        }
        if (RageCount < 30)
        {
            return;
        }

        CurrentPlayer.UltimateAtk();
    }
    public void CoroUltimate()
    {
        // All three skill bars start filling at the same moment. Each is lerped toward its own
        // TimeUltimate and divided by it, so it is full once that time has run.
        StartCoroutine(CountdownUltimate(0, TimeUltimate, TimeUltimate, Fill1));
        StartCoroutine(CountdownUltimate(0, TimeUltimate2, TimeUltimate2, Fill2));
        StartCoroutine(CountdownUltimate(0, TimeUltimate3, TimeUltimate3, Fill3));
    }
    /// <summary>
    /// Fires skill 1 only when its bar is full. It then empties the bar and starts a refill lasting
    /// TimeUltimate seconds; Ultimate2 and Ultimate3 follow the same pattern with their own bars.
    /// </summary>
    public void Ultimate1()
    {
        if (CurrentPlayer.Stun)
        {
            return;
        }
        if (CurrentPlayer.isDie)
        {
            return;
        }
        if (Fill1.GetComponent<UISprite>().fillAmount < 1f)
        {
            return;
        }

        CurrentPlayer.Ultimate(1);
        Fill1.GetComponent<UISprite>().fillAmount = 0;
        StartCoroutine(CountdownUltimate(0, TimeUltimate, TimeUltimate, Fill1));
    }
    public void Ultimate2()
    {
        if (CurrentPlayer.Stun)
        {
            return;
        }
        if (CurrentPlayer.isDie)
        {
            return;
        }

        if (Fill2.GetComponent<UISprite>().fillAmount < 1f)
        {
            return;
        }
        CurrentPlayer.Ultimate(2);
        Fill2.GetComponent<UISprite>().fillAmount = 0;
        StartCoroutine(CountdownUltimate(0, TimeUltimate2, TimeUltimate2, Fill2));
    }
    public void Ultimate3()
    {
        if (CurrentPlayer.Stun)
        {
            return;
        }
        if (CurrentPlayer.isDie)
        {
            return;
        }
        if (Fill3.GetComponent<UISprite>().fillAmount < 1f)
        {
            return;
        }
        CurrentPlayer.Ultimate(3);
        Fill3.GetComponent<UISprite>().fillAmount = 0;
        StartCoroutine(CountdownUltimate(0, TimeUltimate3, TimeUltimate3, Fill3));
    }
    /// <summary>
    /// Reuses the single PrefabCoin object. After the delay it reactivates the coin, reruns
    /// ControlCoin.Start and places it on the positive-x side when coinCount is even and the
    /// negative side when odd. With i from 0 to 9, only i == 1 (one time in ten) makes a super coin
    /// worth 5; all others are worth 2.
    /// </summary>
    IEnumerator Coinspawn(float timesinh)
    {
        yield return new WaitForSeconds(timesinh);

        int i = Random.Range(0, 10);

        PrefabCoin.SetActive(true);
        PrefabCoin.GetComponent<ControlCoin>().Start();
        if (coinCount % 2 == 0)
        {
            vitrisinh = new Vector3(Random.Range(6, 9), -1.2f, 0);
        }
        else
        {
            vitrisinh = new Vector3(Random.Range(-6, -9), -1.2f, 0);
        }
        PrefabCoin.transform.position = vitrisinh;
        coinCount++;

        if (i == 1)
        {
            PrefabCoin.GetComponent<ControlCoin>().intCoin = 5;
            PrefabCoin.GetComponent<ControlCoin>().superCoin = true;
            PrefabCoin.GetComponent<ControlCoin>().ParticleSuperCoin.SetActive(true);
        }
        else
        {
            PrefabCoin.GetComponent<ControlCoin>().intCoin = 2;
            PrefabCoin.GetComponent<ControlCoin>().superCoin = false;
            PrefabCoin.GetComponent<ControlCoin>().ParticleSuperCoin.SetActive(false);
        }
    }
    /// <summary>
    /// The combo label and the mission call begin at the second coin. The coin is hidden and
    /// respawns half a second later; nothing in this class sets comboCoin back to 0.
    /// </summary>
    public void TakeCoin()
    {
        comboCoin++;
        if (comboCoin >= 2)
        {
            TxtComboCoin.text = "Combo " + comboCoin;
            TxtComboCoin.gameObject.SetActive(true);
            MissionManager.missionmanager.CollectComboCoin();
        }
        PrefabCoin.SetActive(false);
        StartCoroutine(Coinspawn(0.5f));
    }
    /// <summary>
    /// The first coin appears 4 seconds after this call; later ones come from TakeCoin after 0.5 s.
    /// </summary>
    public void ShowCoin()
    {
        StartCoroutine(Coinspawn(4f));
    }
    /// <summary>
    /// The loop makes at most 100 waits of TimeCoro / 100. Each one lerps by the elapsed fraction,
    /// which Mathf.Lerp clamps to 1. Once time is up, the remaining passes skip the wait and
    /// rewrite the same fill. Example: TimeCoro 10 gives value 5 and fill 0.5 after about 5 s, and
    /// fill 1 at 10 s.
    /// </summary>
    IEnumerator CountdownUltimate(float from, float to, float TimeCoro, GameObject Fill)
    {
        float timeStart = Time.time;
        float value = 0;
        for (int i = 0; i < 100; i++)
        {
            if (Time.time - timeStart < TimeCoro)
            {
                yield return new WaitForSeconds(TimeCoro / 100);
                value = Mathf.Lerp(from, to, (Time.time - timeStart) / TimeCoro);
            }

            Fill.GetComponent<UISprite>().fillAmount = (value / TimeCoro);
        }
    }
    /// <summary>
    /// Hidden at 0. Below 30 the width is 16 per point, so RageCount 10 gives 160. At 30 or more it
    /// jumps from the 480 it would reach to a fixed 500 and shows the particle.
    /// </summary>
    public void ControlRageBar()
    {
        if (PlayerPrefs.GetInt("ChoosePlayer") == 1)
        {
            return;
        }

        if (RageCount == 0)
        {
            RageBar.gameObject.SetActive(false);
        }
        else
        {
            RageBar.gameObject.SetActive(true);
            if (RageCount >= 30)
            {
                RageBar.width = 500;
                ParticleRageBar.SetActive(true);
            }
            else
            {
                RageBar.width = (int)(16 * RageCount);
                ParticleRageBar.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Zooms the orthographic camera from one size to another over time seconds, in the same
    /// 100-step way as CountdownUltimate.
    /// </summary>
    public void CameraFollow(float from, float to, float time)
    {
        StartCoroutine(CoroCameraFollow(from, to, time));
    }
    /// <summary>
    /// Example: from 5 to 6 over 1 s waits 0.01 s per step, and the size is about 5.5 halfway
    /// through. The size is first written after the first wait.
    /// </summary>
    IEnumerator CoroCameraFollow(float from, float to, float time)
    {
        float timeStart = Time.time;
        float value = 0;
        for (int i = 0; i < 100; i++)
        {
            if (Time.time - timeStart < time)
            {
                yield return new WaitForSeconds(time / 100);
                value = Mathf.Lerp(from, to, (Time.time - timeStart) / time);
            }

            Camera.orthographicSize = value;
        }
    }
    /// <summary>
    /// Freezes every listed enemy by disabling its script and its anim component; the lists
    /// themselves are left as they are.
    /// </summary>
    public void ControlEndgame()
    {
        foreach (AIControl qn in rightList)
        {
            qn.enabled = false;
            qn.anim.enabled = false;
        }

        foreach (AIControl ql in leftList)
        {
            ql.enabled = false;
            ql.anim.enabled = false;
        }
    }
    /// <summary>
    /// Called on every miss. For each entry with id 6 whose Soluonghientai is still below
    /// TargetValue, the count goes back to 0, while completed entries keep theirs. Every mission is
    /// then rechecked.
    /// </summary>
    public void ControlMissHit()
    {
        foreach (Nhiemvu nv in MissionManager.missionmanager.nhiemvu)
        {
            if (nv.id == 6)
            {
                if (nv.Soluonghientai < nv.TargetValue)
                {
                    nv.Soluonghientai = 0;
                }
            }
        }
        foreach (Mission mis in MissionManager.missionmanager.mission)
        {
            mis.CheckMission();
        }
    }
    /// <summary>
    /// Picks animation state Impact1, Impact2 or Impact3 (the int range excludes 4) on a new copy
    /// of Particle, and destroys that copy after time seconds.
    /// </summary>
    public void CreatParticle(Vector3 position, float time,Vector3 Localscale)
    {
        int i=Random.Range(1,4);
        var ins = Instantiate(Particle, position, Quaternion.identity);
        ins.transform.GetComponent<Animator>().Play("Impact"+i);
        Destroy(ins.gameObject, time);
        ins.transform.localScale=Localscale;
    }
}
