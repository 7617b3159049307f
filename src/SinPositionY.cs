using UnityEngine;

public class SinPositionY : MonoBehaviour
{
    public float amplitude = 0;
    public float frequency = 0;
    public float origY;
    // Use this for initialization
	void Start () {
        origY = transform.localPosition.y;
	}
	
	// Update is called once per frame
	void Update () {
	    Vector3 t = transform.localPosition;
        float yy = amplitude * (Mathf.Sin(6.28f * frequency * Time.time));
        t.y = origY + yy;
        transform.localPosition = t;
	}
}
