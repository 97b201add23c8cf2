/*
 * Tracks the missions of the current level and their progress. Each Nhiemvu slot holds one
 * mission's data, filled in by its Mission, and its progress is stored in PlayerPrefs under the
 * name of its Type. Gameplay events such as kills, deaths, points, coins, heavy attacks,
 * ultimates, charms and unlocks walk every slot and pick the ones whose type and id match. They
 * raise that progress, mostly capped at the target, and then every Mission rechecks and redraws
 * its label. Once all three slots are complete the level advances, and every fifth level becomes a
 * boss battle in which the event methods track nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SimpleJSON;

public class MissionManager : MonoBehaviour {
    public int idWeapon;
    public string TextWeapon;
    /// <summary>
    /// Set in Awake; the event methods read BattleBoss through this reference.
    /// </summary>
    public static MissionManager missionmanager;
    public Mission[] mission;
    /// <summary>
    /// One record per Mission slot, indexed by Mission.id - 1 and shared with those Mission
    /// components.
    /// </summary>
    public Nhiemvu[] nhiemvu;
    public int MissionCompleted;
    /// <summary>
    /// Zero-based level saved under "levelMission"; labels show it plus one, and it selects the
    /// level array in MissionData.
    /// </summary>
    public int LevelMission;
    public UILabel[] _levelMission;
    public GameObject MissionIngameTop;
    public bool BattleBoss;
    public UILabel LabelBossBattle;
    PlayerControl Player;
    [Header("String Mission")]
    string Kill;
    string Enemies;
    string Enemiesin1game;
    string in1game;
    string UseUltimatetokill;
    string UseUltimatestring;
    string Reach;
    string Score;
    string PickUp;
    string BeingKilledBy;
    string Collect;
    string Perform;
    string Unlock;
    string withoutmiss;
    string  time;
    string Coin;
    string SuperCoin;
    string poinwithcollectingcoin;
    string ultimatetokill;
    string poin;
    string poinintotal;
    string surviver;
    string Die;
    string heavyattack;
    string poinusing;
    string helmet;
    string weapon;
    string Use;
    string scoremultiplier;
    string combocoins;
    string Ultimate;
    string brawler;
    string trickter;
    string meatball;
    string shielder;
    /// <summary>
    /// idenemy, idweapon and sideconsecutive are loaded here, then replaced per level in
    /// CreateMission with one of the enemy, weapon or side strings.
    /// </summary>
    string idenemy;
    string idweapon;
    string shield;
    string longsword;
    string spear;
    string sword;
    string with;
    string inleftside;
    string inrightside;
   
    string sideconsecutive;


    public void ChangeLanguage()
    {
        // Every entry of the Language array writes to the same fields, so when it holds several
        // entries the last one's strings remain.
        JSONArray Text = MultiLanguage.multiLanguage.usinglanguage["Language"].AsArray;
        foreach (JSONNode _Language in Text)
        {
            Kill = _Language["Kill"].Value;
            Enemies = _Language["Enemies"].Value;
            Enemiesin1game = _Language["Enemiesin1game"].Value;
            in1game = _Language["in1game"].Value;
            UseUltimatetokill = _Language["UseUltimatetokill"].Value;
            UseUltimatestring = _Language["UseUltimatestring"].Value;
            Reach = _Language["Reach"].Value;
            Score = _Language["Score"].Value;
            PickUp = _Language["PickUp"].Value;
            BeingKilledBy = _Language["BeingKilledBy"].Value;
            Collect = _Language["Collect"].Value;
            Perform = _Language["Perform"].Value;
            Unlock = _Language["Unlock"].Value;
            withoutmiss = _Language["withoutmiss"].Value;
            time = _Language["time"].Value;
            Coin = _Language["Coin"].Value;
            SuperCoin = _Language["SuperCoin"].Value;
            poinwithcollectingcoin = _Language["poinwithcollectingcoin"].Value;
            ultimatetokill = _Language["ultimatetokill"].Value;
            poin =_Language["poin"].Value;
            poinintotal = _Language["poinintotal"].Value;
            surviver= _Language["surviver"].Value;
            Die = _Language["Die"].Value;
            heavyattack = _Language["heavyattack"].Value;
            poinusing = _Language["poinusing"].Value;
            helmet= _Language["helmet"].Value;
            weapon= _Language["weapon"].Value; 
            Use= _Language["Use"].Value;
            scoremultiplier = _Language["scoremultiplier"].Value;
            combocoins = _Language["combocoins"].Value;
            Ultimate = _Language["Ultimate"].Value;
            brawler = _Language["brawler"].Value; 
            trickter = _Language["trickter"].Value;
            meatball = _Language["meatball"].Value;
            shielder = _Language["shielder"].Value;
            idenemy =_Language["idenemy"].Value; 
            idweapon =_Language["idweapon"].Value; 
            shield = _Language["shield"].Value;
            longsword = _Language["longsword"].Value;
            spear =_Language["spear"].Value;
            sword = _Language["sword"].Value;
            with = _Language["with"].Value;
            inleftside = _Language["inleftside"].Value;
            inrightside = _Language["inrightside"].Value;
            sideconsecutive =_Language["sideconsecutive"].Value;
        }

    }
    void Awake()
    {
        missionmanager = this;
        // Read in Awake so each Mission's Start, which loads missions with this value, sees the
        // saved level.
        LevelMission = PlayerPrefs.GetInt("levelMission");
    }
    // Start is called before the first frame update
    void Start()
    {       
        Player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl>();
        // The delayed calls keep the order: strings load at 0.1 s, then at 0.2 s every slot is
        // reloaded and its label rebuilt with them. Labels drawn in each Mission's Start before
        // that are built before the strings are loaded.
        Invoke("ChangeLanguage", 0.1f);
        Invoke("CheckLevelMission", 0.2f);
        // The flag is written by CheckMissionComplete on reaching a level divisible by 5 and
        // removed by PlayerDie after the boss game.
        if (PlayerPrefs.GetInt("BattleBoss") == 1)
        {
            BattleBoss = true;
        }
        else
        {
            BattleBoss = false;
        }

        if (BattleBoss == true)
        {
            // In a boss game the mission banner is hidden by scaling it to zero, the boss label is
            // shown and the player has one HP. Otherwise VIP players get 7 HP and others get 3.
            MissionIngameTop.transform.localScale = Vector3.zero;
            LabelBossBattle.gameObject.SetActive(true);
            Player.HP = 1;
        }
        else
        {
            MissionIngameTop.transform.localScale = Vector3.one;
            LabelBossBattle.gameObject.SetActive(false);
            if (Player.PlayerVip == true)
            {
                Player.HP = 7;
            }            
            else
            {
                Player.HP = 3;
            }
               
      
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Q skips a level: it saves the next level and reloads the GamePlay scene, whose Awake
        // reads it back.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            LevelMission++;
            PlayerPrefs.SetInt("levelMission", LevelMission);
            Application.LoadLevel("GamePlay");
        }
    }
    public void CreateMission(int _id, float _soluong, float _SLhoanthanh,UILabel _Textnhiemvu)
    {
        // The clamp affects only the shown percentage, never the stored value; for example 25
        // against a target of 20 shows as 100%.
        if(_SLhoanthanh > _soluong)
        {
            _SLhoanthanh = _soluong;
        }
        // Each case builds the label from localized pieces, the target and a truncated percentage.
        // For example 7 of 20 gives (int)(0.35 * 100) = 35%, and 2 of 3 gives 66%. Ids without a
        // case leave the label unchanged.
        switch (_id)
        {         
            case 1:               
                _Textnhiemvu.text = Kill+" " + _soluong+" "+Enemies+" ( "+ (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 2:
                _Textnhiemvu.text = Kill + " " + _soluong + " " + Enemies+" "+ in1game + " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 3:
                // The enemy name depends on the level; at levels not listed, idenemy keeps
                // whatever value it held before.
                if (LevelMission == 24)
                {
                    idenemy = brawler;
                }  
                else if (LevelMission == 7 || LevelMission == 35)
                {
                    idenemy = trickter;
                }  
                else if (LevelMission == 8 || LevelMission == 32)
                {
                    idenemy = meatball;
                }    
                else if (LevelMission == 23)
                {
                    idenemy = shielder;
                }    
                else if (LevelMission == 33)
                {
                    idenemy = meatball;
                }   
               
                 _Textnhiemvu.text = Kill + " " + _soluong + " " + idenemy+"  ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 4:
                // The weapon name is chosen by level; other levels reuse the previous idweapon.
                if (LevelMission == 9)
                {
                    idweapon = sword;
                }
                else if (LevelMission == 15)
                {
                    idweapon =longsword;
                }
                else if (LevelMission == 26)
                {
                    idweapon = spear;
                }
                _Textnhiemvu.text = Kill + " " + _soluong + " " + Enemies+" "+with+" "+idweapon+" ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 5:
                _Textnhiemvu.text = UseUltimatetokill + " " + _soluong + " " + Enemies+ " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 6:
                _Textnhiemvu.text = Kill + " " + _soluong + " " + Enemies + " "+withoutmiss+" ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 7:
                // Side text by level. These are the same level groups KillEnemy uses when it
                // counts id 7 kills with Side true (8, 25, 39) or Side false (20, 30, 36).
                if (LevelMission == 8 || LevelMission == 25 || LevelMission == 39)
                {
                    sideconsecutive = inrightside ;
                }
                else if(LevelMission==20 || LevelMission==30 || LevelMission==36)
                {
                    sideconsecutive = inleftside;
                }
                 
                _Textnhiemvu.text = Kill + " " + _soluong + " " + Enemies+" "+ sideconsecutive + " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 8:
                // idweapon here is whatever the last weapon case or language load left in it.
                _Textnhiemvu.text =Use+" "+idweapon+" "+ultimatetokill+ _soluong+ " "+ Enemies+" ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 9:
                if (LevelMission == 4)
                {
                    idenemy = brawler;
                }
                else if (LevelMission == 23)
                {
                    idenemy = meatball;
                }
                else if (LevelMission == 27)
                {
                    idenemy = trickter;
                }
                _Textnhiemvu.text = Kill + " " + _soluong + " " + idenemy + " " + in1game + " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 10:
                _Textnhiemvu.text = Kill + " " + _soluong + " " + Enemies + "  while using QUICK ACTION ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 11:
                if (LevelMission == 11)
                {
                    idenemy = brawler;
                }
                else if (LevelMission == 28)
                {
                    idenemy = meatball;
                }
                else if (LevelMission == 29)
                {
                    idenemy = shielder;
                }
                else if (LevelMission == 30)
                {
                    idenemy = trickter;
                }
                _Textnhiemvu.text = BeingKilledBy + " " + idenemy + "  ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 12:
                _Textnhiemvu.text = UseUltimatestring + " " + _soluong + " " + time + " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 13:
                _Textnhiemvu.text = Kill + " " + _soluong + " " + Enemies + "  in xxx seconds ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 14:
                if (LevelMission == 10)
                {
                    idenemy = trickter;
                    idweapon = sword;
                }
                else if (LevelMission == 17)
                {
                    idenemy = brawler;
                    idweapon = longsword;
                }
                else if (LevelMission == 21)
                {
                    idenemy = meatball;
                    idweapon = spear;
                }
                else if (LevelMission == 31)
                {
                    idenemy = brawler;
                    idweapon = sword;
                }
                _Textnhiemvu.text = Kill + " " + _soluong + " " + idenemy + " " + with + " " + idweapon + " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 15:
                _Textnhiemvu.text = Reach + " " + _soluong + " " + poinwithcollectingcoin + " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 16:
                _Textnhiemvu.text = Score + " " + _soluong + " " + poin + " " + in1game + " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 17:
                _Textnhiemvu.text = Score + " " + _soluong +" "+poinintotal+" ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 18:
                // The weapon pickup label has no count or percentage; TextWeapon is shown as it
                // is.
                _Textnhiemvu.text = PickUp + " " + TextWeapon;
                break;
            case 19:
                _Textnhiemvu.text = Collect + " " + _soluong + " " + Coin + " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 20:
                _Textnhiemvu.text = Collect + " " + _soluong + " " + SuperCoin + " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 21:
                _Textnhiemvu.text = Collect + " " + _soluong + " " + Coin + " " + in1game + " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 22:
                // For survival missions the target is a time in seconds.
                _Textnhiemvu.text = surviver + " " + _soluong + " s ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 23:
                _Textnhiemvu.text = Die + " " + _soluong + " " + time + " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 24:
                _Textnhiemvu.text = Perform + " " + _soluong + " " + heavyattack + " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 25:
                _Textnhiemvu.text = Perform + " " + _soluong + " " + heavyattack + " " + in1game + " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 27:
                _Textnhiemvu.text = UseUltimatestring + " " + _soluong + " " + time +" " + in1game + " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 28:
                _Textnhiemvu.text = Use+" protective charm " + _soluong + " " + time + " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 29:
                _Textnhiemvu.text = Reach + " " + _soluong + " " + combocoins + " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 30:
                _Textnhiemvu.text = Unlock+" " + _soluong + " " + helmet + " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 32:
                if (LevelMission == 13)
                {
                    idweapon = shield;
                }    
                else if (LevelMission == 22)
                {
                    idweapon = longsword;
                }    
                else if (LevelMission == 34)
                {
                    idweapon = spear;
                }
                _Textnhiemvu.text = Use+" " +idweapon+"  "+ Ultimate + " " + _soluong + " "+time+" ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 33:
                _Textnhiemvu.text = Score+" " + _soluong + " "+poinusing+" "+ scoremultiplier + "  ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 36:
                _Textnhiemvu.text = Reach + " " + _soluong + " " + poinusing + " "+heavyattack+" ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 37:
                if (LevelMission == 30)
                {
                    idweapon = longsword;
                }    
                else if (LevelMission == 35)
                {
                    idweapon = sword;
                }                   
                _Textnhiemvu.text = Perform+" " + idweapon + " " + _soluong + " " + heavyattack + " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 38:
                _Textnhiemvu.text = Collect + " " + _soluong + " " + SuperCoin +" "+in1game+" ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 39:
                if (LevelMission == 20)
                {
                    idenemy = trickter;
                }    
                else if (LevelMission == 22)
                {
                    idenemy = brawler;
                }    
                _Textnhiemvu.text =UseUltimatetokill+" "+ _soluong + " " + idenemy+ " ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
            case 40:
                _Textnhiemvu.text = Unlock + " " + _soluong + " " + weapon +" ( " + (int)((_SLhoanthanh / _soluong) * 100) + "% )";
                break;
        }    
        
        
    }

    /// <summary>
    /// Handles one kill. Side gives the enemy's side and UltimateSkill whether the ultimate dealt
    /// the kill. Only type 1 slots are considered, at most one branch of the id chain applies to
    /// each slot, and id 7 is checked separately after the chain.
    /// </summary>
    public void KillEnemy(int IDenemy,int IDWeapon,bool UltimateSkill,bool Side)
    {

        if (missionmanager.BattleBoss == true)
        {
            return;
        }
        //Perform consecutive kills in the same side
        
        foreach(Nhiemvu _nhiemvu in nhiemvu)
        {
            //Get all mission type 1
            if (_nhiemvu.type == 1)
            {
                if (_nhiemvu.id == 1)
                {
                    _nhiemvu.in1game = false;
                    // The below-target check stops counting at the target, so the stored progress
                    // is not raised past it here.
                    if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                    {
                        _nhiemvu.Soluonghientai++;
                    }
                    // Every Mission is rechecked, not only the one for this slot, so all labels
                    // and completion flags refresh.
                    foreach (Mission _mission in mission)
                    {
                        _mission.CheckMission();
                    }
                }
                else if (_nhiemvu.id == 3 && _nhiemvu.IDdieukien == IDenemy)
                {
                    _nhiemvu.in1game = false;
                    if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                    {
                        _nhiemvu.Soluonghientai++;
                    }
                    foreach (Mission _mission in mission)
                    {
                        _mission.CheckMission();
                    }
                }
                else if (_nhiemvu.id == 4 && _nhiemvu.IDdieukien == IDWeapon)
                {
                    _nhiemvu.in1game = false;
                    if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                    {
                        _nhiemvu.Soluonghientai++;
                    }
                    foreach (Mission _mission in mission)
                    {
                        _mission.CheckMission();
                    }
                }
                else if (_nhiemvu.id == 14 && _nhiemvu.IDdieukien == IDenemy && _nhiemvu.IDdieukien2 == IDWeapon)
                {
                    _nhiemvu.in1game = false;
                    if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                    {
                        _nhiemvu.Soluonghientai++;
                    }
                    foreach (Mission _mission in mission)
                    {
                        _mission.CheckMission();
                    }
                }
                else if (_nhiemvu.id == 5 && UltimateSkill==true)
                {
                    _nhiemvu.in1game = false;
                    if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                    {
                        _nhiemvu.Soluonghientai++;
                    }
                    foreach (Mission _mission in mission)
                    {
                        _mission.CheckMission();
                    }
                }
                else if (_nhiemvu.id == 8 && _nhiemvu.IDdieukien== IDWeapon && UltimateSkill == true)
                {
                    _nhiemvu.in1game = false;
                    if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                    {
                        _nhiemvu.Soluonghientai++;
                    }
                    foreach (Mission _mission in mission)
                    {
                        _mission.CheckMission();
                    }
                }
                else if(_nhiemvu.id ==39 && UltimateSkill == true && _nhiemvu.IDdieukien == IDenemy)
                {
                    _nhiemvu.in1game = false;
                    if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                    {
                        _nhiemvu.Soluonghientai++;
                    }
                    foreach (Mission _mission in mission)
                    {
                        _mission.CheckMission();
                    }                  
                }     
                else if (_nhiemvu.id == 6 || (_nhiemvu.id == 10 && Player.isQuickAction == true))
                {
                    _nhiemvu.in1game = false;
                    if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                    {
                        _nhiemvu.Soluonghientai++;
                    }
                    foreach (Mission _mission in mission)
                    {
                        _mission.CheckMission();
                    }
                }               

                else if(_nhiemvu.id == 2)
                {
                    _nhiemvu.in1game = true;
                    if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                    {
                        _nhiemvu.Soluonghientai++;                        
                    }
                    foreach (Mission _mission in mission)
                    {
                        _mission.CheckMission();
                    }
                }    
                else if(_nhiemvu.id == 9 && _nhiemvu.IDdieukien == IDenemy)
                {
                    _nhiemvu.in1game = true;
                    if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                    {
                        _nhiemvu.Soluonghientai++;
                    }
                    foreach (Mission _mission in mission)
                    {
                        _mission.CheckMission();
                    }
                }    

                // Consecutive kills on one side. Levels 8, 25 and 39 count Side true kills, and
                // levels 20, 30 and 36 count Side false kills. A kill on the other side resets
                // unfinished progress to zero, so a target of 5 at progress 3 drops to 0, while a
                // reached target is kept.
                if(_nhiemvu.id == 7)
                {
                    if (LevelMission == 8 || LevelMission == 25 || LevelMission == 39)
                    {
                        if (Side == true)
                        {
                            if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                            {
                                _nhiemvu.Soluonghientai++;
                            }
                        }
                        else
                        {
                            if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                            {
                                _nhiemvu.Soluonghientai = 0;
                            }
                        }
                        foreach (Mission _mission in mission)
                        {
                            _mission.CheckMission();
                        }
                    }
                   
                    if (LevelMission == 20 ||LevelMission==30|| LevelMission==36 )
                    {
                        if (Side == false)
                        {
                            if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                            {
                                _nhiemvu.Soluonghientai++;
                            }
                        }
                        else
                        {
                            if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                            {
                                _nhiemvu.Soluonghientai = 0;
                            }
                        }
                        foreach (Mission _mission in mission)
                        {
                            _mission.CheckMission();
                        }
                    }
                }
            }         
        }
    }
    /// <summary>
    /// Records a death; idDieukien is the killing enemy and time is the seconds survived. Type 2
    /// slots are updated: id 11 counts deaths to one enemy kind, id 22 checks survival time, and
    /// other ids count every death.
    /// </summary>
    public void PlayerDie(int idDieukien,int time)
    {
        if(missionmanager.BattleBoss == true)
        {
            // The boss game is over: the next game is a normal one.
            PlayerPrefs.DeleteKey("BattleBoss");
            return;
        }
        foreach (Nhiemvu _nhiemvu in nhiemvu)
        {
            //Get number played
            if (_nhiemvu.type == 2)
            {
                // A death to another enemy skips only this slot; later slots are still updated.
                if(_nhiemvu.id==11 && _nhiemvu.IDdieukien != idDieukien)
                {
                    continue;
                }
                if(_nhiemvu.id == 22)
                {
                    // Survival is all or nothing: with timeSurvive 60, a 75-second run sets
                    // progress to the full target, while a 45-second run changes nothing.
                    if (time >= _nhiemvu.timeSurvive)
                    {
                        _nhiemvu.Soluonghientai = (int)_nhiemvu.TargetValue;
                    }
                }   
                else
                {
                    if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                    {
                        _nhiemvu.Soluonghientai++;
                    }
                }    

                foreach (Mission _mission in mission)
                {
                    _mission.CheckMission();
                }
            }
        }
    }

    /// <summary>
    /// IDType 1 counts toward id 40 and IDType 2 toward id 30, the two unlock missions whose labels
    /// use the weapon and helmet strings.
    /// </summary>
    public void UnlockItem(int IDType)
    {
        if (missionmanager.BattleBoss == true)
        {
            return;
        }
        foreach (Nhiemvu _nhiemvu in nhiemvu)
        {
            //Get number played
            if (_nhiemvu.type == 3)
            {
                if((_nhiemvu.id==40 && IDType==1) || (_nhiemvu.id==30 && IDType == 2))
                {
                    if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                    {
                        _nhiemvu.Soluonghientai++;
                    }
                    foreach (Mission _mission in mission)
                    {
                        _mission.CheckMission();
                    }
                }    
              
            }
        }
    }

    /// <summary>
    /// Adds scored points to type 4 slots. Ids 16 and 17 take every point, 36 only while the
    /// player's HeavyAtk is set, 15 only when no coin was missed, and 33 only when multiplier is
    /// true.
    /// </summary>
    public void CollectPoint(int point,bool missedCoin,bool multiplier)
    {
        if (missionmanager.BattleBoss == true)
        {
            return;
        }
        foreach (Nhiemvu _nhiemvu in nhiemvu)
        {
            //Get number played
            if (_nhiemvu.type == 4)
            {
                if (_nhiemvu.id == 16)
                {
                    _nhiemvu.in1game = true;
                }
                else
                {
                    _nhiemvu.in1game = false;
                }
                if (_nhiemvu.id == 16 || _nhiemvu.id == 17 || (_nhiemvu.id == 36 && Player.HeavyAtk == true))
                {                  
                    if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                    {
                        // Points are added whole, so progress can pass the target in one step,
                        // such as 990 + 50 = 1040 against 1000; CreateMission caps the shown
                        // percentage at 100.
                        _nhiemvu.Soluonghientai += point;
                    }
                }
                else if (_nhiemvu.id== 15)
                {
                    if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                    {
                        if (missedCoin == false)
                        {
                            _nhiemvu.Soluonghientai += point;
                        }
                        else
                        {
                            // For mission 15, a missed coin resets the run to zero.
                            _nhiemvu.Soluonghientai = 0;
                        }
                    }
                }
                else if (_nhiemvu.id == 33)
                {
                    // This branch adds points without the below-target check, so progress keeps
                    // growing after the target is reached.
                    if (multiplier)
                    {
                        _nhiemvu.Soluonghientai += point;
                    }
                    
                }
                // Runs for every type 4 slot, even when nothing was added.
                foreach (Mission _mission in mission)
                {
                    _mission.CheckMission();
                }
            }
        }
    }
    /// <summary>
    /// Counts a collected coin for type 5 slots: ids 19, 21 and 29 count any coin, while 20 and 38
    /// count only super coins.
    /// </summary>
    public void CollectCoin(bool superCoin)
    {
        if (missionmanager.BattleBoss == true)
        {
            return;
        }
        foreach (Nhiemvu _nhiemvu in nhiemvu)
        {
            //Get number played
            if (_nhiemvu.type == 5)
            {
                if (_nhiemvu.id ==19 || _nhiemvu.id==20 || _nhiemvu.id==29)
                {                    
                    _nhiemvu.in1game = false;
                }
                else
                {
                    _nhiemvu.in1game = true;
                }    

                if ((_nhiemvu.id == 20 && superCoin==true) || (_nhiemvu.id == 38 && superCoin == true) ||
                    _nhiemvu.id == 19 || _nhiemvu.id == 21 || _nhiemvu.id == 29)
                {
                    if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                    {
                        _nhiemvu.Soluonghientai++;
                    }
                    foreach (Mission _mission in mission)
                    {
                        _mission.CheckMission();
                    }
                }
                
            }
        }
    }
    /// <summary>
    /// Combo coins count only toward id 29 among type 6 slots; UseHeavyAtk leaves that id out of
    /// the same type.
    /// </summary>
    public void CollectComboCoin()
    {
        if (missionmanager.BattleBoss == true)
        {
            return;
        }
        foreach (Nhiemvu _nhiemvu in nhiemvu)
        {
            //Get number played
            if (_nhiemvu.type == 6)
            {
                if (_nhiemvu.id == 29 )
                {
                    if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                    {
                        _nhiemvu.Soluonghientai++;
                    }
                    foreach (Mission _mission in mission)
                    {
                        _mission.CheckMission();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Counts a heavy attack for type 6 slots other than id 29; id 37 counts only when the weapon
    /// matches IDdieukien.
    /// </summary>
    public void UseHeavyAtk(int idDieukien)
    {
        if (missionmanager.BattleBoss == true)
        {
            return;
        }
        foreach (Nhiemvu _nhiemvu in nhiemvu)
        {
            //Get number played
            if (_nhiemvu.type == 6 && _nhiemvu.id != 29)
            {
                if(_nhiemvu.id == 25)
                {
                    _nhiemvu.in1game = true;
                }
                else
                {
                    _nhiemvu.in1game = false;
                }
                // A non-matching weapon skips only this slot; later slots are still counted.
                if(_nhiemvu.id == 37 && _nhiemvu.IDdieukien != idDieukien)
                {
                    continue;
                }
                if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                {
                    _nhiemvu.Soluonghientai++;
                }
                foreach (Mission _mission in mission)
                {
                    _mission.CheckMission();
                }
            }
        }
    }

    /// <summary>
    /// Counts an ultimate use for type 7 slots; id 32 counts only when the weapon matches
    /// IDdieukien.
    /// </summary>
    public void UseUltimate(int idDieukien)
    {
        if (missionmanager.BattleBoss == true)
        {
            return;
        }
        foreach (Nhiemvu _nhiemvu in nhiemvu)
        {
            //Get number played
            if (_nhiemvu.type == 7)
            {
                if (_nhiemvu.id == 27)
                {
                    _nhiemvu.in1game = true;
                }
                else
                {
                    _nhiemvu.in1game = false;
                }
                // A weapon mismatch skips only this slot; later slots are still counted.
                if (_nhiemvu.id == 32 && _nhiemvu.IDdieukien != idDieukien)
                {
                    continue;
                }
                if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                {
                    _nhiemvu.Soluonghientai++;
                }
                foreach (Mission _mission in mission)
                {
                    _mission.CheckMission();
                }
            }
        }
    }

    /// <summary>
    /// Counts a protective charm use toward id 28 among type 8 slots.
    /// </summary>
    public void UseProtectiveCharm()
    {
        if (missionmanager.BattleBoss == true)
        {
            return;
        }
        foreach (Nhiemvu _nhiemvu in nhiemvu)
        {
            //Get number played
            if (_nhiemvu.type == 8)
            {               
                 if (_nhiemvu.id == 28)
                {
                     if (_nhiemvu.Soluonghientai < _nhiemvu.TargetValue)
                     {
                         _nhiemvu.Soluonghientai++;
                     }
                     foreach (Mission _mission in mission)
                     {
                         _mission.CheckMission();
                     }
                }
            }
        }
        
    }
  
    /// <summary>
    /// Counts complete slots and advances the level once three are done. At LevelMission 39 or
    /// above nothing is counted, so the level no longer advances from here.
    /// </summary>
    public void CheckMissionComplete()
    {
        if (missionmanager.BattleBoss == true)
        {
            return;
        }
        MissionCompleted = 0;
       if (LevelMission < 39)
        {
            foreach (Mission _mission in mission)
            {
                if (_mission.MissionComplete == true)
                {
                    MissionCompleted++;
                }
            }
        } 
        // All three slots complete: the level advances.
        if(MissionCompleted == 3)
        {
            LevelMission++;
            PlayerPrefs.SetInt("levelMission", LevelMission);
            // Each level index divisible by 5 becomes a boss battle; finishing index 4 moves to 5
            // and sets the BattleBoss flag. The current scene also switches at once, hiding the
            // banner and setting one HP.
            if (LevelMission != 0 && LevelMission % 5 == 0)
            {
                PlayerPrefs.SetInt("BattleBoss",1);

                BattleBoss = true;
                MissionIngameTop.transform.localScale = Vector3.zero;
                LabelBossBattle.gameObject.SetActive(true);
                Player.HP = 1;
                Player.HeartCount();
            }  
            foreach(Nhiemvu _nhiemvu in nhiemvu)
            {
                // Deleting the finished missions' keys clears their stored progress before the
                // next level's slots load.
                PlayerPrefs.DeleteKey(_nhiemvu.Type.ToString());
            }
            CheckLevelMission();
            Invoke("DelayMissionTop", 1f);
            // Clearing mission1..mission3 lets the banner play again when the new slots are
            // completed.
            for(int i = 1; i <= 3; i++)
            {
                PlayerPrefs.DeleteKey("mission" + i.ToString());
            }   
        }
    }

    /// <summary>
    /// Replays the mission banner tween from its start; CheckMissionComplete schedules it one
    /// second after a level change, and it is skipped in boss battles.
    /// </summary>
    void DelayMissionTop()
    {
        if (BattleBoss == false)
        {
            MissionIngameTop.GetComponent<TweenAlpha>().ResetToBeginning();
            MissionIngameTop.GetComponent<TweenAlpha>().PlayForward();
        }
    }

    /// <summary>
    /// Updates every level label, then reloads each slot for the current level and recounts
    /// completion after each reload.
    /// </summary>
    public void CheckLevelMission()
    {
        foreach(UILabel _text in _levelMission)
        {
            // LevelMission is zero-based, so index 0 is shown as "Level 1".
            _text.text ="Level "+ (LevelMission + 1);
        }
       
        foreach (Mission _mission in mission)
        {
            _mission.LoadMission(LevelMission);
            _mission.SLhoanthanh=0;
            CheckMissionComplete();
        }
    }

    
  
}

/// <summary>
/// One mission slot's data as the event methods see it; Type is both the mission kind and the
/// PlayerPrefs key for its progress.
/// </summary>
[System.Serializable]
public class Nhiemvu
{
    public int id;
    public int type;
    public MissionType Type;
    public float TargetValue;
    public bool in1game;
    public int IDdieukien;
    public int IDdieukien2;
    public int timeSurvive;
    /// <summary>
    /// Progress is not held in memory. Each read and write goes to PlayerPrefs under Type's name,
    /// defaulting to 0, so it persists between sessions and slots with the same Type share one
    /// value.
    /// </summary>
    public int Soluonghientai
    {
        get { return PlayerPrefs.GetInt(Type.ToString(), 0); }
        set { PlayerPrefs.SetInt(Type.ToString(), value); }
    }

   
}
