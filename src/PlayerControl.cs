using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// The fighter: the combo of strikes, the stun after a miss, the heavy attack, the ultimates,
/// hearts, and death. Player[0] is the plain fighter, Player[1] the VIP; the shop previews use
/// the same script without the "Player" tag.
/// </summary>
public class PlayerControl : MonoBehaviour
{
    public static PlayerControl player;
    public SkeletonAnimation anim;
    public bool PlayerVip;
    public int HP;
    public int IDtype;
    public int atkCount;
    public int dir;
    public float timeNext;

    public bool Stun, isDie, HeavyAtk, UseUltimate, isCantHit, isMissHit, TimeUltimate, isQuickAction;

    public GameObject[] Hearts;
    public GameObject PanelGameOver;
    public UILabel LabelPointGameOver;

    public float timeStun = 0.6f;
    public float timeCantHit = 0.5f;
    public float timeHeavy = 0.3f;
    public float timeUseUltimate = 0.5f;
    public float timeTimeUltimate = 5f;
    public float reachUltimate = 5f;

    float timeLastAttack = -100;
    float timePlay;
    int idKiller;

    void Start()
    {
        if (gameObject.tag == "Player")
        {
            player = this;
        }
    }

    void Update()
    {
        if (Stun && Time.time - timeNext >= timeStun)
        {
            Stun = false;
        }
        if (GameControl.isStart && !isDie)
        {
            timePlay += Time.deltaTime;
        }
        if (Hearts.Length > 0)
        {
            HeartCount();
        }
    }

    /// <summary>
    /// One strike of the combo: 1 to 3, or 1 to 4 for the VIP. A strike within
    /// GameControl.timeRateQuickAction seconds of the last is a quick action.
    /// </summary>
    public void Attack()
    {
        isQuickAction = Time.time - timeLastAttack <= GameControl.gamecontrol.timeRateQuickAction;
        timeLastAttack = Time.time;
        atkCount++;
        if (atkCount > (PlayerVip ? 4 : 3))
        {
            atkCount = 1;
        }
    }

    public void HeavyAttack()
    {
        HeavyAtk = true;
        StartCoroutine(DashHeavy());
    }

    IEnumerator DashHeavy()
    {
        // The swipe sets dir after this call, so the dash reads it a frame later.
        yield return null;
        GameControl gc = GameControl.gamecontrol;
        List<AIControl> list = dir == 0 ? gc.rightList : gc.leftList;
        float dash = list.Count > 0 ? list[0].distance : gc.baseDistance;
        // MoveHeavy moves the train by x - 0.25: both dashes stop 0.25 short of the enemy.
        gc.MoveHeavy(dir == 0 ? dash : 0.5f - dash, timeHeavy);
        MissionManager.missionmanager.UseHeavyAtk(IDtype);
        yield return new WaitForSeconds(timeHeavy);
        if (list.Count > 0)
        {
            list[0].isShield = false;
            list[0].HP = list[0].HP - 1;
        }
        // HeavyAtk lasts until the struck enemy has counted its death.
        yield return null;
        HeavyAtk = false;
    }

    /// <summary>
    /// The plain fighter's ultimate on a full rage bar: every enemy in reach dies, then for a few
    /// seconds taps throw sword qi.
    /// </summary>
    public void UltimateAtk()
    {
        GameControl.gamecontrol.RageCount = 0;
        GameControl.gamecontrol.ControlRageBar();
        StrikeUltimate(reachUltimate, false);
        TimeUltimate = true;
        Invoke("EndTimeUltimate", timeTimeUltimate);
    }

    /// <summary>
    /// The VIP's skills: 1 strikes the front enemy on each side, 2 every enemy in reach, 3 every
    /// enemy on the train.
    /// </summary>
    public void Ultimate(int i)
    {
        StrikeUltimate(i == 3 ? 100 : reachUltimate, i == 1);
    }

    void StrikeUltimate(float reach, bool frontOnly)
    {
        UseUltimate = true;
        MissionManager.missionmanager.UseUltimate(IDtype);
        GameControl gc = GameControl.gamecontrol;
        foreach (List<AIControl> list in new[] { gc.rightList, gc.leftList })
        {
            for (int i = 0; i < list.Count && (!frontOnly || i == 0); i++)
            {
                if (list[i].distance <= reach)
                {
                    list[i].UltimateKill = true;
                    list[i].HP = 0;
                }
            }
        }
        Invoke("EndUseUltimate", timeUseUltimate);
    }

    void EndUseUltimate()
    {
        UseUltimate = false;
    }

    void EndTimeUltimate()
    {
        TimeUltimate = false;
    }

    /// <summary>
    /// Struck by an enemy: one heart less, a short time that cannot be struck, death at 0.
    /// </summary>
    public void GetHit(int idEnemy)
    {
        if (isDie || isCantHit)
        {
            return;
        }
        HP--;
        HeartCount();
        idKiller = idEnemy;
        if (HP <= 0)
        {
            Die();
            return;
        }
        isCantHit = true;
        Invoke("EndCantHit", timeCantHit);
    }

    void EndCantHit()
    {
        isCantHit = false;
    }

    void Die()
    {
        isDie = true;
        MissionManager.missionmanager.PlayerDie(idKiller, (int)timePlay);
        GameControl.gamecontrol.ControlEndgame();
        ShowPanelGameOver();
    }

    public void HeartCount()
    {
        for (int i = 0; i < Hearts.Length; i++)
        {
            Hearts[i].SetActive(i < HP);
        }
    }

    public void ShowPanelGameOver()
    {
        PanelGameOver.SetActive(true);
        LabelPointGameOver.text = GameControl.gamecontrol.Pointingame.ToString();
    }

    public void ChangeSlotHelmet(int id)
    {
        anim.skeleton.SetAttachment("helmet", "helmet" + id);
    }

    public void ChangeSlotWeapon(int id, int idType)
    {
        IDtype = idType;
        anim.skeleton.SetAttachment("weapon", "weapon" + id);
    }
}
