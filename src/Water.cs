/*
 * When a collider enters this trigger, a Stick on it is marked invalid and loses every HingeJoint,
 * and any entering collider is then posted as "OnHitWater" with the water and the collider.
 */
using UnityEngine;

public class Water : MonoBehaviour { 
    void Start() {
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    void OnTriggerEnter(Collider c)
    {
        Stick stick = c.GetComponent<Stick>();
        if (stick != null)
        {
            stick.isInvalid = true;


            Component[] comps = c.gameObject.GetComponents(typeof(HingeJoint));
            for (int i = 0; i < comps.Length; i++)
            {
                Destroy(comps[i]);
            }
         }

        NotificationCenter.DefaultCenter.PostNotification(this, "OnHitWater",
            iTween.Hash(
            "water", this,
            "collider", c
        ));
    }

}
