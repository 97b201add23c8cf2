/*
 * Handles one mission slot. It reads its entry for the current level from the MissionData JSON
 * resource and copies the data into the manager's matching Nhiemvu, chosen by the 1-based id. It
 * then renders its label through MissionManager.CreateMission. The manager calls CheckMission
 * again after each tracked event, so the label and MissionComplete follow the stored progress. The
 * slot relies on finding the MissionManager object by name in Awake and on that manager's
 * LevelMission already being read from PlayerPrefs.
 */
using UnityEngine;
using SimpleJSON;
using TMPro;


public class Mission : MonoBehaviour
{
    public JSONNode usingMission;
    /// <summary>
    /// 1-based slot number; both the JSON level array and the manager's nhiemvu array are indexed
    /// with id - 1.
    /// </summary>
    public int id;
    public int idMission;
    public float soluong;
    public int type;
    public int idWeapon;
    public float SLhoanthanh;
    public int IDdieukien;
    public int IDdieukien2;
    public int timeSurvive;
    public UILabel TextNhiemvu;
    public string _text;
    public string TextWeapon;
    public bool MissionComplete;
    /// <summary>
    /// Raw in1game flag from the JSON: 0 means progress carries across games, and any other value
    /// means the mission must be finished within one game.
    /// </summary>
    public int checkin1game;
    public bool in1game;
    MissionManager missionmanager;
    void Awake()
    {
        missionmanager = GameObject.Find("MissionManager").GetComponent<MissionManager>();

    }

    // Start is called before the first frame update
    void Start()
    {
        LoadMission(missionmanager.LevelMission);    
        //Set value equal 0 if do not complete mission in 1 game
        if (missionmanager.nhiemvu[id - 1].in1game == true)
        {
            // A one-game mission left unfinished from an earlier game starts again at zero. The
            // chained assignment clears both the stored progress and this copy, while a finished
            // mission keeps its value.
            if (missionmanager.nhiemvu[id - 1].Soluonghientai < soluong)
            {
                SLhoanthanh = missionmanager.nhiemvu[id - 1].Soluonghientai = 0;
            }
        }
    }

    public void LoadMission(int levelMission)
    {
        TextAsset textAsset = (TextAsset)Resources.Load("MissionData", typeof(TextAsset));
        string strJson = textAsset.text;
       
        if (!string.IsNullOrEmpty(strJson))
        {
            usingMission = JSON.Parse(strJson);
        }
        //ID are word number, nhiemvu are id of mission
        JSONArray listnhiemvu = usingMission["Mission"].AsArray;      
        missionmanager.LevelMission = levelMission;        
        // Mission is an array of levels, and each level is an array of slot entries; levelMission
        // picks the level and id - 1 picks the slot.
        JSONArray nhiemvu = listnhiemvu[levelMission].AsArray;
        JSONNode nhiemvu_thu = nhiemvu[id-1];
        idMission = nhiemvu_thu["idnhiemvu"].AsInt;
        
        type = nhiemvu_thu["type"].AsInt;
        // soluong is the target count; for type 2 entries the same field is also the survival time
        // in seconds.
        soluong = nhiemvu_thu["soluong"].AsInt;
        IDdieukien = nhiemvu_thu["IDdieukien"].AsInt;
        IDdieukien2 = nhiemvu_thu["IDdieukien2"].AsInt;
        
        if (type == 2)
        {
            // timeSurvive is refreshed only for type 2 entries; for other types the field keeps
            // its previous value.
            timeSurvive = nhiemvu_thu["soluong"].AsInt;
        }
        checkin1game = nhiemvu_thu["in1game"].AsInt;
        CheckMission();
    }
    public void CheckMission()
    {
        if (checkin1game == 0)
        {
            in1game = false;
        }
        else
        {
            in1game = true;
        }
        // The manager's Nhiemvu slot is the record the event methods read, so every field is
        // copied before the progress is read back. Type is cast from idMission and also selects
        // the PlayerPrefs key the progress lives under.
        missionmanager.nhiemvu[id - 1].in1game = in1game;
        missionmanager.nhiemvu[id - 1].id = idMission;
        missionmanager.nhiemvu[id - 1].Type=(MissionType)idMission;
        missionmanager.nhiemvu[id - 1].type = type;
        missionmanager.nhiemvu[id - 1].IDdieukien = IDdieukien;
        missionmanager.nhiemvu[id - 1].IDdieukien2 = IDdieukien2;
        missionmanager.nhiemvu[id - 1].timeSurvive = timeSurvive;
        missionmanager.nhiemvu[id - 1].TargetValue = soluong;
        // Progress comes from PlayerPrefs through Soluonghientai, so it survives scene reloads.
        SLhoanthanh = missionmanager.nhiemvu[id - 1].Soluonghientai;
        missionmanager.CreateMission(idMission, soluong, SLhoanthanh, TextNhiemvu);
        // The plain text is kept so the "[s]" prefix is added to a freshly built label on each
        // check, not stacked.
        _text = TextNhiemvu.text;

        if (SLhoanthanh >= soluong)
        {
            MissionComplete = true;
            TextNhiemvu.text = "[s]" + _text;
            // The per-slot "mission" key lets the top banner tween play only the first time the
            // slot is seen complete; CheckMissionComplete deletes these keys when the level
            // advances.
            if (PlayerPrefs.GetInt("mission" + id.ToString()) != 1)
            {
                missionmanager.MissionIngameTop.GetComponent<TweenAlpha>().ResetToBeginning();
                missionmanager.MissionIngameTop.GetComponent<TweenAlpha>().PlayForward();
                PlayerPrefs.SetInt("mission" + id.ToString(), 1);
            }
          
        }
        else
        {
            MissionComplete = false;
            TextNhiemvu.text = _text;
        }
    }
    

}
