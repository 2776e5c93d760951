/*
 * Trigger sensor around a tank that reports enemy units and bases entering or leaving it to its
 * AIForTank. Init must run after the team is known; until then the tag list is empty and nothing
 * is reported.
 */
using System.Collections.Generic;
using UnityEngine;

public class DetectionEnemy : MonoBehaviour
{
    public AIForTank Elem;

    private float radiusCol;
    private List<string> listTags = new List<string>();
    int num;
    public float getRadiusCollider
    {
        get { return radiusCol; }
    }

    public void Init()
    {
        listTags.Clear();

        // Collects the unit and base tags of every team except this tank's own.
        for (num = 0; num < StaticData.CountTeams; num++)
        {
            if (num != Elem.MyTank.Team)
            {
                listTags.Add(StaticData.TagTeamUnit + num);
                listTags.Add(StaticData.TagTeamBase + num);
            }
        }
    }
    
    void Awake()
    {
        radiusCol = GetComponent<CapsuleCollider>().radius;
    }

    void OnTriggerEnter(Collider cld)
    {
        if(listTags.Contains(cld.tag))
        {
            Elem.AddTarget(cld.transform);
        }
    }

    void OnTriggerExit(Collider cld)
    {
        if (listTags.Contains(cld.tag))
        {
            Elem.RemoveTarget(cld.transform);
        }
    }
}
