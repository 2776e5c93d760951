using UnityEngine;

/// <summary>
/// Flies at StaticData.SpeedBullets and bounces off walls up to StaticData.CountRicochet times.
/// </summary>
public class BulletRicochet : Bullet
{
    public int DamageRicochet = 1;

    private int countBounce;

    protected override MyPull Pull
    {
        get { return BattleController.Instance.BulletRicochetPull; }
    }

    public void Init(Vector3 position, Vector3 towerEuler, Vector3 dir, string tagBullet, int teamBullet)
    {
        countBounce = 0;
        Init(position, towerEuler, dir, tagBullet, StaticData.SpeedBullets, DamageRicochet, teamBullet);
    }

    /// <summary>
    /// The bullet stays where it is this step and leaves along the mirrored direction.
    /// </summary>
    protected override bool Bounce()
    {
        if (countBounce >= StaticData.CountRicochet)
        {
            return false;
        }
        countBounce++;
        direction = Vector3.Reflect(direction, hit.normal);
        transform.rotation = Quaternion.LookRotation(direction);
        return true;
    }
}
