using UnityEngine;

/// <summary>
/// A pooled bullet. Each fixed step it casts its path ahead: it passes its own team, damages an
/// enemy tank or base, bursts and goes back to its pool; unspent, it goes back after
/// StaticData.LifeOfBullet seconds.
/// </summary>
public class Bullet : MonoBehaviour
{
    public bool IsPlayerBullet;

    protected Vector3 direction;
    protected RaycastHit hit;
    private float speed;
    private int damage;
    private int team;

    protected virtual MyPull Pull
    {
        get { return BattleController.Instance.BulletPull; }
    }

    public void Init(Vector3 position, Vector3 towerEuler, Vector3 dir, string tagBullet, float speedBullet, int damageBullet, int teamBullet)
    {
        IsPlayerBullet = false;
        gameObject.tag = tagBullet;
        direction = Quaternion.Euler(towerEuler) * dir;
        transform.position = position;
        transform.rotation = Quaternion.LookRotation(direction);
        speed = speedBullet;
        damage = damageBullet;
        team = teamBullet;

        CancelInvoke();
        Invoke("Back", StaticData.LifeOfBullet);
    }

    void FixedUpdate()
    {
        float step = speed * Time.fixedDeltaTime;
        if (Physics.Raycast(new Ray(transform.position, direction), out hit, step) && Hit())
        {
            return;
        }
        transform.position += direction * step;
    }

    /// <summary>
    /// False lets the bullet fly on (its own team's tank or base).
    /// </summary>
    bool Hit()
    {
        Tank tank = hit.collider.GetComponent<Tank>();
        string tagHit = hit.collider.tag;
        if (tank != null)
        {
            if (tank.Team == team)
            {
                return false;
            }
            tank.Damage(damage, IsPlayerBullet);
        }
        else if (tagHit.StartsWith(StaticData.TagTeamBase))
        {
            if (tagHit == StaticData.TagTeamBase + team)
            {
                return false;
            }
            BattleController.Instance.DamageBase(hit.transform, damage);
        }
        else if (Bounce())
        {
            return true;
        }

        GameObject burst = Instantiate(StaticData.Prefabs["BulletExplosion"]);
        burst.transform.position = hit.point;
        burst.AddComponent<ReturnInPullObject>().BackToPull += Destroy;
        Back();
        return true;
    }

    /// <summary>
    /// Called on a hit that is neither a tank nor a base; true means the bullet flies on.
    /// </summary>
    protected virtual bool Bounce()
    {
        return false;
    }

    void Back()
    {
        CancelInvoke();
        Pull.ReturnInPull(gameObject);
    }
}
