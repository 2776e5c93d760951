using UnityEngine;

/// <summary>
/// The points of a level scene, indexed by team. Its Start tells BattleController that the level
/// has loaded.
/// </summary>
public class AIController : MonoBehaviour
{
    public static AIController Instance;

    // Tagged StaticData.TagTeamBase + team; empty on shoot-out levels.
    public Transform[] Bases;
    // Each child is one tank's spawn point; child 0 of team 0 is the player's.
    public Transform[] SpawnPoints;
    // The point in front of the base that a spawned tank drives to.
    public Transform[] RespawnPoints;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        BattleController.Instance.StartBattle();
    }
}
