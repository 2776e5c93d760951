/*
 * Controls the player's tank from touch input: taps outside the joystick area and off any UI
 * element become shots at the ground point under the finger. Ammo is a counter that the ReloadAmmo
 * coroutine refills one bullet at a time, while VisualReloadAmmo fills the reload gauge, and
 * curCountBullet passes every change to UIController. Init must run before play, because it turns
 * on input and works out the reload time per bullet. After InitPlayer, FixedUpdate drives the tank
 * to its respawn point and then hands it back to BattleController.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;

    public Tank MyTank;

    public Camera MainCam;
    public int TypeCam;
    public Transform ForPosition;

    public CharacterController CharCtrl;
    public DemoRpgCharaCS Freak2;

    public EventSystem ES;
    public GraphicRaycaster GR;

    public Image ReloadImage;


	/// <summary>
	/// Reused on each tap to collect the UI hits under the finger without allocating a new list.
	/// </summary>
	List<RaycastResult> list = new List<RaycastResult>();
	PointerEventData pED;
	
    int sizeX;
    int sizeY;
    int materialTank;
    public int MaterialTank { get { return materialTank; } set { materialTank = value; } }
    bool isInitPlayer;
    bool isRespawnPoint;
    bool isInitCotroller;
    bool pauseGame;

    RaycastHit[] hits;
    Ray ray;




    Vector2 tempToMove = new Vector2();
    Vector2 tempPos = new Vector2();
    Vector3 posBegin;
    float timeToReload;
    float fillInTime;
    int num;
    int countBullet;
    int CurCountBullet;
    int healthTank;
    Color32 colorGreen = new Color32(241, 255, 151, 255);
    Color32 colorBlue = new Color32(147, 232, 254, 255);

    public int HealthMyTank { get { return healthTank; } set { healthTank = value; } }
    public bool PauseGame { get { return pauseGame; } set { pauseGame = value; } }
    /// <summary>
    /// Setting true enables movement, refills the ammo, restarts the reload loop and re-initialises
    /// the tank with healthTank; setting false hides the tank and stops both reload coroutines.
    /// </summary>
    public bool IsInitPlayer
    {
        get { return isInitPlayer; }
        set
        {
            isInitPlayer = value;
            if (isInitPlayer)
            {
                Instance.CharCtrl.enabled = true;
                curCountBullet = countBullet;
                ReloadImage.fillAmount = 1f;
                ReloadImage.color = colorGreen;
                // Stopping first keeps only one ReloadAmmo loop running when the setter runs
                // twice.
                StopCoroutine("ReloadAmmo");
                StartCoroutine("ReloadAmmo");
                MyTank.Init(healthTank);             
            }
            else
            {
                //правильное отключение бака
                MyTank.gameObject.SetActive(false);
                StopCoroutine("ReloadAmmo");
                StopCoroutine("VisualReloadAmmo");
            }
        }
    }
    public bool IsRespawnPlayer { get { return MyTank.IsRespawnPlayer; } }

    public float ReloadBullet { get { return timeToReload; } set { timeToReload = value; } }
    public int CountBullet { get { return countBullet; } set { countBullet = value; } }

    // Круговое изменение типа атаки
    public void ChangeModeAttackCircle()
    {
        // 1 - нет таланта на атаку
        int countStats = SystemTalents.Instance.getStats("ModeAttack");
        if (countStats != 1)
        {
            // Cycles through the unlocked modes: with 3 stats the mode goes 0, 1, 2, 0.
            MyTank.ATT.currentModeAttack = (MyTank.ATT.currentModeAttack + 1) % countStats;
            // Mode n costs n+1 bullets, so the button is shown as off while fewer remain.
            if (CurCountBullet < (MyTank.ATT.currentModeAttack+1))
            {
                UIController.Instance.ChangeSpriteOffButtonChangeBullet(MyTank.ATT.currentModeAttack);
            }
            else
            {
                UIController.Instance.ChangeSpriteButtonChangeBullet(MyTank.ATT.currentModeAttack);
            }
        }
    }
    // Конкретное изменение типа атаки
    public void ChangeModeAttack(int tInt)
    {
        MyTank.ATT.currentModeAttack = tInt;
        if (CurCountBullet < (MyTank.ATT.currentModeAttack + 1))
        {
            UIController.Instance.ChangeSpriteOffButtonChangeBullet(MyTank.ATT.currentModeAttack);
        }
        else
        {
            UIController.Instance.ChangeSpriteButtonChangeBullet(MyTank.ATT.currentModeAttack);
        }
    }


    

    /// <summary>
    /// Every ammo change passes through here: UIController gets the old and new counts before the
    /// field changes, then the change-bullet button is shown as off when the current mode costs
    /// more than remains.
    /// </summary>
    public int curCountBullet
    {
        get { return CurCountBullet; }
        set
        {
            UIController.Instance.ChangeImageCountBullet(CurCountBullet,value);
            CurCountBullet = value;
            if (CurCountBullet < (MyTank.ATT.currentModeAttack + 1))
            {
                UIController.Instance.ChangeSpriteOffButtonChangeBullet(MyTank.ATT.currentModeAttack);
            }
            else
            {
                UIController.Instance.ChangeSpriteButtonChangeBullet(MyTank.ATT.currentModeAttack);
            }
        }
    }




    void Awake()
    {
        Instance = this;
        pED = new PointerEventData(ES);
        YI_endframe = new WaitForEndOfFrame();
        YI_fixed = new WaitForFixedUpdate();
    }

    void Start()
    {


        TouchStick tTS = TouchController.Instance2.GetStick(0);

        // Converts the stick size plus twice its horizontal margin from centimetres to inches
        // (/2.54), then to pixels with Screen.dpi: 3 cm plus two 0.5 cm margins at 160 dpi gives
        // 252.
        sizeX = System.Convert.ToInt32(
            (tTS.sizeCm + TouchController.Instance2.layoutBoxes[tTS.layoutBoxId].horzMarginMax*2f) 
            / 2.54f * Screen.dpi);

        // Trims 10% off the width and, below, 20% off the height, so 252 becomes 227; taps inside
        // this bottom-left rectangle belong to the joystick.
        sizeX -= sizeX / 10;

        sizeY = System.Convert.ToInt32((tTS.sizeCm + TouchController.Instance2.layoutBoxes[tTS.layoutBoxId].vertMarginMax * 2f) / 2.54f * Screen.dpi);


        sizeY -= sizeY / 5;

    }

   
    public void InitPlayer(Vector3 pos, Vector3 movePos)
    {
        MyTank.gameObject.SetActive(true);
        MyTank.thisPosition = pos;
        IsInitPlayer = true;
        // posBegin is the respawn point the tank drives to, and tempToMove keeps its x and z for
        // the distance test in FixedUpdate.
        posBegin = movePos;
        tempToMove.x = movePos.x;
        tempToMove.y = movePos.z;
        isRespawnPoint = true;
    }
    public void InitPlayerLowLevel(Vector3 pos)
    {
        MyTank.gameObject.SetActive(true);
        MyTank.thisPosition = pos;
        IsInitPlayer = true;
        Freak2.angle = MyTank.ThisTrans.rotation.eulerAngles.y;

        MyTank.SetGameStateReady();
    }
       
    void MayShoot(int numTouch)
    {
        if (CameraController.Instance.CurrentMode == 0)
        {
            // Camera mode 0 casts a ray through the tapped pixel; the other mode casts one from
            // the tank towards the tapped point in world space.
            ray = MainCam.ScreenPointToRay(Input.touches[numTouch].position);
        }
        else
        {
            ray = new Ray(
               MyTank.transform.position,
               MainCam.ScreenToWorldPoint(Input.touches[numTouch].position) - MyTank.transform.position);
        }
        hits = Physics.RaycastAll(ray);

        // Takes the first hit tagged "Plane" in array order; RaycastAll does not sort hits by
        // distance.
        for (num = 0; num < hits.Length; num++)
        {
            if (hits[num].collider.tag == "Plane")
            {
                ForPosition.position = hits[num].point;
              
                MyTank.TargetAttack = ForPosition;

                // A shot in mode n spends n+1 bullets, and without enough ammo the tower still
                // turns towards the tap.
                if (MyTank.MayShoot(curCountBullet))
                {
                    curCountBullet-= MyTank.ATT.currentModeAttack + 1;
                    MyTank.Shoot();                   
                }
                else
                {
                    MyTank.RotateTower();
                }

                // The target is cleared after each tap, so the tank keeps no aim between taps.
                MyTank.TargetAttack = null;
                break;
            }

        }
        
    }
    WaitForSeconds YI_reload;
    YieldInstruction YI_endframe;
    
    YieldInstruction YI_fixed;

    /// <summary>
    /// Loops until stopped. When not paused and short of a full magazine, it waits one reload time
    /// per bullet while the gauge fills, then adds one bullet; otherwise it checks again at the end
    /// of the frame.
    /// </summary>
    IEnumerator ReloadAmmo()
    {
        
        while (true)
        {
            
            if (!pauseGame)
            {
                if (CurCountBullet < countBullet)
                {
                    ReloadImage.color = colorBlue;
                    StartCoroutine("VisualReloadAmmo");
                    yield return YI_reload;
                    StopCoroutine("VisualReloadAmmo");
                    ReloadImage.fillAmount = 1f;
                    ReloadImage.color = colorGreen;


                    // Checked again because the count can change during the wait, for example when
                    // IsInitPlayer refills it.
                    if (CurCountBullet < countBullet)
                    {
                        ++curCountBullet;
                    }
                }
                else
                {
                    yield return YI_endframe;
                }

            }
            else
            {
                yield return YI_endframe;
            }
        }

    }
    IEnumerator VisualReloadAmmo()
    {

        ReloadImage.fillAmount = 0f;

        while (ReloadImage.fillAmount < 1f)
        {
            // fillInTime is one fixed step divided by the per-bullet reload time, so the gauge
            // fills in about one reload period.
            ReloadImage.fillAmount += fillInTime;

            yield return YI_fixed;

        }
    }
    void FixedUpdate()
    {
        if (isRespawnPoint)
        {
            tempPos.x = MyTank.thisPosition.x;
            tempPos.y = MyTank.thisPosition.z;

			// Keeps moving while the flat distance is greater than one step's travel, so the tank
			// stops within one step of the point.
			if(Vector2.Distance(tempPos,tempToMove) >  Time.fixedDeltaTime* MyTank.Speed)
            {
                MyTank.ThisTrans.LookAt(posBegin);

				CharCtrl.Move(MyTank.ThisTrans.forward * Time.fixedDeltaTime * MyTank.Speed);
				CameraController.Instance.MoveCam();
            }
            else
            {
                // On arrival Freak2.angle takes the tank's current heading, the tank is set ready
                // and BattleController is told the respawn has ended.
                isRespawnPoint = false;

                Freak2.angle = MyTank.ThisTrans.rotation.eulerAngles.y;
                MyTank.SetGameStateReady();
                BattleController.Instance.EndRespawn(MyTank);
            }

        }
    }
	void LateUpdate()
    {
        if (isInitCotroller && !pauseGame)
        {
            #region One touch
            // Only a lone touch in its first frame counts here, and only outside the joystick
            // rectangle; an empty GraphicRaycaster result means no UI element is under the finger.
            if ((Input.touchCount == 1) && (Input.touches[0].phase == TouchPhase.Began))
            {
                if (Input.touches[0].position.x > sizeX || Input.touches[0].position.y > sizeY)
                {
					pED.position = Input.touches[0].position;
					list.Clear();
					GR.Raycast(pED,list);
                  
					if(list.Count == 0)
                    {

						MayShoot(0);
                    }
                    
                }
            }
            #endregion  
            #region Second touch
            // With exactly two touches, a new second touch (index 1) gets the same checks, which
            // lets a tap register while another finger stays down.
            if ((Input.touchCount == 2) && (Input.touches[1].phase == TouchPhase.Began))
            {
                if (Input.touches[1].position.x > sizeX || Input.touches[1].position.y > sizeY)
                {
					pED.position = Input.touches[1].position; 
					list.Clear();
					GR.Raycast(pED,list);
					if(list.Count == 0)
					{
						MayShoot(1);
					}                
               }
            }
            #endregion
        }
    }

    public void Init(int skin, int teamNum)
    {
        isInitCotroller = true;
        MyTank.ATT.InitMaterial = BattleController.Instance.MaterialsForTanks[0];
        MyTank.Team = teamNum;
        // ReloadBullet and CountBullet must be set before this call, and each call divides again:
        // 6 seconds for 3 bullets gives 2 seconds per bullet, and with the default 0.02 fixed step
        // fillInTime becomes 0.01 of the gauge per step.
        timeToReload /= countBullet;
        YI_reload = new WaitForSeconds(timeToReload);
        fillInTime = Time.fixedDeltaTime / timeToReload;
    }
}
