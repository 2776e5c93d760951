/*
 * Drives one computer-controlled tank. A NavMeshAgent moves it toward TargetMove, Update checks
 * for arrival, and a repeating target scan chooses what the tank shoots at through
 * MyTank.TargetAttack. After Init the tank stays in its respawn state until it reaches targetMove;
 * WhileRespawn then marks it ready and starts ChangeTarget every 0.5 s along with the ChangeState
 * coroutine. InitLowLevel skips that wait and starts ChangeTargetLowLevel at once, which never
 * gathers enemy bases. StopAll halts the agent and cancels both the repeating invoke and the
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIForTank : MonoBehaviour
{
    /// <summary>
    /// ChangePoint means a destination was set and not yet reached. OnPoint means the tank has
    /// arrived or is idle, which outside code reads through GetWalkStateOnPoint.
    /// </summary>
    public enum WalkStateTank
    {
        ChangePoint,OnPoint
    }
    
    public NavMeshAgent AICtrl;
    public Tank MyTank;
    public DetectionEnemy DE;
    public StructAIScripts StateAI;

    private GameClass GC;
    private Vector3 targetMove;
    private Ray ray;
    private RaycastHit hit;
    private Vector3 atemp;
    private float radiusAttack;
    private float distanseToMoveEnd;
    private WalkStateTank wST;
    /// <summary>
    /// Holds enemy transforms in range. It is rebuilt from scratch on each scan and is also fed by
    /// the DetectionEnemy trigger events through AddTarget and RemoveTarget.
    /// </summary>
    private List<Transform> Targets = new List<Transform>();
    private List<Tank> tempTargets = new List<Tank>();
    private float radiusAttackBase;
    private float min;
    /// <summary>
    /// These loop counters are shared: isTargetBase and the scan loops both use i, so isTargetBase
    /// must finish before the visibility loop starts.
    /// </summary>
    private int k, i, minNum;
    /// <summary>
    /// Holds the indices into Targets of the targets a turret ray actually reaches; k of them are
    /// valid.
    /// </summary>
    private int[] ttemp;


    public int Team
    {
        get { return MyTank.Team; }
    }
    public GameClass getGameClass
    {
        get { return GC; }
    }

    public Vector3 TargetMove
    {
        get
        {
            return targetMove;
        }

        // The setter is ignored while the agent is disabled, for example after StopAll. Otherwise
        // the new destination resets the state to ChangePoint, so Move watches for arrival again.
        set
        {
            if (AICtrl.enabled)
            {
                targetMove = value;
                AICtrl.SetDestination(targetMove);
                wST = WalkStateTank.ChangePoint;
            }
        }
    }
    public bool GetWalkStateOnPoint
    {
        get
        {
            return wST ==WalkStateTank.OnPoint;
        }
    }
    public void SetWalkStateOnPoint()
    {
        wST = WalkStateTank.OnPoint;
    }

    public void StopAll(Tank tak)
    {
        AICtrl.Stop();
        AICtrl.enabled = false;
        StopAllCoroutines();
        CancelInvoke();
    }

    void Awake()
    {
        if(AICtrl!=null)
        {
            // All three distances scale with the tank's x scale. Example: an agent radius of 1 and
            // a scale of 2 give an arrival distance of (1+2)*2 = 6, a unit attack radius of 31*2 =
            // 62 and a base attack radius of 47.5*2 = 95.
            distanseToMoveEnd = (AICtrl.radius + 2) * MyTank.ThisTrans.localScale.x;
            radiusAttack = (30 + AICtrl.radius)* MyTank.ThisTrans.localScale.x;
            radiusAttackBase = (47.5f)* MyTank.ThisTrans.localScale.x;
        }         
    }
    
    /// <summary>
    /// Clears targets and re-enables the agent at the tank's speed, then initialises the trigger
    /// sensor and GameClass with the base index. It does not mark the tank ready, so scanning
    /// starts only once WhileRespawn sees the tank arrive.
    /// </summary>
    public void Init(int whatBase)
    {
        if (GC == null)
        {
            GC = GetComponent<GameClass>();
        }

        Targets.Clear();
        MyTank.TargetAttack = null;

        AICtrl.enabled = true;
        AICtrl.Resume();

        AICtrl.speed = MyTank.Speed;
        DE.Init();
        GC.Init(whatBase);
    }

    public void InitLowLevel(int whatBase)
    {
        if (GC == null)
        {
            GC = GetComponent<GameClass>();
        }

        Targets.Clear();
        MyTank.TargetAttack = null;

        AICtrl.enabled = true;
        AICtrl.Resume();

        AICtrl.speed = MyTank.Speed;
        DE.Init();
        GC.Init(whatBase);
        #region
        // Unlike Init, this makes the tank ready immediately and starts scanning without waiting
        // for it to reach a respawn point.
        MyTank.SetGameStateReady();
        wST = WalkStateTank.OnPoint;

        GC.InitAfterRespawn();

        InvokeRepeating("ChangeTargetLowLevel",0,0.5f);
        #endregion
    }

   

    public void AddTarget(Transform tf)
    {
        if(!Targets.Contains(tf))
        {
            Targets.Add(tf);
        }
    }

    /// <summary>
    /// Clears the current attack target first if it is the one leaving, so the tank stops aiming at
    /// an object it no longer tracks.
    /// </summary>
    public void RemoveTarget(Transform tf)
    {
        if (MyTank.TargetAttack == tf)
        {
            MyTank.TargetAttack = null;
        }
        if (Targets.Contains(tf))
        {
            Targets.Remove(tf);
        }
    }

    #region AI

    /// <summary>
    /// Returns true when some enemy base in Targets is the first thing hit by a level ray from the
    /// turret within radiusAttack, and makes that base the attack target. When several bases are
    /// visible, the last one in AIController's array wins.
    /// </summary>
    bool isTargetBase()
    {
        bool fg = false;

        for ( i = 0; i < AIController.Instance.Bases.Length; i++)
        {
            if (Targets.Contains(AIController.Instance.Bases[i]))
            {
                atemp = AIController.Instance.Bases[i].position - MyTank.thisPosition;
                // Zeroing y keeps the ray horizontal, so height differences do not tilt it.
                atemp.y = 0;

                ray.direction = atemp;
                ray.origin = MyTank.ATT.Tower.position;

                if (Physics.Raycast(ray, out hit, radiusAttack))
                {
                    if (hit.transform == AIController.Instance.Bases[i])
                    {
                        MyTank.TargetAttack = AIController.Instance.Bases[i];
                        fg = true;
                    }
                }
            }
        }

        return fg;
    }

    /// <summary>
    /// Rebuilds Targets with enemy tanks of every other team within radiusAttack. It also adds
    /// bases whose tag differs from this team's base tag, using the larger radiusAttackBase.
    /// </summary>
    void DetectionEnemy()
    {
        Targets.Clear();

        for (int h = 0; h < BattleController.Instance.ListTeams.Count; h++)
        {
            if (h != MyTank.Team)
            {
                tempTargets = BattleController.Instance.ListTeams[h];

                for (int j = 0; j < tempTargets.Count; j++)
                {
                    if (Vector3.Distance(tempTargets[j].thisPosition, MyTank.thisPosition) <= radiusAttack)
                    {
                        Targets.Add(tempTargets[j].ThisTrans);
                    }
                }

                for (int j = 0; j < AIController.Instance.Bases.Length; j++)
                {
                    if (AIController.Instance.Bases[j].tag != StaticData.TagTeamBase + MyTank.Team)
                    {
                        if (Vector3.Distance(AIController.Instance.Bases[j].position, MyTank.thisPosition) <= radiusAttackBase)
                        {
                            Targets.Add(AIController.Instance.Bases[j]);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works like DetectionEnemy but gathers enemy tanks only, never bases.
    /// </summary>
    void DetectionEnemyLowLevel()
    {
        Targets.Clear();

        for (int h = 0; h < BattleController.Instance.ListTeams.Count; h++)
        {
            if (h != MyTank.Team)
            {
                tempTargets = BattleController.Instance.ListTeams[h];

                for (int j = 0; j < tempTargets.Count; j++)
                {
                    if (Vector3.Distance(tempTargets[j].thisPosition, MyTank.thisPosition) <= radiusAttack)
                    {
                        Targets.Add(tempTargets[j].ThisTrans);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A base in clear line of sight takes priority. Otherwise the nearest target the turret ray
    /// reaches is chosen. With nothing visible, the attack target is cleared and the agent resumes.
    /// </summary>
    void ChangeTarget()
    {
        DetectionEnemy();
        if (Targets.Count == 0)
        {
            AICtrl.Resume();
        }
        else
        {
            if (!isTargetBase())
            {
                ttemp = new int[Targets.Count];

                // -1 marks that no visible target has been recorded yet; the first visible hit
                // overwrites it with its index.
                ttemp[0] = -1;
                k = 0;
                for ( i = 0; i < Targets.Count; i++)
                {
                    atemp = Targets[i].position - MyTank.thisPosition;
                    atemp.y = 0;

                    ray.direction = atemp;
                    ray.origin = MyTank.ATT.Tower.position;

                    if (Physics.Raycast(ray, out hit, radiusAttack))
                    {
                        if (hit.transform == Targets[i])
                        {
                            ttemp[k++] = i;
                        }
                    }
                }


                // Example: Targets holds A at 12, B at 5 and C at 8, with C behind a wall. ttemp
                // starts with 0 and 1, k is 2, the distances are 12 and 5, and B becomes the
                // attack target.
                if (ttemp[0] != -1)
                {
                    float[] tempArr = new float[k];
                    for ( i = 0; i < k; i++)
                    {
                        tempArr[i] = Vector3.Distance(MyTank.thisPosition, Targets[ttemp[i]].position);
                    }

                    min = tempArr[0];
                    minNum = ttemp[0];

                    for ( i = 1; i < k; i++)
                    {
                        if (tempArr[i] < min)
                        {
                            min = tempArr[i];
                            minNum = ttemp[i];
                        }
                    }
                    MyTank.TargetAttack = Targets[minNum];
                }
                else
                {
                    if (MyTank.TargetAttack != null)
                    {
                        MyTank.TargetAttack = null;
                    }
                    AICtrl.Resume();
                }
            }
        }
    }

    /// <summary>
    /// This is the counterpart of ChangeTarget used after InitLowLevel. Its scan adds no bases, so
    /// the choice falls to the nearest enemy tank the turret ray reaches.
    /// </summary>
    void ChangeTargetLowLevel()
    {
        DetectionEnemyLowLevel();
        if (Targets.Count == 0)
        {
            AICtrl.Resume();
        }
        else
        {
            if (!isTargetBase())
            {
                ttemp = new int[Targets.Count];

                ttemp[0] = -1;
                k = 0;
                for (i = 0; i < Targets.Count; i++)
                {
                    atemp = Targets[i].position - MyTank.thisPosition;
                    atemp.y = 0;

                    ray.direction = atemp;
                    ray.origin = MyTank.ATT.Tower.position;

                    if (Physics.Raycast(ray, out hit, radiusAttack))
                    {
                        if (hit.transform == Targets[i])
                        {
                            ttemp[k++] = i;
                        }
                    }
                }


                if (ttemp[0] != -1)
                {
                    float[] tempArr = new float[k];
                    for (i = 0; i < k; i++)
                    {
                        tempArr[i] = Vector3.Distance(MyTank.thisPosition, Targets[ttemp[i]].position);
                    }


                    minNum = ttemp[0];
                    min = tempArr[0];

                    for (i = 1; i < k; i++)
                    {
                        if (tempArr[i] < min)
                        {
                            min = tempArr[i];
                            minNum = ttemp[i];
                        }
                    }
                    MyTank.TargetAttack = Targets[minNum];
                }
                else
                {
                    if (MyTank.TargetAttack != null)
                    {
                        MyTank.TargetAttack = null;
                    }
                    AICtrl.Resume();
                }
            }
        }
    }

    /// <summary>
    /// Every 3 s this rolls 0, 1 or 2. A 0 stops the agent and a 1 resumes it. A 2 resumes it and
    /// marks the tank as already at its point by setting targetMove to its own position, without
    /// calling SetDestination.
    /// </summary>
    IEnumerator ChangeState()
    {
        while (true)
        {
            yield return new WaitForSeconds(3f);
            if (AICtrl != null)
            {
                int rnd = Random.Range(0, 3);
                if (rnd == 0)
                {
                    AICtrl.Stop();
                }
                else
                {
                    if (rnd == 1)
                    {
                        AICtrl.Resume();
                    }
                    else
                    {
                        AICtrl.Resume();
                        targetMove = MyTank.thisPosition;
                        wST = WalkStateTank.OnPoint;
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// While travelling, this switches to OnPoint once the tank is within distanseToMoveEnd of
    /// targetMove. Only the TargetMove setter switches it back.
    /// </summary>
    void Move()
    {
        if(wST != WalkStateTank.OnPoint)
        {
            if(Vector3.Distance(MyTank.thisPosition,targetMove) <= distanseToMoveEnd)
            {
                wST =WalkStateTank.OnPoint;
            }
        }
    }

    /// <summary>
    /// Runs each frame while the tank respawns. Reaching targetMove ends the respawn: the tank
    /// becomes ready, BattleController is told, GameClass reinitialises, and scanning and random
    /// state changes begin.
    /// </summary>
    void WhileRespawn()
    {
        if (Vector3.Distance(MyTank.thisPosition, targetMove) <= distanseToMoveEnd)
        {
            MyTank.SetGameStateReady();
            wST = WalkStateTank.OnPoint;

            BattleController.Instance.EndRespawn(MyTank);

            GC.InitAfterRespawn();
            // These keep running until StopAll cancels both of them.
            InvokeRepeating("ChangeTarget", 0, 0.5f);
            StartCoroutine("ChangeState");
        }
    }
    
    /// <summary>
    /// Ready tanks track arrival and respawning tanks wait to reach their respawn target. Any other
    /// state does nothing here.
    /// </summary>
    void Update()
    {
        if (MyTank.GetGameStateReady)
        {
            Move();
        }
        else
        {
            if (MyTank.GetGameStateRespawn)
            {
                WhileRespawn();
            }
        }
    }
}
