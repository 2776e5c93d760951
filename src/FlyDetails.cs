/*
 * Wreck effect whose child pieces scatter when it is switched on. Awake records each child's
 * rigidbody, renderer and local pose. Setting LifeTime activates the object: OnEnable moves it
 * onto the target, pushes and paints each piece, and HideObject turns it off after lifeTime
 * seconds. OnDisable returns the pieces to their recorded local pose so the pooled object can be
 * reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyDetails : MonoBehaviour
{
    List<Rigidbody> RigidBodyDetails = new List<Rigidbody>();
    List<Vector3> DetailsPosition = new List<Vector3>();
    List<MeshRenderer> MR = new List<MeshRenderer>();
    List<Quaternion> DetailsRotation = new List<Quaternion>();
    Vector3 directionRigidBody;
    Transform thisTransform;
    Transform target;
    float lifeTime;
    Material Mat;
    int i;

    public float LifeTime
    {
        set
        {
            lifeTime = value;
            gameObject.SetActive(true);
        }
    }

    public Transform Target
    {
        set
        {
            target = value;
        }
    }

    public Material InitMaterial
    {
        set
        {
            if(value!=Mat)
            {
                Mat = value;
            }
        }
    }

    void Awake()
    {
        thisTransform = transform;
        for (i = 0; i < thisTransform.childCount; i++)
        {
            RigidBodyDetails.Add(thisTransform.GetChild(i).GetComponent<Rigidbody>());
            DetailsPosition.Add(thisTransform.GetChild(i).localPosition);
            DetailsRotation.Add(thisTransform.GetChild(i).localRotation);
            MR.Add(thisTransform.GetChild(i).GetComponent<MeshRenderer>());
        }
    }

    void OnEnable()
    {
        // Target must be set before activation because it is read here.
        thisTransform.position = target.position;
        thisTransform.rotation = target.rotation;

        for (i = 0; i < RigidBodyDetails.Count; i++)
        {
            // The integer Range gives 0 to 359 on each axis. After the 0.02 scale, every impulse
            // component lies between 0 and about 7.2 and never points along a negative world axis.
            directionRigidBody.x = Random.Range(0, 360);
            directionRigidBody.y = Random.Range(0, 360);
            directionRigidBody.z = Random.Range(0, 360);

            RigidBodyDetails[i].AddForce(directionRigidBody * 0.02f, ForceMode.Impulse);

            MR[i].material = Mat;
        }

        StartCoroutine("HideObject");
    }

    void OnDisable()
    {
        StopCoroutine("HideObject");

        for (i = 0; i < thisTransform.childCount; i++)
        {
           
            thisTransform.GetChild(i).localPosition = DetailsPosition[i];
            thisTransform.GetChild(i).localRotation = DetailsRotation[i];
        }
    }

    IEnumerator HideObject()
    {
        yield return new WaitForSeconds(lifeTime);
        gameObject.SetActive(false);
    }
}
