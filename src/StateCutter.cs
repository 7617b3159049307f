/*
 * While active, spawns one cutter from the tool's prefab on mouse press and ends the state once
 * that cutter's GameObject is deactivated.
 */
using UnityEngine;

public class StateCutter : StateBase
{

    Cutter cutter = null;


    Cutter CreateCutter(int fingerId)
        {
        GameObject go = Instantiate(toolInfo.itemPrefab) as GameObject;
        Cutter cutter = go.GetComponent(typeof(Cutter)) as Cutter;
        cutter.cutterToolInfo = toolInfo;
        cutter.gameManager = this.gameManager;
        
        // As a child of this state, the cutter is deactivated along with it when EndState runs.
        cutter.transform.parent = this.transform;
        cutter.UpdateCutter();
        return cutter;
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetMouseButton(0) && cutter == null)
        {

            cutter = CreateCutter(0);
        }

        // The cutter signals it is done by deactivating itself; the state then drops it and ends.
        if (cutter != null && !cutter.gameObject.active)
        {

            Destroy(cutter);
            cutter = null;
            EndState();

        }



    }
}
