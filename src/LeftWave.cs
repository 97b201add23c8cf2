/*
 * Spawns enemies on the left side of the scene and picks which prefab from AI to use by how many
 * have already spawned here. The picks are fixed early on and at counts 10, 11, 30 and 50. In
 * between they are weighted random picks that open up higher indices as the count grows. Each
 * spawn gets a random x left of the origin, is flipped to face the other way, is added to
 * GameControl's leftList and is parented to its Train. RandomStartgame only triggers one spawn,
 * and leftWave is set in Awake so other scripts can reach the instance.
 */
using UnityEngine;

public class LeftWave : MonoBehaviour
{
    public static LeftWave leftWave;
    /// <summary>
    /// Number of enemies this wave has spawned so far; it drives the prefab choice and the
    /// Posmin/Posmax steps.
    /// </summary>
    public int AILeftCount;
    /// <summary>
    /// Prefabs indexed by IdAISpawn. Counts above 30 can pick index 3 and counts of 50 or more can
    /// pick index 4, so five entries are needed once the wave runs that long.
    /// </summary>
    public AIControl[] AI;
    public int IdAISpawn;
    private Vector3 vitrisinh;
    /// <summary>
    /// Raised together with Posmax by 0.5 on every fifth spawn while Posmin is below 9. It goes 6 →
    /// 9 in six steps (30 spawns) while Posmax goes 4 → 7.
    /// </summary>
    public float Posmin=6f;
    public float Posmax=4f;
    void Awake()
    {
        leftWave = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       
       
    }

    public void RandomStartgame()
    {
        EnemySpawn();
    }

    public void EnemySpawn()
    {
        //Spawn enemies by number
        if (AILeftCount < 10)
        {
            IdAISpawn = 0;
        }
        else if (AILeftCount == 10)
        {
            IdAISpawn = 1;
        }  
        else if (AILeftCount == 11)
        {
            IdAISpawn = 2;
        }
        else if (AILeftCount > 11 && AILeftCount < 30)
        {
            // The int overload returns 0..99, so k ≤ 70 covers 71 values (71%), 71..84 gives 14%
            // and 85..99 gives 15%.
            int k = Random.Range(0, 100);
            if (k <= 70)
            {
                IdAISpawn = 0;
            }
            else if (k > 70 && k < 85)
            {
                IdAISpawn = 1;
            }
            else
            {
                IdAISpawn = 2;
            }
        }
        else if (AILeftCount == 30)
        {
            IdAISpawn = 3;
        }
        else if (AILeftCount > 30 && AILeftCount < 50)
        {
            // Over 0..99: index 0 at 51%, 1 at 19% (51..69), 2 at 20% (70..89) and 3 at 10%
            // (90..99).
            int k = Random.Range(0, 100);
            if (k <= 50)
            {
                IdAISpawn = 0;
            }
            else if (k > 50 && k < 70)
            {
                IdAISpawn = 1;
            }
            else if (k >= 70 && k < 90)
            {
                IdAISpawn = 2;
            }
            else
            {
                IdAISpawn = 3;
            }
        }
        else if (AILeftCount == 50)
        {
            IdAISpawn = 4;
        }
        else if (AILeftCount > 50)
        {
            // Over 0..99: index 0 at 36%, 1 at 19% (36..54), 2 at 20% (55..74), 3 at 20% (75..94)
            // and 4 at 5% (95..99).
            int k = Random.Range(0, 100);
            if (k <= 35)
            {
                IdAISpawn = 0;
            }
            else if (k > 35 && k < 55)
            {
                IdAISpawn = 1;
            }
            else if (k >=55 && k < 75)
            {
                IdAISpawn = 2;
            }
            else if (k>=75 && k < 95)
            {
                IdAISpawn = 3;
            }
            else
            {
                IdAISpawn = 4;
            }
        }
        // The int overload is used here and its upper bound is exclusive, so x is one of -16, -15,
        // -14 or -13.
        float randomx = Random.Range(-16, -12);
        vitrisinh = new Vector3(randomx, -2.373f, 0);
        //Set enemy do different directions
        AIControl ai = Instantiate(AI[IdAISpawn], vitrisinh, Quaternion.identity);
        ai.RightSide = false;
        ai.anim.skeleton.flipX = true;
        GameControl.gamecontrol.leftList.Add(ai);
        ai.transform.SetParent(GameControl.gamecontrol.Train.transform);
        ai.distance = 12f;
        // The count rises only after the choice, so the first spawn sees 0 and the eleventh spawn
        // (count 10) is the fixed index 1.
        AILeftCount++;
        if (AILeftCount % 5 == 0 && Posmin < 9f)
        {
            Posmin += 0.5f;
            Posmax += 0.5f;
        }
    }
}
