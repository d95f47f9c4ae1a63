/*
 * Starts this game as a LAN host or client from two buttons. Awake finds the UnityTransport on the
 * NetworkManager and wires up the buttons. The host listens on all interfaces at the configured
 * port. The client connects to the typed IP and waits about three seconds for a connected
 * callback; if none arrives, it shuts down and re-enables the buttons. SetStatus writes every
 * message to the log and, when the text element is present, to the status text.
 */
using Unity.Netcode;
using Unity.Networking.Transport;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Unity.Netcode.Transports.UTP;
using System;
using System.Threading.Tasks;

public class NetworkLauncher : MonoBehaviour
{
    [Header("UI Elements")]
    public GameObject LANSettingCanvas;
    public TMP_InputField ipInputField;
    public Button hostButton;
    public Button clientButton;
    public TMP_Text statusText;

    public ushort port = 7777;
    private UnityTransport transport;


    void Awake()
    {
        // Without a NetworkManager or a transport the button listeners are never added, so
        // pressing the buttons does nothing.
        if (NetworkManager.Singleton == null)
        {
            Debug.LogError("No NetworkManager found in the scene!");
            return;
        }

        transport = NetworkManager.Singleton.GetComponent<UnityTransport>();
        if (transport == null)
        {
            Debug.LogError("No UnityTransport found on NetworkManager!");
            return;
        }
        hostButton.onClick.AddListener(OnHostPressed);
        clientButton.onClick.AddListener(OnClientPressed);
    }

    void OnHostPressed()
    {
        // Both buttons are disabled during startup so a second press can't start another session;
        // they come back only if starting throws.
        hostButton.interactable = false;
        clientButton.interactable = false;
        try
        {
            transport.ConnectionData.Address = "0.0.0.0";
            transport.ConnectionData.Port = port;
            // Starting is skipped when the manager is already running as host, server or client.
            if (!NetworkManager.Singleton.IsListening)
            {
                NetworkManager.Singleton.StartHost();
                SetStatus("Started as Host on port " + port);
            }
        }
        catch (Exception e)
        {
            SetStatus("Failed to start host: " + e.Message);
            Debug.LogError(e);
            hostButton.interactable = true;
            clientButton.interactable = true;
        }
    }

    async void OnClientPressed()
    {
        hostButton.interactable = false;
        clientButton.interactable = false;

        // Trimming removes stray spaces around the typed address; an empty field re-enables the
        // buttons and stops.
        string ip = ipInputField.text.Trim();
        if (string.IsNullOrEmpty(ip))
        {
            SetStatus("Please enter host IP!");
            hostButton.interactable = true;
            clientButton.interactable = true;
            return;
        }

        transport.ConnectionData.Address = ip;
        transport.ConnectionData.Port = port;

        SetStatus("Trying to connect to Host: " + ip);
        // Both callbacks capture this flag, and the wait loop below reads it.
        bool connected = false;
        Action<ulong> onConnected = (clientId) =>
        {
            connected = true;
            SetStatus("Connected! ClientID: " + clientId);
        };

        Action<ulong> onDisconnected = (clientId) =>
        {
            connected = false;
            SetStatus("Cannot connect or disconnected.");
        };

        NetworkManager.Singleton.OnClientConnectedCallback += onConnected;
        NetworkManager.Singleton.OnClientDisconnectCallback += onDisconnected;

        // StartClient returns before the connection completes, so the result comes back through
        // the callbacks.
        NetworkManager.Singleton.StartClient();

        // Each loop pass adds the frame time and yields. The wait ends after about 3 seconds of
        // accumulated frame time, or as soon as the connected callback sets the flag.
        float timeout = 3f;
        float timer = 0f;

        while (timer < timeout && !connected)
        {
            timer += Time.deltaTime;
            await Task.Yield();
        }

        // On timeout the client is shut down, so the next attempt starts from a stopped manager.
        if (!connected)
        {
            SetStatus("Failed to connect to host.");
            if (NetworkManager.Singleton.IsClient)
            {
                NetworkManager.Singleton.Shutdown();
            }

            hostButton.interactable = true;
            clientButton.interactable = true;
        }

        // Both handlers are removed after the wait whether or not the connection succeeded, so
        // they don't fire for later sessions.
        NetworkManager.Singleton.OnClientConnectedCallback -= onConnected;

        NetworkManager.Singleton.OnClientDisconnectCallback -= onDisconnected;
    }
    
    void SetStatus(string message)
    {
        Debug.Log(message);
        if (statusText != null) statusText.text = message;
    }
}
