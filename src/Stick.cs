/*
 * A physical link between two nodes that reports its events through NotificationCenter. OtherNode
 * gives the end opposite a given node, which Node.FindNeighbor uses to walk the graph. Collisions
 * post OnStickCollision, and a broken joint posts OnStickJointBreak with the stick and the force.
 * Update marks the stick invalid once it falls below y = -50.
 */
using UnityEngine;

public class Stick : MonoBehaviour
{
    public string _ID;
    public StickMaterial stickMaterial;
    public float jointtorque;
    public float jointforce;
    public bool isInvalid;
    public int spritetype;
    public Node node1;
    public Node node2;
    public GameObject jointBreakEffect;
    public AudioClip jointBreakSound;
    public GameObject sprite;
    /// <summary>
    /// Returns null and pauses the editor when n is neither end of this stick.
    /// </summary>
    public Node OtherNode(Node n)
    {
        if (n == node1)
        {
            return node2;
        }
        else
            if (n == node2)
            {
                return node1;
            }
        Debug.Break();
        return null;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Once set, isInvalid is not cleared anywhere in this class.
        if (transform.position.y < -50)
        {
            isInvalid = true;
        }
    }

    void OnCollisionEnter(Collision c)
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "OnStickCollision",
                                                          iTween.Hash(
                                                          "collision", c,
                                                          "stick", this
                                                          )
                                                          );
    }
    /// <summary>
    /// Unity calls this when a joint on this object breaks, passing the force that broke it.
    /// </summary>
    void OnJointBreak(float force)
    {
        Debug.Log("JointBreak");
        NotificationCenter.DefaultCenter.PostNotification(this, "OnStickJointBreak",
                                                          iTween.Hash(
                                                          "stick", this,
                                                          "force", force
                                                          )
                                                          );
    }
}
