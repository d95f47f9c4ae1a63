/*
 * Caches the PlayerController found on the same game object when the component awakes.
 */
using Unity.Netcode;
using UnityEngine;

public class PlayerMining : NetworkBehaviour
{
    private PlayerController playerController;

    void Awake()
    {
        playerController = GetComponent<PlayerController>();
    }

    void Update()
    {

    }
}
