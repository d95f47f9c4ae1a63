// Does Unity's part: builds the scene, runs frames and turns typed commands into input.
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TMPro;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Prefab holders that Player reads whenever the player prefab's recipe runs, so players
    /// spawned after a Build get that Build's holders.
    /// </summary>
    static GameObject inventoryUI, worldItem;

    public static void Main(string[] args)
    {
        Build(ushort.Parse(args.FirstOrDefault() ?? "7777"));
        // ReadLine runs on a worker task so frames keep running while no line has arrived; Main
        // returns only when Do reports quit.
        for (var input = Task.Run(Console.ReadLine); ;)
        {
            // With no line ready, each pass runs one frame and its 20 ms sleep; a null line, at
            // end of input, counts as quit.
            if (!input.IsCompleted) Do("wait 1");
            else if (!Do(input.Result ?? "quit")) return;
            else input = Task.Run(Console.ReadLine);
        }
    }

    /// <summary>
    /// Only parented objects start active, so a root's scripts get no Awake until Build or
    /// Instantiate activates it; x sets only the x position.
    /// </summary>
    static T Obj<T>(string name, Component parent = null, float x = 0) where T : Component, new() => new GameObject(name) { activeSelf = parent != null, transform = { parent = parent?.transform, position = new Vector3(x, 0, 0) } }.AddComponent<T>();
    /// <summary>
    /// The holder stays inactive and Build skips it; Instantiate runs the recipe to build a fresh
    /// copy each time rather than cloning the holder.
    /// </summary>
    static GameObject Prefab(Func<Component> recipe) => new GameObject("Prefab") { activeSelf = false, recipe = () => recipe().gameObject };

    public static void Build(ushort port)
    {
        // Destroys every object of an earlier Build, so the old NetworkManager's OnDisable shuts
        // its sockets, and installs a new Engine as synchronization context so awaited work
        // resumes inside Engine.Frame.
        Engine.Reset();
        Obj<NetworkManager>("NetworkManager").gameObject.AddComponent<UnityTransport>();
        var launcher = Obj<NetworkLauncher>("LANSettingCanvas");
        launcher.port = port;
        launcher.ipInputField = Obj<TMP_InputField>("IpInput", launcher);
        launcher.hostButton = Obj<Button>("HostButton", launcher);
        launcher.clientButton = Obj<Button>("ClientButton", launcher);
        launcher.statusText = Obj<TMP_Text>("Status", launcher);
        var log = Obj<UILogger>("Log");
        log.logText = Obj<TMP_Text>("LogText", log);
        Obj<ItemDatabase>("ItemDatabase").allItems = new[] { ("wood", 99), ("stone", 10) }.Select(i => new Item
        {
            itemCode = i.Item1, maxStack = i.Item2, icon = new Sprite { name = i.Item1 + " icon" }, worldIcon = new Sprite { name = i.Item1 + " world" }
        }).ToArray();

        WorldItem(4).Setup("wood", 5);
        WorldItem(-4).Setup("stone", 12);
        inventoryUI = Prefab(InventoryUI);
        worldItem = Prefab(() => WorldItem(0));
        var spawner = Obj<PlayerSpawner>("PlayerSpawner");
        spawner.spawnPoints = new[] { 0, 1 }.Select(x => new GameObject("SpawnPoint") { transform = { parent = spawner.transform, position = new Vector3(x, 0, 0) } }.transform).ToArray();
        spawner.playerPrefab = Prefab(Player);
        // Roots are activated only after all wiring, so every Awake sees its fields set; ToArray
        // takes a snapshot first because an Awake may add objects to GameObject.all.
        foreach (var root in GameObject.all.Where(g => g.transform.parent == null && g.recipe == null).ToArray()) root.SetActive(true);
        Engine.Frame();
    }

    static WorldDroppedItem WorldItem(float x)
    {
        var g = Obj<NetworkObject>("WorldItem", null, x).gameObject;
        g.AddComponent<Collider2D>().isTrigger = true;
        return g.AddComponent<WorldDroppedItem>();
    }

    static InventoryManager InventoryUI()
    {
        var manager = Obj<InventoryManager>("InventoryUI");
        var storage = Obj<Image>("Storage", manager);
        storage.gameObject.activeSelf = false;
        Obj<InventoryBackground>("Background", storage).InventoryManager = manager.gameObject;
        manager.slots = Enumerable.Range(0, 4).Select(i =>
        {
            var slot = Obj<Image>("Slot" + i, storage);
            Obj<TMP_Text>("Count", slot);
            return slot.gameObject.AddComponent<Button>();
        }).ToArray();
        return manager;
    }

    static PlayerController Player()
    {
        // Components are added while the root is inactive, so no Awake runs until Instantiate
        // activates the copy, by which time stats is set for PlayerController.Awake to clone.
        var controller = Obj<PlayerController>("Player");
        var g = controller.gameObject;
        g.AddComponent<NetworkObject>();
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<Collider2D>();
        controller.stats = new EntityCore();
        controller.topPart = Obj<Animator>("Top", controller);
        controller.bottomPart = Obj<Animator>("Bottom", controller);
        g.AddComponent<PlayerMovement>();
        var inventory = g.AddComponent<PlayerInventory>();
        inventory.InventoryUI = inventoryUI;
        inventory.WorldDroppedItemPrefab = worldItem;
        g.AddComponent<PlayerMining>();
        g.AddComponent<ClientNetworkTransform>();
        g.AddComponent<ClientNetworkAnimator>();
        return controller;
    }

    public static bool Do(string line)
    {
        // Splitting into at most three parts keeps the spaces in typed text; a command that
        // matches no branch does nothing.
        var words = line.Split(' ', 3);
        if (words[0] == "click") GameObject.Find(words[1]).GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData());
        if (words[0] == "type") GameObject.Find(words[1]).GetComponent<TMP_InputField>().text = words.Length > 2 ? words[2] : "";
        // The key stays down until Engine.Frame clears Input.down at the end of the next frame.
        if (words[0] == "key") Input.down.Add(Enum.Parse<KeyCode>(words[1]));
        if (words[0] == "axis") (Input.axes["Horizontal"], Input.axes["Vertical"]) = (float.Parse(words[1]), float.Parse(words[2]));
        // The sleep is in the loop's iterator, so it follows each frame: wait 3 runs three frames
        // and sleeps 60 ms in all, giving socket work and posted continuations time to progress.
        if (words[0] == "wait") for (int i = int.Parse(words[1]); i-- > 0; Thread.Sleep(20)) Engine.Frame();
        if (words[0] == "show") Show(null, "");
        return words[0] != "quit";
    }

    /// <summary>
    /// Prints active objects depth first, two spaces per level, with positions for roots only and,
    /// per component, its text, sprite name or (off) for a non-interactable button.
    /// </summary>
    static void Show(Transform parent, string indent)
    {
        foreach (var g in GameObject.all.Where(g => g.transform.parent == parent && g.activeInHierarchy))
        {
            Console.WriteLine(indent + g.name + (parent == null ? " " + (Vector2)g.transform.position : "") + string.Concat(g.components.Select(c => c switch
            {
                TMP_Text t => $" \"{t.text}\"",
                Image i => " " + i.sprite?.name,
                SpriteRenderer s => " " + s.sprite?.name,
                Button b when !b.interactable => " (off)",
                _ => ""
            })));
            Show(g.transform, indent + "  ");
        }
    }
}
