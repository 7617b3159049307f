/*
 * Level script whose Start and Update do nothing, so it adds no tutorial behaviour.
 */
using UnityEngine;


/**
 * Tutorial Level 2: The Eiffel Level of Doom! script
 */
public class lev_eiffel : MonoBehaviour
{

    void Start() { }

    void Update() { }
}
