/*
 * Trigger zone that tracks the AI tanks inside it. It records on each tank's StateAI which zone it
 * occupies and tells ZonesController how many tanks of each team each zone holds.
 */
using System.Collections.Generic;
using UnityEngine;

public class DetectionTanksOfZones : MonoBehaviour
{
    public int CurrectZone;

    private Transform thisTrans;
    private List<AIForTank> listTanks;
    private List<string> listTags = new List<string>();
    Vector3 sizeThisZone;
    int num;

    void Awake()
    {
        thisTrans = transform;
        listTanks = new List<AIForTank>();
        // Stores half of the collider's world-space size, measured once in Awake.
        sizeThisZone = GetComponent<Collider>().bounds.size / 2;

        for (num = 0; num < StaticData.CountTeams; num++)
        {
            listTags.Add(StaticData.TagTeamUnit + num);
        }
    }

    public Vector3 ThisPosition
    {
        get { return thisTrans.position; }
    }

    public Vector3 HalfSizeZone()
    {
        return sizeThisZone;
    }

    

    /// <summary>
    /// Entering stores the previous zone in OldZone, so a tank inside two overlapping zones knows
    /// where to fall back. Example: a tank in zone 1 that enters zone 2 gets Zone 2 and OldZone 1.
    /// </summary>
    void ChangeZone(AIForTank tank)
    {
        
        if (!listTanks.Contains(tank))
        {
            listTanks.Add(tank);

            if (tank.StateAI.Zone != CurrectZone)
            {
                tank.StateAI.OldZone = tank.StateAI.Zone;
                tank.StateAI.Zone = CurrectZone;
            }
            ZonesController.Instance.AddTankOfZone(CurrectZone, tank.Team);
        }
    }

    /// <summary>
    /// Continuing the example: leaving zone 1 first only clears OldZone to -1 and keeps Zone 2,
    /// while leaving zone 2 first restores Zone to 1.
    /// </summary>
    void RemoveZone(AIForTank tank)
    {
        if (listTanks.Contains(tank))
        {
            if (tank.StateAI.OldZone == CurrectZone)
            {
                tank.StateAI.OldZone = -1;
            }
            else
            {
                tank.StateAI.Zone = tank.StateAI.OldZone;
                tank.StateAI.OldZone = -1;
            }
            listTanks.Remove(tank);

            ZonesController.Instance.RemoveTankOfZone(CurrectZone, tank.Team);
        }
    }

    /// <summary>
    /// Drops the tank from the list without touching its StateAI or the ZonesController counts.
    /// </summary>
    public void RemoveFromZone(AIForTank tank)
    {
        if (listTanks.Contains(tank))
        {
            listTanks.Remove(tank);
        }
    }

    void OnTriggerEnter(Collider cld)
    {
        if (listTags.Contains(cld.tag))
        {
            ChangeZone(cld.GetComponent<AIForTank>());
        }
    }

    void OnTriggerExit(Collider cld)
    {
        if (listTags.Contains(cld.tag))
        {
            RemoveZone(cld.GetComponent<AIForTank>());
        }
    }
}
