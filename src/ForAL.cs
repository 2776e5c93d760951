/*
 * Copies Target's position, but not its rotation, onto this object every physics step.
 */
using UnityEngine;

public class ForAL : MonoBehaviour
{
    public Transform Target;
    Transform thisTrans;

    void Awake()
    {
        thisTrans = transform;
    }

    void FixedUpdate()
    {
        thisTrans.position = Target.position;
    }
}
