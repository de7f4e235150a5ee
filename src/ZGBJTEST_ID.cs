/*
 * Waits one second, then adds 100 friend entries with random scores from 100 to 9999 to the shared
 * ZGLogin._fBData list. It sorts the list by descending score, cuts it to the top 50, and logs
 * each remaining score and the final count.
 */
using UnityEngine;
using System.Collections;

public class ZGBJTEST_ID : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < 100; i++)
        {
            ZGFBFriendData testItem = new ZGFBFriendData();

            testItem.SCORE = Random.Range(100, 10000);

            ZGLogin._fBData.Add(testItem);
        }

        ZGLogin._fBData.Sort(delegate(ZGFBFriendData t1, ZGFBFriendData t2)
        {
            if (t1.SCORE > t2.SCORE)
            {
                return -1;
            }
            else if (t1.SCORE < t2.SCORE)
            {
                return 1;
            }

            return 0;
        });

        // Removing from the end keeps lower indices valid; every index from 50 upward is dropped,
        // so 100 entries leave 50.
        for (int i = ZGLogin._fBData.Count-1; i > 0; i--)
        {

            if(i >= 50 )
            {
                ZGLogin._fBData.RemoveAt(i);
            }
        }

        for (int i = 0; i < ZGLogin._fBData.Count; i++)
        {
            Debug.Log(ZGLogin._fBData[i].SCORE);
        }

        Debug.Log(ZGLogin._fBData.Count);
    }
}
