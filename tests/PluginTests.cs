/*
 * Checks the plugin's boss drops, console command and pod handling through Host's stubbed stage.
 * The static constructor redirects console output and loads the plugin once; each test then calls
 * Host.BeginStage, which clears the shared static lists that the assertions read.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RoR2;
using UnityEngine;
using Xunit;

public class PluginTests
{
    private static readonly StringWriter log = new();
    private static readonly List<(PickupIndex pickup, Vector3 position, Vector3 velocity)> droplets = PickupDropletController.droplets;

    static PluginTests()
    {
        // Output is redirected before Awake so that the plugin's first log line is the start of
        // the captured text.
        System.Console.SetOut(log);
        new Teleporter_Loot_Rarity.Teleporter_Loot_Rarity().Awake();
    }

    [Fact]
    public void LoadingThePluginLogsAwakeDoneFirst()
    {
        Assert.StartsWith("[Info:Teleporter_Loot_Rarity] Awake done.", log.ToString());
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    [InlineData(8)]
    public void BossDefeatDropsOneTierRolledItemEvenlyAroundACircleAndPostsTheKillCount(ulong seed)
    {
        // A fresh generator with the same seed yields the same first float as the boss's own rng,
        // which the test treats as the tier roll: above 0.9 expects value 2, above 0.65 value 1,
        // otherwise 0.
        float roll = new Xoroshiro128Plus(seed).nextNormalizedFloat;
        Host.BeginStage(3, seed).OnDefeatedServer();
        Assert.Equal(6, droplets.Count);
        for (int i = 0; i < 6; i++)
        {
            Vector3 a = droplets[i].velocity, b = droplets[(i + 1) % 6].velocity;
            Assert.Equal(roll > .9 ? 2 : roll > .65 ? 1 : 0, droplets[i].pickup.value);
            // Six evenly spaced directions are 60 degrees apart, so a dot product of 12.5 between
            // neighbours means a horizontal speed of 5: 5 × 5 × cos 60° = 12.5.
            Assert.Equal(12.5, a.x * b.x + a.z * b.z, 3);
        }
        Assert.Equal(2, Chat.lines.Count);
        Assert.EndsWith($"f: {roll}", Chat.lines[0]);
        Assert.Equal("kill 3", Chat.lines[1]);
    }

    [Fact]
    public void NothingDropsWithoutPlayersOrWithoutADropPosition()
    {
        Host.BeginStage(0, 1).OnDefeatedServer();
        Assert.Empty(droplets);
        BossGroup boss = Host.BeginStage(1, 1);
        boss.dropPosition = null;
        boss.OnDefeatedServer();
        Assert.Empty(droplets);
    }

    [Fact]
    public void BossItemsReplaceEveryDropAtChanceOneAndTablesWinOverTheList()
    {
        BossGroup boss = Host.BeginStage(1, 1);
        boss.bossDropChance = 1;
        boss.bossDrops.Add(new() { value = 7 });
        boss.OnDefeatedServer();
        boss.bossDropTables.Add(new() { pickups = { new() { value = 8 } } });
        boss.OnDefeatedServer();
        // Droplets are not cleared between the two defeats. One player gives two drops per defeat:
        // 7 from the list first, then 8 once a table exists.
        Assert.Equal(new[] { 7, 7, 8, 8 }, droplets.Select(droplet => droplet.pickup.value));
    }

    [Fact]
    public void TlrDebugGivesEachPlayerFiftyPearlsAndTeleportsThemToTheTeleporter()
    {
        Host.BeginStage(2, 1);
        RoR2.Console.instance.SubmitCmd("tlr_debug");
        Assert.All(PlayerCharacterMasterController.instances, player =>
        {
            Assert.Equal(50, player.master.inventory.GetItemCount(Host.pearl));
            Assert.Equal(new(100, 0, 50), player.master.GetBody().transform.position);
        });
    }

    [Fact]
    public void PassengerExitEnablesAndShrinksThePodSeatAndPostsZzz()
    {
        Host.BeginStage(0, 1);
        SurvivorPodController pod = new() { vehicleSeat = new() { enabled = false } };
        pod.OnPassengerExit(new());
        Assert.True(pod.vehicleSeat.enabled);
        Assert.Equal(new(.1f, .1f, .1f), pod.vehicleSeat.transform.localScale);
        UnityEngine.Networking.NetworkServer.active = false;
        // With the server inactive, this exit posts nothing, so only the first exit's line
        // remains.
        pod.OnPassengerExit(new());
        Assert.Equal(new[] { "zzz" }, Chat.lines);
    }
}
