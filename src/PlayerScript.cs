/*
 * Holds the player's child camera object, which the scene sets on the prefab.
 */
using UnityEngine;
using Unity.Netcode;

public class PlayerScript : NetworkBehaviour
{
    public GameObject Camera;
}
