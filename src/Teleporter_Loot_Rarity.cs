/*
 * Hooks Risk of Rain 2 methods through MonoMod's On namespace and adds a debug console command.
 * The DropRewards hook takes over the boss group's reward drop: it rolls an item tier once per
 * call, picks one item from that tier, and throws that item out as a ring of droplets, any of
 * which may instead become a boss-specific drop. The other hooks send diagnostic chat messages,
 * shrink the survivor pod's seat after the passenger leaves, and pass BeginStage through
 * unchanged. Awake sets up Log before it registers the hooks and the console command.
 */
using BepInEx;
using BepInEx.Configuration;
using System.Security;
using System.Security.Permissions;
using R2API.Utils;
using RoR2;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine;
using On.RoR2.UI;
using RoR2.UI;
using System;
using R2API;
using RoR2.Skills;

#pragma warning disable CS0618 // Type or member is obsolete
[module: UnverifiableCode]
#pragma warning restore CS0618 // Type or member is obsolete
[assembly: SecurityPermission(SecurityAction.RequestMinimum, SkipVerification = true)]

namespace Teleporter_Loot_Rarity
{
    [BepInDependency("com.bepis.r2api", BepInDependency.DependencyFlags.HardDependency)]

    [BepInPlugin(PluginGUID, PluginName, PluginVersion)]

    [R2APISubmoduleDependency(nameof(CommandHelper))]
    public class Teleporter_Loot_Rarity : BaseUnityPlugin
    {
        public const string PluginGUID = PluginAuthor + "." + PluginName;
        public const string PluginAuthor = "Zalrinix";
        public const string PluginName = "Teleporter_Loot_Rarity";
        public const string PluginVersion = "1.0.1";

        //The Awake() method is run at the very start when the game is initialized.
        public void Awake()
        {
            Log.Init(Logger);

            // On the server only, this hook broadcasts the boss group's drop table, drop chance
            // and drop counts to chat, then hands control to orig.
            On.RoR2.BossGroup.DropRewards += (orig, self) =>
            {
                if (NetworkServer.active)
                {
                    Chat.SimpleChatMessage msg = new Chat.SimpleChatMessage
                    {
                        baseToken = "a: {0} b: {1} c: {2} d: {3}, e: {4}",
                        paramTokens = new[] { self.dropTable.ToString(),self.bossDropChance.ToString(),self.dropTable.GetPickupCount().ToString(),self.bossDrops.Count.ToString(),self.bossDropTables.Count.ToString() },
                    };
                    Chat.SendBroadcastChat(msg);
                }
                orig(self);
            };

            On.RoR2.BossGroup.DropRewards += DropRewards;
            
            On.RoR2.Run.BeginStage += (orig, self) =>
            {
                orig(self);
            };

            // After the original exit logic runs, this turns the pod's vehicle seat back on and
            // scales it to a tenth of its current size.
            On.RoR2.SurvivorPodController.OnPassengerExit += (orig, self, go) =>
            {
                orig(self, go);
                self.vehicleSeat.enabled = true;
                self.vehicleSeat.transform.localScale *= 0.1f;
                if (NetworkServer.active)
                {
                    Chat.SimpleChatMessage msg = new Chat.SimpleChatMessage { baseToken = "zzz" };
                    Chat.SendBroadcastChat(msg);
                }
            };

            // After orig runs, this broadcasts the run's participating player count. Unlike the
            // other chat hooks, it does not check NetworkServer.active.
            On.RoR2.BossGroup.OnDefeatedServer += (orig, self) =>
            {
                orig(self);
                Chat.SimpleChatMessage msg = new Chat.SimpleChatMessage
                {
                    baseToken = "kill {0}",
                    paramTokens = new[] { Run.instance.participatingPlayerCount.ToString() }
                };
                Chat.SendBroadcastChat(msg);
            };


            // Registers ConCommand-tagged static methods, such as tlr_debug, with the game console
            // once the console exists.
            CommandHelper.AddToConsoleWhenReady();
            Log.LogInfo("Awake done.");
        }

