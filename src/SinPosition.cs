using UnityEngine;

public class SinPosition : MonoBehaviour
{
    public float amplitude = 0;
    public float frequency = 0;
    public float origY;
    // Use this for initialization
	void Start () {
        origY = transform.localPosition.x;
	}
	
	// Update is called once per frame
	void Update () {
	    Vector3 t = transform.localPosition;
        float yy = amplitude * (Mathf.Sin(6.28f * frequency * Time.time));
        t.x = origY + yy;
        transform.localPosition = t;
	}
}
