using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a battle: gives the player's tank its talent stats, spawns the computer tanks when the
/// level scene has loaded, keeps the teams and the bases' health, respawns destroyed tanks on
/// base levels and ends the level.
/// </summary>
public class BattleController : MonoBehaviour
{
    public static BattleController Instance;

    public MyPull DestroyTankPull;
    public MyPull SliderHPPull;
    public MyPull ExplosionTank;
    public MyPull BulletPull;
    public MyPull BulletRicochetPull;
    public MyPull MegaBulletPull;

    // 0 is the player's, 1 + team a computer tank's.
    public Material[] MaterialsForTanks;

    // Per team, the tanks out of their base that may be aimed at.
    public List<List<Tank>> ListTeams = new List<List<Tank>>();

    public float TimeRespawn = 3f;
    // Ammo before the CountBullet talent.
    public int StartCountBullet = 3;

    private bool isBaseLevel;
    private bool isEnd;
    private int stage;
    private int[] healthBases;
    private Dictionary<Tank, Vector3> spawns = new Dictionary<Tank, Vector3>();

    private Tank Player
    {
        get { return PlayerController.Instance.MyTank; }
    }

    void Awake()
    {
        Instance = this;
    }

    public void InitLevelParams(int skin, int stage)
    {
        InitParams(skin, stage, true);
    }

    public void InitLowLevelParams(int skin, int stage)
    {
        InitParams(skin, stage, false);
    }

    /// <summary>
    /// Each talent's count indexes StaticData's difficulty tables. The player is team 0.
    /// </summary>
    void InitParams(int skin, int numStage, bool baseLevel)
    {
        StopAllCoroutines();
        isBaseLevel = baseLevel;
        stage = numStage;
        spawns.Clear();
        ListTeams.Clear();
        for (int t = 0; t < StaticData.CountTeams; t++)
        {
            ListTeams.Add(new List<Tank>());
        }

        SystemTalents ST = SystemTalents.Instance;
        PlayerController PC = PlayerController.Instance;
        PC.HealthMyTank = StaticData.HealthTankEnemy[ST.getStats("HealthTank")];
        PC.ReloadBullet = StaticData.ReloadBulletEnemy[ST.getStats("ReloadBullet")];
        PC.CountBullet = StartCountBullet + ST.getStats("CountBullet");
        PC.MaterialTank = skin;
        Player.Speed = StaticData.SpeedTankEnemy[ST.getStats("SpeedTank")];
        Player.ATT.DamageBullet = StaticData.DamageBulletEnemy[ST.getStats("DamageBullet")];
        Player.ATT.SpeedBullet = StaticData.SpeedBulletsEnemy[ST.getStats("SpeedBullet")];
        Player.ATT.currentModeAttack = 0;
        PC.Init(skin, 0);
    }

    /// <summary>
    /// Called by AIController.Start once the level scene has loaded.
    /// </summary>
    public void StartBattle()
    {
        AIController AC = AIController.Instance;
        healthBases = new int[AC.Bases.Length];
        for (int b = 0; b < healthBases.Length; b++)
        {
            healthBases[b] = StaticData.pointsForGame[stage];
        }
        for (int t = 0; t < AC.SpawnPoints.Length; t++)
        {
            // Child 0 of team 0 is the player's.
            for (int i = t == 0 ? 1 : 0; i < AC.SpawnPoints[t].childCount; i++)
            {
                SpawnTank(t, AC.SpawnPoints[t].GetChild(i).position);
            }
        }
        InitPlayerTank();
        GameController.Instance.Joystick.SetActive(true);
        GameController.Instance.PlaySoundGame();
    }

    /// <summary>
    /// Allies use index 0, enemies one by stage: stage 5 of 10 gives 2 of the 4 steps.
    /// </summary>
    int Difficulty(int team)
    {
        return team == Player.Team ? 0 : stage * StaticData.HealthTankEnemy.Length / StaticData.CountBigLevels;
    }

    void SpawnTank(int team, Vector3 position)
    {
        Tank tank = Instantiate(StaticData.Prefabs["Tank"]).GetComponent<Tank>();
        int d = Difficulty(team);
        tank.gameObject.tag = StaticData.TagTeamUnit + team;
        tank.Team = team;
        tank.Speed = StaticData.SpeedTankEnemy[d];
        tank.ReloadBullet = StaticData.ReloadBulletEnemy[d];
        tank.ATT.DamageBullet = StaticData.DamageBulletEnemy[d];
        tank.ATT.SpeedBullet = StaticData.SpeedBulletsEnemy[d];
        tank.ATT.currentModeAttack = StaticData.ModeAttackEnemy[Mathf.Min(d, StaticData.ModeAttackEnemy.Length - 1)];
        tank.ATT.InitMaterial = MaterialsForTanks[1 + team];
        spawns[tank] = position;
        Revive(tank);
    }

    /// <summary>
    /// On a shoot-out the tank is ready and in its team's list at once.
    /// </summary>
    void Revive(Tank tank)
    {
        tank.thisPosition = spawns[tank];
        tank.Init(StaticData.HealthTankEnemy[Difficulty(tank.Team)]);
        if (isBaseLevel)
        {
            tank.GetComponent<AIForTank>().Init(tank.Team);
        }
        else
        {
            tank.GetComponent<AIForTank>().InitLowLevel(tank.Team);
            EndRespawn(tank);
        }
    }

    public void EndRespawn(Tank tank)
    {
        if (!ListTeams[tank.Team].Contains(tank))
        {
            ListTeams[tank.Team].Add(tank);
        }
    }

    /// <summary>
    /// Also the revive after "continue", which lets the battle end again.
    /// </summary>
    public void InitPlayerTank()
    {
        isEnd = false;
        Vector3 spawn = AIController.Instance.SpawnPoints[0].GetChild(0).position;
        if (isBaseLevel)
        {
            PlayerController.Instance.InitPlayer(spawn, AIController.Instance.RespawnPoints[0].position);
        }
        else
        {
            PlayerController.Instance.InitPlayerLowLevel(spawn);
            EndRespawn(Player);
        }
    }

    /// <summary>
    /// Base level: respawn after TimeRespawn. Shoot-out: the player's tank lost loses, the last
    /// enemy lost wins.
    /// </summary>
    public void TankDestroyed(Tank tank)
    {
        ListTeams[tank.Team].Remove(tank);
        if (isBaseLevel)
        {
            if (tank == Player)
            {
                PlayerController.Instance.IsInitPlayer = false;
            }
            StartCoroutine(Respawn(tank));
        }
        else if (tank == Player || (tank.Team != Player.Team && ListTeams[tank.Team].Count == 0))
        {
            EndLevel(tank != Player);
        }
    }

    IEnumerator Respawn(Tank tank)
    {
        yield return new WaitForSeconds(TimeRespawn);
        if (tank == Player)
        {
            InitPlayerTank();
        }
        else
        {
            Revive(tank);
        }
    }

    /// <summary>
    /// Bases sit in AIController.Bases by team. An enemy base destroyed wins, the own one loses.
    /// </summary>
    public void DamageBase(Transform teamBase, int damage)
    {
        int team = System.Array.IndexOf(AIController.Instance.Bases, teamBase);
        healthBases[team] -= damage;
        if (healthBases[team] <= 0)
        {
            EndLevel(team != Player.Team);
        }
    }

    /// <summary>
    /// Several hits in one step end the level once.
    /// </summary>
    void EndLevel(bool win)
    {
        if (isEnd)
        {
            return;
        }
        isEnd = true;
        GameController.Instance.WinLevel = win;
        GameController.Instance.GameEnd = true;
    }
}
