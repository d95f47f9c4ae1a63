/*
 * Runs the example scene end to end. Each test builds the scene with Program.Build on a port of
 * its own, drives it with the console's text commands, and reads results from active objects found
 * by name. Frames advance only inside Build and the wait command, so the join tests wait before
 * reading network results.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public class GameTests
{
    static string Text(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;
    static int ButtonsOn => Object.FindObjectsOfType<Button>().Count(b => b.interactable);
    static WorldDroppedItem[] Items => Object.FindObjectsOfType<WorldDroppedItem>();
    static string Look(WorldDroppedItem item) => item.GetComponent<SpriteRenderer>().sprite.name;
    static void Do(params string[] commands) => Array.ForEach(commands, c => Program.Do(c));

    static GameObject Host(ushort port)
    {
        Program.Build(port);
        Do("click HostButton");
        return GameObject.Find("Player");
    }

    [Fact]
    public void HostSpawnsPlayerAndWorldItems()
    {
        var player = Host(7781);
        Assert.Equal("Started as Host on port 7781", Text("Status"));
        Assert.Equal(0, ButtonsOn);
        Assert.True(player.GetComponent<PlayerInventory>().IsOwner);
        Assert.Equal(new[] { "wood world", "stone world" }, Items.Select(Look));
        // NetworkVariable raises OnValueChanged inside its setter, so the new sprite is checked
        // with no frame in between.
        Items[0].ItemCode.Value = "stone";
        Assert.Equal("stone world", Look(Items[0]));

        // Holding 7782 makes the host's bind fail; the launcher is expected to report it and turn
        // both buttons back on.
        var taken = TcpListener.Create(7782);
        taken.Start();
        Host(7782);
        taken.Stop();
        Assert.StartsWith("Failed to start host: ", Text("Status"));
        Assert.Equal(2, ButtonsOn);
    }

    [Fact]
    public void JoinByIp()
    {
        Program.Build(7783);
        Do("click ClientButton");
        Assert.Equal("Please enter host IP!", Text("Status"));
        // No host listens on 7783; 155 frames sleep 155 × 20 ms = 3.1 s, time for the failed
        // connect to end and its continuation to run in a frame.
        Do("type IpInput 127.0.0.1", "click ClientButton", "wait 155");
        Assert.Equal("Failed to connect to host.", Text("Status"));
        Assert.Equal(2, ButtonsOn);

        // Starts this program as a second process hosting on 7784 and reads its output until the
        // host's status line appears, so its listener is up before this process connects.
        var host = Process.Start(new ProcessStartInfo("dotnet", typeof(Program).Assembly.Location + " 7784") { RedirectStandardInput = true, RedirectStandardOutput = true });
        host.StandardInput.WriteLine("click HostButton");
        while (host.StandardOutput.ReadLine() != "Started as Host on port 7784") { }
        Program.Build(7784);
        Do("type IpInput 127.0.0.1", "click ClientButton", "wait 25");
        host.Kill();
        // StartHost gave ID 0 to the host itself, so the first remote client is sent 1.
        Assert.Equal("Connected! ClientID: 1", Text("Status"));
    }

    [Fact]
    public void MoveAndToggleInventory()
    {
        var player = Host(7785).transform;
        new TcpClient("127.0.0.1", 7785);
        var start = player.position;
        Do("axis 1 1", "wait 10", "axis 0 0", "wait 1");
        // 0.8485 is 1.2 × 0.7071, a distance of 1.2 along the normalized diagonal.
        Assert.Equal(new Vector2(0.8485f, 0.8485f), (Vector2)player.position - start, (a, b) => (a - b).magnitude < 1e-4);
        foreach (var part in new[] { "Top", "Bottom" }.Select(n => player.Find(n).GetComponent<Animator>()))
        {
            Assert.Equal(new[] { 0, 0, 0, 0.7071f, 0.7071f }, new[] { "Horizontal", "Vertical", "Magnitude", "LastHorizontal", "LastVertical" }.Select(p => MathF.Round(part.GetFloat(p), 4)));
        }
        Assert.Equal(0, Object.FindObjectsOfType<PlayerMovement>()[1].transform.position.y);

        Do("key E", "wait 1");
        Assert.NotNull(GameObject.Find("Storage"));
        var stopped = player.position;
        Do("axis 1 0", "wait 5", "key E", "wait 1");
        Assert.Equal(stopped, player.position);
        Assert.Null(GameObject.Find("Storage"));
    }

    [Fact]
    public void PickUpTakeAndDrop()
    {
        var player = Host(7786);
        // 45 frames right, then 90 left, carry the player over both pickups at x 4 and x -4 before
        // E opens storage.
        Do("axis 1 0", "wait 45", "axis -1 0", "wait 90", "key E", "wait 1");
        Assert.Empty(Items);
        string Slots() => string.Concat(player.GetComponentInChildren<InventoryManager>().slots.Select(s => $"{s.GetComponent<Image>().sprite?.name} {s.GetComponentInChildren<TMP_Text>().text},"));
        // Wood 5 fills slot 0; stone 12 with maxStack 10 splits into 10 and 2, and slot 3 stays
        // empty.
        Assert.Equal("wood icon 5,stone icon 10,stone icon 2, ,", Slots());

        // Slot0 puts the wood on the cursor, the first Background click drops it, and the second,
        // with nothing held, must add no item.
        Do("click Slot0", "click Background", "click Background");
        var drop = Assert.Single(Items);
        Assert.Equal((5, "wood world"), (drop.Quantity.Value, Look(drop)));
        Assert.True(((Vector2)drop.transform.position - player.transform.position).magnitude <= 1);
        Assert.Equal(" ,stone icon 10,stone icon 2, ,", Slots());
    }

    [Fact]
    public void ItemDatabaseFindsByCodeAndStaysSingle()
    {
        Program.Build(7787);
        var database = ItemDatabase.Instance;
        Assert.Null(database.GetItemByCode("gold"));
        new GameObject("Second").AddComponent<ItemDatabase>();
        Assert.Null(GameObject.Find("Second"));
        Assert.Same(database, ItemDatabase.Instance);
    }

    [Fact]
    public void LogColoursAndKeepsLastLines()
    {
        Program.Build(7788);
        Debug.LogError("bad");
        Debug.LogWarning("careful");
        Do("wait 1");
        Assert.Matches(@"^<color=red>\[..:..:..\] bad</color>\n<color=yellow>\[..:..:..\] careful</color>\n$", Text("LogText"));
        for (int i = 0; i < 60; i++) Debug.Log("line " + i);
        Do("wait 1");
        Assert.Matches($"^{string.Concat(Enumerable.Range(10, 50).Select(i => $@"\[..:..:..\] line {i}\n"))}$", Text("LogText"));
        Object.FindObjectsOfType<UILogger>()[0].ClearLog();
        Assert.Equal("", Text("LogText"));
    }

    [Fact]
    public void PickupItemServerRpcDespawnsAndLogs()
    {
        // ServerRpcAttribute has no effect here, so the call runs at once on this host; Items[0]
        // is the wood pickup, built first in Build.
        Host(7789).GetComponent<PlayerInventory>().PickupItemServerRpc(Items[0].NetworkObject);
        Do("wait 1");
        Assert.Single(Items);
        Assert.Contains("Picked up 5 x wood", Text("LogText"));
    }
}
