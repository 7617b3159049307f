/*
 * Pans the main camera by dragging on the touch plane, within the CameraLimits attached to that
 * camera. The start point is taken on Start and on each enable. Movement is ignored until the
 * pointer has gone more than dragThreshold world units from it.
 */
using UnityEngine;

public class StatePanZoom : StateBase {
    public bool isDragging = false;
    Vector3 mousePos;
	// Use this for initialization
	void Start () {
        Debug.Log(this + "  START");
        mousePos = GetMousePoint(Input.mousePosition);
        isDragging = false;
	}
    void OnEnable(){
                  mousePos =  GetMousePoint(Input.mousePosition);
    }
	
    public float dragThreshold = 5f;
	// Update is called once per frame
	void Update () {
        Vector3 m = GetMousePoint(Input.mousePosition);

        if (Vector3.Distance(m, mousePos) > dragThreshold)
        {
            isDragging = true;
        }
        // Ending deactivates the object, but the rest of this frame's Update still runs.
        if(!(Input.GetMouseButton(0)) || Input.GetMouseButtonUp(0)){
                EndState();
        }
        if (!isDragging)
        {
            return;
        }
        // d is start point minus current point, so the camera moves against the drag; mousePos
        // stays fixed for the whole drag, and each axis is then clamped to limits.min and
        // limits.max.
        Vector3 d = mousePos - GetMousePoint(Input.mousePosition)  ;
        d.z = 0;        
        CameraLimits limits = cam.gameObject.GetComponent<CameraLimits>();
        Vector3 a = cam.transform.position;
        a.y += d.y;
        if (a.y > limits.max.y)
        {
            a.y = limits.max.y;
        }
        if (a.y < limits.min.y)
        {
            a.y = limits.min.y;
        }
        a.x += d.x;
        if (a.x > limits.max.x)
        {
            a.x = limits.max.x;
        }
        if (a.x < limits.min.x)
        {
            a.x = limits.min.x;
        }
        cam.transform.position = a;
	}
}
