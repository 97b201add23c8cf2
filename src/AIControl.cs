using Spine.Unity;
using UnityEngine;

/// <summary>
/// An enemy. It walks toward the fighter, can be struck once within reach and strikes him at an
/// interval once it stands at him. At HP 0 it dies and the next enemy on its side comes.
/// </summary>
public class AIControl : MonoBehaviour
{
    // The enemy id that missions name is (int)AIType.
    public enum Type
    {
        Normal,
        Shield,
        Brawler,
        Trickster,
        Meatball
    }

    public Type AIType;
    public bool RightSide;
    public float distance;
    public int HP = 1;
    public bool isShield;
    public SkeletonAnimation anim;
    public RagDollPart PrefabRagdoll;
    public bool isCanGetHit;
    public bool Enoughdistance;
    public bool UltimateKill;

    public float speed = 1.5f;
    public float reach = 5f;
    public float standDistance = 0.5f;
    public float timeRateAttack = 1.5f;
    float timeNextAttack;

    void Awake()
    {
        // Shielders come in shielded; a heavy attack breaks the shield.
        isShield = AIType == Type.Shield;
    }

    void Update()
    {
        if (HP <= 0)
        {
            Die();
            return;
        }
        GameControl gc = GameControl.gamecontrol;
        PlayerControl player = gc.CurrentPlayer;
        if (player.isDie)
        {
            return;
        }
        distance = Mathf.Abs(transform.position.x - player.transform.position.x);
        isCanGetHit = distance <= reach;
        Enoughdistance = distance <= standDistance;
        if (!Enoughdistance)
        {
            float step = Mathf.Min(speed * Time.deltaTime, distance - standDistance / 2);
            transform.position = transform.position + new Vector3(transform.position.x > player.transform.position.x ? -step : step, 0, 0);
            timeNextAttack = Time.time + timeRateAttack;
        }
        else if (Time.time >= timeNextAttack)
        {
            StrikePlayer();
        }

        // The first game's tutorial: the first enemy in reach asks for a tap, the first shielder
        // for a swipe; time slows until the player does it.
        if (!gc.CheckTut && isCanGetHit)
        {
            if (AIType == Type.Shield && !gc.UseHeavyTut)
            {
                gc.UseHeavyTut = true;
                ShowTutorial("SWIPE TO BREAK THE SHIELD");
            }
            else if (AIType != Type.Shield && !gc.ClickTut && !gc.LabelTutorial.gameObject.activeSelf)
            {
                ShowTutorial("TAP TO STRIKE");
            }
        }
    }

    void ShowTutorial(string text)
    {
        Time.timeScale = 0.2f;
        GameControl.gamecontrol.LabelTutorial.gameObject.SetActive(true);
        GameControl.gamecontrol.LabelTutorial.text = text;
    }

    void StrikePlayer()
    {
        timeNextAttack = Time.time + timeRateAttack;
        GameControl.gamecontrol.CurrentPlayer.GetHit((int)AIType);
    }

    /// <summary>
    /// In a boss battle a miss gives the front enemy a strike at once.
    /// </summary>
    public void CheckPlayerDie()
    {
        StrikePlayer();
    }

    void Die()
    {
        GameControl gc = GameControl.gamecontrol;
        if (RightSide)
        {
            gc.rightList.Remove(this);
        }
        else
        {
            gc.leftList.Remove(this);
        }
        if (PrefabRagdoll != null)
        {
            RagDollPart ragdoll = Instantiate(PrefabRagdoll, transform.position, Quaternion.identity);
            ragdoll.BreakJoint(RightSide ? Vector3.right : Vector3.left);
        }
        int point = gc.bonusPoint * gc.bonusPlayerVip;
        gc.Pointingame += point;
        gc.textPointingame.text = gc.Pointingame.ToString();
        gc.RageCount += 1;
        gc.ControlRageBar();
        MissionManager.missionmanager.KillEnemy((int)AIType, gc.CurrentPlayer.IDtype, UltimateKill, RightSide);
        MissionManager.missionmanager.CollectPoint(point, false, point > 1);
        if (RightSide)
        {
            RightWave.rightWave.EnemySpawn();
        }
        else
        {
            LeftWave.leftWave.EnemySpawn();
        }
        Destroy(gameObject);
    }
}
