/*
 * Base for input states that run for a tool and end by deactivating their own GameObject.
 * Initialize must run before a subclass uses gameManager or toolInfo. GetMousePoint turns a screen
 * point into a point on the z=0 plane by raycasting against the collider tagged touchcollider.
 */
using UnityEngine;

public class StateBase : MonoBehaviour
{

    protected GameManager gameManager;
    public ToolInfo toolInfo;
    public Camera cam;
    public Camera uiCam;
    public Collider touchCollider;

    /// <summary>
    /// Cameras are found by tag on first use, while the touch collider is looked up again on every
    /// call. A ray that misses gives Vector3.zero, which looks the same as a hit at the origin.
    /// </summary>
    public Vector3 GetMousePoint(Vector3 pt)
    {

        if (cam == null)
        {
            cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        }
        if (uiCam == null)
        {
            uiCam = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();

        }
        touchCollider = GameObject.FindGameObjectWithTag("touchcollider").GetComponent<BoxCollider>();

        Vector3 p = Vector3.zero;

        RaycastHit hit = new RaycastHit();
        Ray r = cam.ScreenPointToRay(pt);

        float dist = float.MaxValue;

        if (touchCollider.Raycast(r, out hit, dist))
        {
            p = hit.point;
            // Flattened to z=0 so callers work in the 2D play plane.
            p.z = 0;
        }
        return p;

    }

    public bool UICheck()
    {
        return false;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool IsActiveState()
    {
        return false;
    }

    public virtual void OnStateActivate()
    {

    }
    /// <summary>
    /// Deactivating the object and its children stops this state's Update; subclasses call this
    /// when their gesture finishes.
    /// </summary>
    public virtual void EndState()
    {
        Debug.Log(this + " === ENDSTATE");
        gameObject.SetActiveRecursively(false);
    }

    public void Initialize(GameManager gameManager, ToolInfo toolInfo)
    {
        this.gameManager = gameManager;
        this.toolInfo = toolInfo;
    }

    /// <summary>
    /// Rounds x and y to the nearest multiple of 3 and sets z to 0. Example: (4.4, -1.6) gives (3,
    /// -3).
    /// </summary>
    public void SnapToGrid(Vector3 pos, ref Vector3 snapped)
    {
        int x = Mathf.RoundToInt(pos.x / 3);
        int y = Mathf.RoundToInt(pos.y / 3);
        snapped = new Vector3();
        snapped.x = x * 3;
        snapped.y = y * 3;
    }

}
