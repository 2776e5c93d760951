using System.Collections.Generic;
using UnityEngine;

public class Test1 : MonoBehaviour
{
    public System.Action EndTimer;
    private List<int> tt = new List<int>();
    private List<int> kk = new List<int>();

    // Use this for initialization
    private void Start()
    {
        // Subscribe before AddTimer: delegates are immutable, so the call gets the field's current
        // value and a later += would not reach the timer.
        EndTimer += endTimer;
        TimerController.Instance.AddTimer(10.0f, EndTimer, false);

        for (int a = 0; a < 5; a++)
        {
            tt.Add(a + 1);
        }
        Debug.Log(tt[0] + "_" + tt[1] + "_" + tt[2] + "_" + tt[3] + "_" + tt[4]);

        // This copies the reference, not the elements, so kk and tt share one list and the next
        // log prints 50_2_3_4_5.
        kk = tt;
        kk[0] = 50;
        Debug.Log(tt[0] + "_" + tt[1] + "_" + tt[2] + "_" + tt[3] + "_" + tt[4]);
    }

    private void endTimer()
    {
        Debug.Log("END");
    }
}
