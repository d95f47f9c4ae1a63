// Stand-in for Netcode for GameObjects, over real TCP; it copies nothing between processes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Unity.Netcode.Transports.UTP;
using UnityEngine;

namespace Unity.Netcode;

public class NetworkManager : MonoBehaviour
{
    public static NetworkManager Singleton;
    public bool IsServer, IsClient;
    public bool IsListening => IsServer || IsClient;
    public ulong LocalClientId;
    public Action<ulong> OnClientConnectedCallback, OnClientDisconnectCallback;
    List<TcpClient> connections = new();
    TcpListener listener;
    ulong nextClientId;

    void Awake() => Singleton = this;
    void OnDisable() => Shutdown();
    (string Address, ushort Port) Data => GetComponent<UnityTransport>().ConnectionData;

    /// <summary>
    /// Returns void, and a failed bind throws; Netcode's StartHost returns a bool.
    /// </summary>
    public void StartHost()
    {
        listener = new TcpListener(IPAddress.Parse(Data.Address), Data.Port);
        listener.Start();
        IsServer = IsClient = true;
        foreach (var o in FindObjectsOfType<NetworkObject>()) o.Spawn();
        OnClientConnectedCallback?.Invoke(LocalClientId = nextClientId++);
    }

    void Update()
    {
        while (IsServer && listener.Pending())
        {
            var client = listener.AcceptTcpClient();
            connections.Add(client);
            client.GetStream().WriteByte((byte)nextClientId);
            OnClientConnectedCallback?.Invoke(nextClientId++);
        }
    }

    public async void StartClient()
    {
        IsClient = true;
        var client = new TcpClient();
        connections.Add(client);
        try
        {
            await client.ConnectAsync(Data.Address, Data.Port);
            var id = new byte[1];
            await client.GetStream().ReadExactlyAsync(id);
            OnClientConnectedCallback?.Invoke(LocalClientId = id[0]);
        }
        catch
        {
            IsClient = false;
            OnClientDisconnectCallback?.Invoke(LocalClientId);
        }
    }

    public void Shutdown()
    {
        listener?.Stop();
        connections.ForEach(c => c.Dispose());
        IsServer = IsClient = false;
    }
}

public class NetworkObject : MonoBehaviour
{
    public ulong OwnerClientId;
    public void Spawn() => gameObject.components.OfType<NetworkBehaviour>().ToList().ForEach(b => b.OnNetworkSpawn());
    public void SpawnAsPlayerObject(ulong clientId, bool destroyWithScene)
    {
        OwnerClientId = clientId;
        Spawn();
    }
    public void Despawn() => Destroy(gameObject);
}

public class NetworkBehaviour : MonoBehaviour
{
    public NetworkObject NetworkObject => GetComponent<NetworkObject>();
    public bool IsOwner => NetworkObject.OwnerClientId == NetworkManager.Singleton.LocalClientId;
    public bool IsServer => NetworkManager.Singleton.IsServer;
    public virtual void OnNetworkSpawn() { }
}

public class NetworkVariable<T>
{
    T value;
    public Action<T, T> OnValueChanged = delegate { };
    /// <summary>
    /// Fires OnValueChanged on every set, even of an equal value; Netcode skips equal values.
    /// </summary>
    public T Value { get => value; set => OnValueChanged(this.value, this.value = value); }
}

public record struct NetworkObjectReference(NetworkObject networkObject)
{
    public static implicit operator NetworkObjectReference(NetworkObject networkObject) => new(networkObject);
    public bool TryGet(out NetworkObject networkObject) => (networkObject = this.networkObject) != null;
}

/// <summary>
/// Has no effect here, so a ServerRpc runs on the caller; Netcode sends a client's call to the
/// server.
/// </summary>
public class ServerRpcAttribute : Attribute { }
public struct ServerRpcParams { }
