/*
 * Holds one slot's type, number, win rates and scene objects; being serializable lets Unity show
 * and save it.
 */
using UnityEngine;

[System.Serializable]
public class SpinSlot
{
    public SLOT_TYPE sType;
    public int num;
    public float winrate;
    public Transform transfrom;
    public GameObject lightUp;
    public float tempWinRate;
    public SpinSlot()
    {

    }

    public override string ToString()
    {
        // Reports tempWinRate, not winrate, joined by colons.
        return sType.ToString() + ":" + num + ":" + tempWinRate;
    }

}
