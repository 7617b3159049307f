using UnityEngine;

public class StateShootCannon : StateBase
{

    Cannon cannon;
    // Use this for initialization
    void Start()
    {
        cannon = gameManager.CheckCannon(Input.mousePosition);
        cannon.StartAim();

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            cannon.Shoot();
            cannon.isAiming = false;
            cannon = null;

            EndState();
        }


    }
}
