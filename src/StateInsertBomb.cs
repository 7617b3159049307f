/*
 * Places a bomb from the tool's prefab: a disabled preview follows the touch while the button is
 * held. On release, a live bomb is spawned there, initialized with the game manager, counted
 * against the tool and announced with OnBombPlanted. UpdateForce does this work and is called from
 * Start and from every Update.
 */
using UnityEngine;

public class StateInsertBomb : StateBase {

    Bomb dummyBomb;
    void Start()
    {
        Debug.Log(this + "  START");
        GameObject go= Instantiate(toolInfo.itemPrefab) as GameObject;
        dummyBomb = go.GetComponent<Bomb>();
        dummyBomb.enabled = false;
        go.transform.parent = transform;
        // Compared in upper case, so the tool data may use any casing.
        string feature = toolInfo.feature.ToUpper();
        if (feature == "REMOTE")
        {

        }

        if (feature == "TIMED" || feature == "INSTANT")
        {

            if (feature == "TIMED")
            {

            }
        }

        // Runs once here so the preview starts at the touch point; a button already up at Start
        // plants at once.
        UpdateForce();

    }
    public void UpdateForce()
    {
        Vector3 pos;
        pos = new Vector3();
        gameManager.GetTouchPosition(ref pos);

        // Fixed depth for both the preview and the planted bomb.
        pos.z = -1.5f;

        if (Input.GetMouseButton(0))
        {

            dummyBomb.transform.position = pos;

        }
        else
        {

            dummyBomb.gameObject.SetActiveRecursively(false);
            GameObject g = Instantiate(toolInfo.itemPrefab, pos, Quaternion.identity) as GameObject;
            // Parented outside this state so EndState's deactivation leaves the planted bomb
            // active.
            g.transform.parent = gameManager.transform.parent;

            Bomb b = g.GetComponent<Bomb>();
            b.Initialize(gameManager);
            toolInfo.count--;
            NotificationCenter.DefaultCenter.PostNotification(this, "OnBombPlanted",
                                                              iTween.Hash("bomb", b)
                                                              );
            EndState();
        }
    }
    void Update()
    {
         UpdateForce();
  
    }
}
