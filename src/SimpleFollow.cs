using UnityEngine;

public class SimpleFollow : MonoBehaviour
{

    public Transform target;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.localPosition = target.localPosition;

    }
}
