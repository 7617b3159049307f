/*
 * On any collision the node posts "OnWeakNodeDestroyed", then marks each connected stick invalid
 * and destroys its HingeJoints, and finally deactivates itself.
 */
using UnityEngine;

public class WeakNode : Node {
    void Start() {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter(Collision c) {
        NotificationCenter.DefaultCenter.PostNotification(this, "OnWeakNodeDestroyed",
            iTween.Hash(
            "node", this,
            "collision", c
        ));

        foreach (Stick s in connectedSticks)
        {
            s.isInvalid = true;


            Component[] comps = s.gameObject.GetComponents(typeof(HingeJoint));
            for (int i = 0; i < comps.Length; i++)
            {
                Destroy(comps[i]);
            }            
        }

        // Deactivation is recursive, so the node's child objects are switched off with it.
        this.gameObject.SetActiveRecursively(false);

    }
}
