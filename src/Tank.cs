using UnityEngine;

/// <summary>
/// Health, state and aim of one tank, the player's or a computer one. A computer tank that is
/// ready fires at its TargetAttack every ReloadBullet seconds.
/// </summary>
public class Tank : MonoBehaviour
{
    enum StateTank
    {
        Respawn, Ready, Dead
    }

    public int Team;
    public float Speed;
    public float ReloadBullet;
    public float LifeTimeDetails = 3f;
    public AdditionToTank ATT;
    public Transform TargetAttack;

    private StateTank state;
    private int health;
    private int maxHealth;
    private float timeShoot;
    private AIForTank AI;
    private Vector3 dir;

    public Transform ThisTrans
    {
        get { return transform; }
    }

    public Vector3 thisPosition
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public bool GetGameStateReady
    {
        get { return state == StateTank.Ready; }
    }

    public bool GetGameStateRespawn
    {
        get { return state == StateTank.Respawn; }
    }

    public bool IsRespawnPlayer
    {
        get { return state == StateTank.Respawn; }
    }

    void Awake()
    {
        if (ATT == null)
        {
            ATT = GetComponent<AdditionToTank>();
        }
        AI = GetComponent<AIForTank>();
    }

    /// <summary>
    /// The team must be set first (ATT.Init builds the bullet tag from it). A tank that was
    /// destroyed gets its body back first.
    /// </summary>
    public void Init(int healthTank)
    {
        if (state == StateTank.Dead)
        {
            ATT.AfterDeath();
        }
        health = maxHealth = healthTank;
        state = StateTank.Respawn;
        gameObject.SetActive(true);
        ATT.Init();
        ATT.SFU.Value = (float)health / maxHealth;
    }

    public void SetGameStateReady()
    {
        state = StateTank.Ready;
    }

    public bool MayShoot(int countBullet)
    {
        return state == StateTank.Ready && countBullet >= ATT.currentModeAttack + 1;
    }

    public void Shoot()
    {
        RotateTower();
        ATT.ShootBullet();
    }

    /// <summary>
    /// Bullets leave along the tower's -X, so the tower turns its -X to the target on the ground
    /// plane: a target straight along +X gives 180 degrees.
    /// </summary>
    public void RotateTower()
    {
        dir = TargetAttack.position - ATT.Tower.position;
        ATT.Tower.rotation = Quaternion.Euler(0f, Mathf.Atan2(dir.z, -dir.x) * Mathf.Rad2Deg, 0f);
    }

    /// <summary>
    /// A bullet's hit. At 0 health the tank is destroyed: a computer tank stops and leaves its
    /// zones and the scene, and BattleController is told.
    /// </summary>
    public void Damage(int damage, bool isPlayerBullet)
    {
        if (state == StateTank.Dead)
        {
            return;
        }
        health -= damage;
        ATT.SFU.Value = (float)health / maxHealth;
        if (AI == null && GameController.Instance.Vibration)
        {
            Handheld.Vibrate();
        }
        if (health > 0)
        {
            return;
        }

        state = StateTank.Dead;
        ATT.ViewEffectDeath(LifeTimeDetails);
        ATT.SFU.ActiveGO = false;
        if (AI != null)
        {
            AI.StopAll(this);
            ZonesController.Instance.RemoveTankFromZones(AI);
            ZonesController.Instance.RemoveTankOfZone(AI.StateAI.Zone, Team);
            ZonesController.Instance.RemoveTankOfZone(AI.StateAI.OldZone, Team);
            gameObject.SetActive(false);
        }
        if (isPlayerBullet)
        {
            GameController.Instance.ExtraMoney();
        }
        BattleController.Instance.TankDestroyed(this);
    }

    void Update()
    {
        if (AI == null || state != StateTank.Ready || TargetAttack == null || !TargetAttack.gameObject.activeInHierarchy)
        {
            return;
        }
        RotateTower();
        timeShoot += Time.deltaTime;
        if (timeShoot >= ReloadBullet)
        {
            timeShoot = 0f;
            ATT.ShootBullet();
        }
    }
}
