/*
 * Spawns a player object for each connecting client at a random spawn point. This happens on the
 * server only.
 */
using Unity.Netcode;
using UnityEngine;

public class PlayerSpawner : MonoBehaviour
{
    public GameObject playerPrefab;
    public Transform[] spawnPoints;

    void Start()
    {
        // The subscription is made in Start, so a client that connects before Start runs gets no
        // player from this spawner.
        NetworkManager.Singleton.OnClientConnectedCallback += OnClientConnected;
    }

    void OnClientConnected(ulong clientId)
    {
        // Only server spawns players
        if (!NetworkManager.Singleton.IsServer) return;
        // Spawn player at random spawn point
        Transform spawn = spawnPoints[Random.Range(0, spawnPoints.Length)];
        // Random.Range with integers excludes the upper bound, so the index stays inside
        // spawnPoints.
        GameObject player = Instantiate(playerPrefab, spawn.position, spawn.rotation);
        NetworkObject netObj = player.GetComponent<NetworkObject>();
        // Passing false keeps the player object from being destroyed when its scene unloads.
        netObj.SpawnAsPlayerObject(clientId, false);
    }
}