        [ConCommand(commandName = "tlr_debug", flags = ConVarFlags.None, helpText = "Gives 50 shiny pearls and teleports to teleporter")]
        private static void CCgiveup(ConCommandArgs args)
        {
            foreach (var m in PlayerCharacterMasterController.instances)
            {
                m.master.inventory.GiveItem(PickupCatalog.FindPickupIndex("ItemIndex.ShinyPearl").itemIndex, 50);
                // This needs a running stage with a teleporter and a living body for each player,
                // because it reads Run.instance, TeleporterInteraction.instance and GetBody
                // without null checks.
                TeleportHelper.TeleportBody(m.master.GetBody(), Run.instance.FindSafeTeleportPosition(m.master.GetBody(), TeleporterInteraction.instance.transform));
            }
        }

        /// <summary>
        /// Replaces the original reward logic entirely, since orig is never called.
        /// </summary>
        private void DropRewards(On.RoR2.BossGroup.orig_DropRewards orig, BossGroup self)
        {
            int participatingPlayerCount = Run.instance.participatingPlayerCount;
            // When there are no players or no drop position, the method drops nothing.
            if (participatingPlayerCount == 0 || !self.dropPosition)
            {
                return;
            }

            // The thresholds are strict. For example, 0.95 picks tier 3, 0.7 picks tier 2, and
            // exactly 0.65 stays on tier 1. That gives about a 65/25/10 percent split.
            float upgrade = self.rng.nextNormalizedFloat;            
            PickupIndex itemPickupIndex = PickupIndex.none;
            List<PickupIndex> itemTier = Run.instance.availableTier1DropList;
            if (upgrade > .9)
            {
                itemTier = Run.instance.availableTier3DropList;
            }else if (upgrade > .65)
            {
                itemTier = Run.instance.availableTier2DropList;
            }
            // The item is chosen once and shared by every droplet unless a boss drop replaces it.
            itemPickupIndex = self.rng.NextElementUniform(itemTier);

            Chat.SimpleChatMessage msg = new Chat.SimpleChatMessage
            {
                baseToken = "dropTable: {0} dropTable.GetPickupCount: {1} bossDrops: {2} bossDropTables.count: {3} f: {4}",
                paramTokens = new[] { itemTier.ToString(), itemTier.Count.ToString(), self.bossDrops.Count.ToString(), self.bossDropTables.Count.ToString(), upgrade.ToString() },
            };
            Chat.SendBroadcastChat(msg);

            // For example, with bonusRewardCount 1, player scaling on and 3 players, dropCount is
            // 6 and the ring spacing is 60 degrees.
            int dropCount = 1 + self.bonusRewardCount;
            if (self.scaleRewardsByPlayerCount)
            {
                dropCount *= participatingPlayerCount;
            }
            float angle = 360f / dropCount;
            // Each droplet starts at 40 up and 5 forward, turned to a random yaw. Rotating by
            // angle after each drop spreads the droplets evenly around a circle.
            Vector3 velocity = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.up) * (Vector3.up * 40f + Vector3.forward * 5f);
            Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.up);
            for (int i = 0; i < dropCount; i++)
            {
                PickupIndex pickupIndex = itemPickupIndex;
                // Each droplet rolls separately against bossDropChance. When bossDropTables has
                // entries it is used instead of the bossDrops list.
                if ((self.bossDrops.Count > 0 || self.bossDropTables.Count > 0) && self.rng.nextNormalizedFloat <= self.bossDropChance)
                {
                    pickupIndex = self.bossDropTables.Count <= 0 ? self.rng.NextElementUniform(self.bossDrops) : self.rng.NextElementUniform(self.bossDropTables).GenerateDrop(self.rng);
                }
                PickupDropletController.CreatePickupDroplet(pickupIndex, self.dropPosition.position, velocity);
                velocity = rotation * velocity;
            }
        }
    }
}
