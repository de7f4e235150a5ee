using UnityEngine;

public class ZGWeekRankPresent : MonoBehaviour
{
    public void Open(RANK_IndemnifyMedal medal, int coin)
    {
    }
}
