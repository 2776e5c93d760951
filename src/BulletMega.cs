using UnityEngine;

/// <summary>
/// One heavy bullet at StaticData.SpeedBullets with the damage it is given.
/// </summary>
public class BulletMega : Bullet
{
    protected override MyPull Pull
    {
        get { return BattleController.Instance.MegaBulletPull; }
    }

    public void Init(Vector3 position, Vector3 towerEuler, Vector3 dir, int damageBullet, string tagBullet, int teamBullet)
    {
        Init(position, towerEuler, dir, tagBullet, StaticData.SpeedBullets, damageBullet, teamBullet);
    }
}
