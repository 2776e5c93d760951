/*
 * Holds a tank's visible parts, sounds, health bar and wreck effect, and fires its bullets from
 * pools. Awake gathers the mesh renderers and subscribes Mute and UnMute to the global audio
 * events. Init needs the tank's team: it builds the bullet tag and takes a wreck effect and a
 * health bar from their pools the first time. ShootBullet picks the bullet kind from
 * currentTypeAttack and the count from currentModeAttack. ViewEffectDeath hides the model, plays
 * an explosion and launches the wreck, and AfterDeath shows the model again.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdditionToTank : MonoBehaviour
{
    public Transform Tower;
    public Transform Body;
    public Transform SpawnPointBullet;
    /// <summary>
    /// A value of 0 fires one bullet, 1 fires two and any other value fires three. Mega bullets
    /// ignore this and always fire one.
    /// </summary>
    public int currentModeAttack;
    /// <summary>
    /// A value of 0 fires normal bullets, 1 fires ricochet bullets and any other value fires mega
    /// bullets.
    /// </summary>
    public int currentTypeAttack;

    public AudioSource[] AS;

    public SliderForUnit SFU;
    public SpriteRenderer SRAround;

    private List<GameObject> Details = new List<GameObject>();
    private Tank MyTank;
    /// <summary>
    /// Holds every renderer InitMaterial repaints: each child of Body, the Tower, the Tower's first
    /// child and Body itself, all collected in Awake.
    /// </summary>
    private List<MeshRenderer> TankMR = new List<MeshRenderer>();
    private string tagBullet;

    FlyDetails FD;
    private GameObject tempGO;
    private Transform myTrans;
    private int num;
    private int damageBullet;
    private float speedBullet;
    /// <summary>
    /// Keeps the last material applied and hands it to the wreck effect, so its pieces match the
    /// tank.
    /// </summary>
    private Material mat;

    public int DamageBullet
    {
        get{return damageBullet; }
        set { damageBullet = value; }
    }

    public float SpeedBullet
    {
        get { return speedBullet; }
        set { speedBullet = value; }
    }

    public void Mute()
    {
        for (int i = 0; i < AS.Length; i++)
        {
            AS[i].mute = true;
        }
    }
    public void UnMute()
    {
        for (int i = 0; i < AS.Length; i++)
        {
            AS[i].mute = false;
        }
    }

    public Vector3 thisPosition
    {
        get { return myTrans.position; }
        set{ myTrans.position = value; }
    }

    public Material InitMaterial
    {
        set {
            for ( num = 0; num < TankMR.Count; num++)
            {
                TankMR[num].material = value;
            }
            mat = value;
        }
    }

    public void Init()
    {
        // The tag is the team bullet tag with the team number appended, so MyTank.Team must be set
        // before Init runs.
        tagBullet = StaticData.TagTeamBullets + MyTank.Team;

        // The wreck effect and health bar are taken from their pools only on the first Init and
        // kept for later respawns.
        if(FD == null)
        {
            FD = BattleController.Instance.DestroyTankPull.PopNoActive().GetComponent<FlyDetails>();
        }

        if (SFU == null)
        {
            SFU = BattleController.Instance.SliderHPPull.PopNoActive().GetComponent<SliderForUnit>();
            SFU.Target = myTrans;
        }

        SFU.ActiveGO = true;      
    }
    
    void Awake()
    {   
        myTrans = transform;
        MyTank = GetComponent<Tank>();

        for (num = 0; num < Body.childCount; num++)
        {
            Details.Add(Body.GetChild(num).gameObject);
            TankMR.Add(Details[num].GetComponent<MeshRenderer>());
        }
        TankMR.Add(Tower.gameObject.GetComponent<MeshRenderer>());
        TankMR.Add(Tower.GetChild(0).gameObject.GetComponent<MeshRenderer>());
        TankMR.Add(Body.gameObject.GetComponent<MeshRenderer>());

        AudioController.Instance.UnMuteAllAudio += UnMute;
        AudioController.Instance.MuteAllAudio += Mute;
    }
    
    /// <summary>
    /// A tank that leaves with its scene gives its wreck effect and health bar back to their pools.
    /// </summary>
    void OnDestroy()
    {
        // FD is assigned only in Init, so a tank that was never initialised returns nothing to the
        // pools.
        if (FD != null)
        {
            BattleController.Instance.DestroyTankPull.ReturnInPull(FD.gameObject);
            BattleController.Instance.SliderHPPull.ReturnInPull(SFU.gameObject);
        }
    }

    public void ShootBullet()
    {
        
            if (currentTypeAttack == 0)
            {
                CreateBullet();
            }
            else
            {
                if (currentTypeAttack == 1)
                {
                    CreateRicochetBullet();
                }
                else
                {
                    CreateMegaBullet();
                }
            }
    }
    
    /// <summary>
    /// LifeTime must be set last. Its setter activates the wreck, whose OnEnable reads the target
    /// and material set just above.
    /// </summary>
    public void ViewEffectDeath(float LT)
    {
        Body.gameObject.SetActive(false);
        Tower.gameObject.SetActive(false);
        Explosion();

        FD.Target = myTrans;
        FD.InitMaterial = mat;
        FD.LifeTime = LT;
    }

    public  void AfterDeath()
    {
        Body.gameObject.SetActive(true);
        Tower.gameObject.SetActive(true);
        SFU.ActiveGO = false;
    }

    /// <summary>
    /// Pop returns null when the pool has no free object. A new one is then made from the prefab
    /// and registered, the same pattern the bullet functions use.
    /// </summary>
    void Explosion()
    {
        tempGO = BattleController.Instance.ExplosionTank.Pop();
        if (tempGO == null)
        {
            tempGO = Instantiate(StaticData.Prefabs["ExplosionTank"]);
            BattleController.Instance.ExplosionTank.AddToPull(tempGO);
        }

        tempGO.transform.position = myTrans.position;
        tempGO.transform.rotation = myTrans.rotation;

        // Subscribed once per pooled object, however often it is reused.
        tempGO.GetComponent<ReturnInPullObject>().BackToPull -= ReturnExplosion;
        tempGO.GetComponent<ReturnInPullObject>().BackToPull += ReturnExplosion;
    }

    static void ReturnExplosion(GameObject arg1)
    {
        BattleController.Instance.ExplosionTank.ReturnInPull(arg1);
    }

    #region BulletFunction
    /// <summary>
    /// The index picks an entry of StaticData.DirectionForBullets. A newly created pooled bullet
    /// gets its Bullet component added once, at creation.
    /// </summary>
    void CreateBulletFunction(int num)
    {
        tempGO = BattleController.Instance.BulletPull.Pop();
        if (tempGO == null)
        {
            tempGO = Instantiate(StaticData.Prefabs["BulletMyTank"]);
            tempGO.AddComponent<Bullet>();
            BattleController.Instance.BulletPull.AddToPull(tempGO);
        }
        
        tempGO.GetComponent<Bullet>().Init(SpawnPointBullet.position, Tower.rotation.eulerAngles, StaticData.DirectionForBullets[num], tagBullet, speedBullet, damageBullet, MyTank.Team);

        // Only bullets fired by the player's own tank are flagged.
        if (PlayerController.Instance.MyTank == MyTank)
        {
            tempGO.GetComponent<Bullet>().IsPlayerBullet = true;
        }
    }

    void CreateRicochetBulletFunction(int num)
    {
        tempGO = BattleController.Instance.BulletRicochetPull.Pop();
        if (tempGO == null)
        {
            tempGO = Instantiate(StaticData.Prefabs["BulletMyTank"]);
            tempGO.AddComponent<BulletRicochet>();
            BattleController.Instance.BulletRicochetPull.AddToPull(tempGO);
        }

        tempGO.GetComponent<BulletRicochet>().Init(SpawnPointBullet.position, Tower.rotation.eulerAngles, StaticData.DirectionForBullets[num], tagBullet, MyTank.Team);

    }

    public void CreateBullet()
    {
        if (currentModeAttack == 0)
        {
            CreateBulletFunction(0);
        }
        else
        {
            if (currentModeAttack == 1)
            {
                for (num = 0; num < 2; num++)
                {
                    CreateBulletFunction(num);
                }
            }
            else
            {
                for (num = 0; num < 3; num++)
                {
                    CreateBulletFunction(num);
                }
            }
        }
    }

    /// <summary>
    /// In two-shot mode, ricochet bullets use direction entries 1 and 2 instead of the 0 and 1 that
    /// normal bullets use.
    /// </summary>
    public void CreateRicochetBullet()
    {
        if (currentModeAttack == 0)
        {
            CreateRicochetBulletFunction(0);
        }
        else
        {
            if (currentModeAttack == 1)
            {
                for (num = 0; num < 2; num++)
                {
                    CreateRicochetBulletFunction(num+1);
                }
            }
            else
            {
                for (num = 0; num < 3; num++)
                {
                    CreateRicochetBulletFunction(num);
                }
            }
        }
    }
    public void CreateMegaBullet()
    {
        tempGO = BattleController.Instance.MegaBulletPull.Pop();
        if (tempGO == null)
        {
            tempGO = Instantiate(StaticData.Prefabs["BulletMyTank"]);
            tempGO.AddComponent<BulletMega>();
            BattleController.Instance.MegaBulletPull.AddToPull(tempGO);
        }
        // Always uses the first direction entry and takes no speed or damage value, unlike normal
        // bullets.
        tempGO.GetComponent<BulletMega>().Init(SpawnPointBullet.position, Tower.rotation.eulerAngles, StaticData.DirectionForBullets[0], 3, tagBullet, MyTank.Team);
    }
    #endregion

    public void ChangeAttack()
    {
        
    }
   }
