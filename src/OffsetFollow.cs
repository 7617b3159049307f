/*
 * Moves an object by a scaled copy of its target's movement, in the opposite direction. The first
 * LateUpdate records both local positions. After that, each frame sets the position to originalPos
 * minus the target's displacement, scaled per axis by offset. Example: target moved (10, 0, 0)
 * with offset (0.5, 0, 0) puts the object 5 units left of its start.
 */
using UnityEngine;

public class OffsetFollow : MonoBehaviour
{

    public Transform target;
    public Vector3 offset;
    public Vector3 originalPos;
    public Vector3 currentPos;
    public Vector3 targetoriginalPos;
    public Vector3 targetcurrentPos;
    bool notSet;
    // Use this for initialization
    void Start()
    {
        notSet = true;
        if (target == null)
        {
            // With no target assigned, the object tagged MainCamera is followed.
            target = GameObject.FindGameObjectWithTag("MainCamera").transform;
        }
    }

    void LateUpdate()
    {
        if (notSet)
        {
            originalPos = transform.localPosition;
            targetoriginalPos = target.localPosition;
            notSet = false;
        }
        
        Vector3 offsetMovement = target.localPosition - targetoriginalPos;
        offsetMovement.Scale(offset);
        Vector3 pos = originalPos - offsetMovement;

        if (pos != transform.localPosition)
        {
            transform.localPosition = pos;

        }
        else
        {
        }

        

    }

}
