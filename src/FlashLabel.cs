/*
 * Pulses a UI text between black and red after NoBuy, or between black and green after IsBuy.
 * StopFlash restores the original color. Each call is ignored while its own pulse is already
 * running, so repeated calls do not restart it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashLabel : MonoBehaviour
{
    private Text thisText;
    Color32 clr;
    Color32 temp;
    private float tempTime;
    private bool noBuy;
    private bool isBuy;

    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Initialisation is lazy, so the public methods work even when called before Awake.
    /// </summary>
    void Init()
    {
        if(thisText == null)
        {
            thisText = GetComponent<Text>();
            clr = thisText.color;
            temp = clr;
        }
    }

    public void NoBuy()
    {
        if(!noBuy)
        {
            noBuy = true;
            isBuy = false;
            Init();
            thisText.color = clr;
            tempTime = 0;
        }
    }

    public void IsBuy()
    {
        if (!isBuy)
        {
            isBuy = true;
            noBuy = false;
            Init();
            thisText.color = clr;
            tempTime = 0;
        }
    }

    public void StopFlash()
    {
        Init();
        thisText.color = clr;
        noBuy = false;
        isBuy = false;
    }

    void FixedUpdate()
    {
        if (noBuy)
        {
            // tempTime climbs from 0 to 2 in fixed steps. Up to 1 the color brightens from black,
            // past 1 it darkens again, and after 2 it wraps to 0. Example: at 0.5 the red pulse is
            // (87, 11, 11). Alpha keeps its original value because only r, g and b change.
            if (tempTime <= 1)
            {
                temp.r = (byte)(174 * tempTime);
                temp.g = (byte)(22 * tempTime);
                temp.b = (byte)(22 * tempTime);

                tempTime += Time.fixedDeltaTime;
                thisText.color = temp;
            }

            if (tempTime > 1)
            {
                temp.r = (byte)(174 * (2 - tempTime));
                temp.g = (byte)(22 * (2 - tempTime));
                temp.b = (byte)(22 * (2 - tempTime));

                tempTime += Time.fixedDeltaTime;
                thisText.color = temp;
            }

            if (tempTime > 2)
            {
                tempTime = 0;
            }
        }


        if (isBuy)
        {
            if (tempTime <= 1)
            {
                temp.r = (byte)(68 * tempTime);
                temp.g = (byte)(169 * tempTime);
                temp.b = (byte)(68 * tempTime);

                tempTime += Time.fixedDeltaTime;
                thisText.color = temp;
            }

            if (tempTime > 1)
            {
                temp.r = (byte)(68 * (2 - tempTime));
                temp.g = (byte)(169 * (2 - tempTime));
                temp.b = (byte)(68 * (2 - tempTime));

                tempTime += Time.fixedDeltaTime;
                thisText.color = temp;
            }

            if (tempTime > 2)
            {
                tempTime = 0;
            }
        }
    }
}
