/*
 * Lets the player drag a preview of the ball breaker and drop a live copy where the touch ends.
 * Start makes the preview and strips its joint, rigidbody and collider so it stays out of physics.
 * Each Update moves it to the touch point while the button is held. On release it hides the
 * preview, places a fresh prefab copy at that point, uses up one tool and posts OnBallBreakerUsed.
 */
using UnityEngine;

public class StateInsertBallbreaker : StateBase
{

    GameObject go;
    void Start()
    {
        Debug.Log(this + "  START");
        go = Instantiate(toolInfo.itemPrefab) as GameObject;
        go.transform.parent = transform;
        Ballbreaker bomb = go.GetComponentInChildren<Ballbreaker>();
        Destroy(bomb.hingeJoint);
        Destroy(bomb.rigidbody);
        Destroy(bomb.collider);


    }
    void Update()
    {
        Vector3 pos;
        pos = new Vector3();
        gameManager.GetTouchPosition(ref pos);
        if (Input.GetMouseButton(0))
        {

            go.transform.position = pos;

        }
        else
        {
            go.SetActiveRecursively(false);
            GameObject g = Instantiate(toolInfo.itemPrefab, pos, Quaternion.identity) as GameObject;
            // Parented beside the game manager, not under this state, so the copy stays active
            // when EndState deactivates the state.
            g.transform.parent = gameManager.transform.parent;
            toolInfo.count--;
            Ballbreaker ball = g.GetComponentInChildren<Ballbreaker>();
            NotificationCenter.DefaultCenter.PostNotification(this, "OnBallBreakerUsed",
                                                              iTween.Hash("ballbreaker", ball)
                                                              );
            EndState();
        }



    }
}
