/*
 * Places copies of a source object in a ring and spins the ring around a moving target. Setting
 * createInEditor makes the next Update lay out NrOfPoints copies evenly on a circle of Radius at
 * z=-1, as children of this object. On other frames Update moves the ring to the target and sets
 * its z rotation to an angle growing by rotateSpeed per second.
 */
using UnityEngine;

public class RadiusInd : MonoBehaviour
{
    public GameObject source;
    public Transform target;
    public float rotateAmount = 0;
    public float rotateSpeed = 1;
    public bool createInEditor = false;
    public int NrOfPoints = 18;
    public float Radius = 9;
	// Use this for initialization
	void Start () {

    }

    void CreateDots()
    {
        float xCenter = 0;
        float yCenter = 0;

        for (int i = 0; i < NrOfPoints; i++)
        {
            // Point i sits at i/NrOfPoints of a full turn; with 18 points they are 20 degrees
            // apart, starting on the +x axis.
            float x = xCenter + Radius * Mathf.Cos(2 * Mathf.PI * (i / (float)NrOfPoints));
            float y = yCenter + Radius * Mathf.Sin(2 * Mathf.PI * (i / (float)NrOfPoints));

            Vector3 pos = new Vector3(x, y,-1);
           GameObject go = Instantiate(source) as GameObject;
            go.transform.parent = this.transform;
            go.transform.localPosition = pos;
            

        }

    }
    void OnBombExplode()
    {
        gameObject.SetActiveRecursively(false);
    }
	
	// Update is called once per frame
	void Update () {
        if (createInEditor)
        {
            createInEditor = false;
            CreateDots();
        }
        else
        {
            rotateAmount += Time.deltaTime * rotateSpeed;
            this.transform.position = target.position;
            // Resetting to identity before rotating sets an absolute angle instead of adding to
            // last frame's rotation.
            this.transform.rotation = Quaternion.identity;
            this.transform.Rotate(Vector3.forward, rotateAmount);
        }
	}

}
