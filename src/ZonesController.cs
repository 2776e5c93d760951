/*
 * Keeps tank counts per zone and per team in a dictionary that Start fills from StaticData. It
 * also forwards removal of an AIForTank to every DetectionTanksOfZones in ListZones, and Awake
 * publishes the instance statically.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZonesController : MonoBehaviour {

    public static ZonesController Instance;

    private Dictionary<int, int[]> CountTanksOfZones = new Dictionary<int, int[]>();

    public DetectionTanksOfZones[] ListZones;

    private int countZones;

    private int num;

    public void AddTankOfZone(int zone, int team) {
        // The zone must be in 0 to CountZones-1 and Start must have run, otherwise the key lookup
        // throws.
        CountTanksOfZones[zone][team]++;
    }

    public void RemoveTankOfZone(int zone, int team) {
        if (zone != -1) { //Если существует такая зона
            CountTanksOfZones[zone][team]--;
        }
    }

    public int GetCountTanksOfZone(int zone, int team) {
        return CountTanksOfZones[zone][team];
    }

    public int CountZones { get { return countZones; } }

    public void Start() {
        countZones = StaticData.CountZones;
        for (int i = 0; i < countZones; i++) {
            // Each zone starts with a zeroed counter for every team.
            CountTanksOfZones.Add(i, new int[StaticData.CountTeams]);
        }
    }

    public void RemoveTankFromZones(AIForTank tank) {
        for (num = 0; num < ListZones.Length; num++) {
            ListZones[num].RemoveFromZone(tank);
        }
    }

    void Awake() {
        Instance = this;
    }
}
