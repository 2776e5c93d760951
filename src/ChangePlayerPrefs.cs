/*
 * Writes player data to disk at most once per timeChangePrefs window. Setting IsChange true
 * requests a save, and setting it false restarts the countdown.
 */
using UnityEngine;

public class ChangePlayerPrefs : MonoBehaviour
{
    #region Singleton
    public static ChangePlayerPrefs Instance;
    #endregion

    private bool isChange;
    private float tempTime;
    public float timeChangePrefs = 3;

    public bool IsChange { get { return isChange; } set {
            isChange = value;
            if(!isChange)
            {
                tempTime = timeChangePrefs;
            }
        } }

    void Awake()
    {
        Instance = this;
        IsChange = false;
    }

    void Update()
    {
        if(tempTime>0)
        {
            tempTime -= Time.deltaTime;
        }

        // Example: right after a save the timer stands at 3 s, so a change made 1 s later is
        // written about 2 s after that.
        if(isChange && tempTime<=0)
        {
            StaticData.PD.SaveOnDisk();
            IsChange = false;
        }
    }
}
