using UnityEngine;

/// <summary>
/// One day of the daily calendar. idDaily runs 1 to 10.
/// </summary>
public class DailyBonus : MonoBehaviour
{
    public UILabel LabelDay;
    public int idDaily;
    public GameObject ClaimedMark;

    void Start()
    {
        // Days already claimed in this round of the calendar show claimed.
        if (DataManager.Data.ClaimDailyBonus.Contains(idDaily))
        {
            Claimed(idDaily);
        }
    }

    public void Claimed(int day)
    {
        ClaimedMark.SetActive(true);
        LabelDay.text = "DAY " + day;
    }
}
