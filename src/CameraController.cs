/*
 * Keeps one camera at a fixed offset above and behind the player's tank and toggles it with a mode
 * flag. Awake reads the tank transform from PlayerController.Instance, so that instance and its
 * tank must already exist. MoveCam shifts the camera across the ground by the tank's latest move,
 * and ChangeMode flips curMode and the camera's active state together.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public static CameraController Instance;

    public Camera FirstCam;

    public DemoRpgCharaCS DRCCS;

    Transform firstCam;

    Transform target;
    Transform tempTrans;
    Vector3 posCam;
    Vector3 dirTemp;

    int curMode;

    public int CurrentMode { get { return curMode; } }

    void Awake()
    {
        Instance = this;
        firstCam = FirstCam.transform;
        tempTrans = firstCam;
        FirstCam.gameObject.SetActive(true);
        target = PlayerController.Instance.MyTank.ThisTrans;
        posCam = new Vector3(0f,42.67f,-77.06f);
        firstCam.position = posCam;        
    }
    private void Start()
    {
    }
    public void Init()
    {
    }
    public void ChangeMode()
    {
        if(curMode == 0)
        {
            curMode = 1;
        }
        else
        {
            curMode = 0;
        }
        FirstCam.gameObject.SetActive(!FirstCam.gameObject.activeSelf);
    }
    public void MoveCam()
    {
        // Camera position minus the offset is the point it last tracked, so this is the tank's
        // step since then: a camera at (10,42.67,-67.06) and a tank at (12,0,15) give (2,0,5).
        dirTemp = target.position
            - (tempTrans.localPosition - posCam);
        dirTemp.y = 0f;
        tempTrans.localPosition += dirTemp;
    }
    private void FixedUpdate()
    {
    }
    private void LateUpdate()
    {
    }
}
