/*
 * Static counters stored straight in PlayerPrefs, so every get and set reads or writes stored
 * preferences, and a missing key reads as 0.
 */
using UnityEngine;

public class Int : MonoBehaviour
{
    public static int EnemyKilledCount
    {
        get
        {
            return PlayerPrefs.GetInt("EnemyKilledCount");
        }

        set
        {
            PlayerPrefs.SetInt("EnemyKilledCount", value);
        }
    }

    public static int SLx2Coin
    {
        get
        { 
            return PlayerPrefs.GetInt("Soluong");
        }

        set
        {
            PlayerPrefs.SetInt("Soluong", value);
        }
    }
}
