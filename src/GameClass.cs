using UnityEngine;

/// <summary>
/// Picks where a computer tank goes: first its base's respawn point, then points inside the zone
/// that holds the fewest tanks of its team.
/// </summary>
public class GameClass : MonoBehaviour
{
    private AIForTank AI;

    void Awake()
    {
        AI = GetComponent<AIForTank>();
    }

    /// <summary>
    /// Zone -1 means no zone, as DetectionTanksOfZones expects.
    /// </summary>
    public void Init(int whatBase)
    {
        AI.StateAI = new StructAIScripts(0, -1, 0);
        AI.TargetMove = AIController.Instance.RespawnPoints[whatBase].position;
    }

    /// <summary>
    /// Does nothing until ZonesController has started; Update then tries again.
    /// </summary>
    public void InitAfterRespawn()
    {
        ZonesController ZC = ZonesController.Instance;
        int best = -1;
        for (int z = 0; z < ZC.CountZones; z++)
        {
            if (best == -1 || ZC.GetCountTanksOfZone(z, AI.Team) < ZC.GetCountTanksOfZone(best, AI.Team))
            {
                best = z;
            }
        }
        if (best == -1)
        {
            return;
        }

        Vector3 half = ZC.ListZones[best].HalfSizeZone();
        Vector3 point = ZC.ListZones[best].ThisPosition;
        point.x += Random.Range(-half.x, half.x);
        point.z += Random.Range(-half.z, half.z);
        AI.TargetMove = point;
    }

    void Update()
    {
        if (AI.MyTank.GetGameStateReady && AI.GetWalkStateOnPoint)
        {
            InitAfterRespawn();
        }
    }
}
