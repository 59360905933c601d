// Stand-in for the game and MonoMod's hooks of it, where the last hook added runs first.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using G = RoR2;

namespace RoR2
{
    public class Run
    {
        public static Run instance;
        public int participatingPlayerCount => PlayerCharacterMasterController.instances.Count;
        public List<PickupIndex> availableTier1DropList = [], availableTier2DropList = [], availableTier3DropList = [];
        public void BeginStage() => On.RoR2.Run.beginStage(this);
        /// <summary>
        /// Returns the target's position unchanged, unlike the game, which searches for a safe spot
        /// near the target.
        /// </summary>
        public Vector3 FindSafeTeleportPosition(CharacterBody body, Transform target) => target.position;
    }

    public class BossGroup
    {
        public PickupDropTable dropTable;
        public float bossDropChance;
        public List<PickupIndex> bossDrops = [];
        public List<PickupDropTable> bossDropTables = [];
        public Transform dropPosition;
        public Xoroshiro128Plus rng;
        public int bonusRewardCount;
        public bool scaleRewardsByPlayerCount;
        public void OnDefeatedServer() => On.RoR2.BossGroup.onDefeatedServer(this);
    }

    public enum ItemIndex { }

    public struct PickupIndex
    {
        public static readonly PickupIndex none = new() { value = -1 };
        public int value;
        public ItemIndex itemIndex => (ItemIndex)value;
        public override string ToString() => PickupCatalog.names[value];
    }

    public static class PickupCatalog
    {
        public static readonly List<string> names = [];
        public static PickupIndex FindPickupIndex(string name) => new() { value = names.IndexOf(name) };
    }

    public class PickupDropTable
    {
        public List<PickupIndex> pickups = [];
        public int GetPickupCount() => pickups.Count;
        public PickupIndex GenerateDrop(Xoroshiro128Plus rng) => rng.NextElementUniform(pickups);
    }

    /// <summary>
    /// Backed by System.Random seeded with the low 32 bits of the seed, so its sequence differs
    /// from the game's xoroshiro128+ generator for the same seed.
    /// </summary>
    public class Xoroshiro128Plus(ulong seed) : System.Random((int)seed)
    {
        public float nextNormalizedFloat => Next(1 << 24) / (float)(1 << 24);
        public T NextElementUniform<T>(IList<T> list) => list[Next(list.Count)];
    }

    public static class PickupDropletController
    {
        public static readonly List<(PickupIndex pickup, Vector3 position, Vector3 velocity)> droplets = [];
        public static void CreatePickupDroplet(PickupIndex pickup, Vector3 position, Vector3 velocity) => droplets.Add((pickup, position, velocity));
    }

    public static class Chat
    {
        public static readonly List<string> lines = [];
        public class SimpleChatMessage { public string baseToken; public string[] paramTokens; }
        /// <summary>
        /// Formats the base token directly with its parameters, where the game first looks the
        /// token up in its language tables.
        /// </summary>
        public static void SendBroadcastChat(SimpleChatMessage message) => lines.Add(string.Format(message.baseToken, message.paramTokens ?? []));
    }

    public class ConCommandAttribute : Attribute { public string commandName, helpText; public ConVarFlags flags; }
    public enum ConVarFlags { None }
    public struct ConCommandArgs { }

    public class Console
    {
        public static readonly Console instance = new();
        internal readonly Dictionary<string, MethodInfo> commands = new();
        public void SubmitCmd(string cmd) => commands[cmd].Invoke(null, [new ConCommandArgs()]);
    }

    public class PlayerCharacterMasterController
    {
        public static readonly List<PlayerCharacterMasterController> instances = [];
        public CharacterMaster master;
    }

    public class CharacterMaster
    {
        public Inventory inventory = new();
        public CharacterBody body;
        public CharacterBody GetBody() => body;
    }

    public class Inventory
    {
        private readonly Dictionary<ItemIndex, int> counts = new();
        public void GiveItem(ItemIndex item, int count) => counts[item] = GetItemCount(item) + count;
        public int GetItemCount(ItemIndex item) => counts.GetValueOrDefault(item);
    }

    public class CharacterBody : MonoBehaviour { }
    public class TeleporterInteraction : MonoBehaviour { public static TeleporterInteraction instance; }
    public static class TeleportHelper { public static void TeleportBody(CharacterBody body, Vector3 position) => body.transform.position = position; }

    public class SurvivorPodController
    {
        public VehicleSeat vehicleSeat;
        public void OnPassengerExit(GameObject passenger) => On.RoR2.SurvivorPodController.onPassengerExit(this, passenger);
    }

    public class VehicleSeat : MonoBehaviour { }
}

namespace RoR2.UI
{
    class Placeholder { }
}

namespace RoR2.Skills
{
    class Placeholder { }
}

namespace On.RoR2
{
    public static class BossGroup
    {
        public delegate void orig_DropRewards(G.BossGroup self);
        internal static orig_DropRewards dropRewards = self => { };
        internal static Action<G.BossGroup> onDefeatedServer = self => dropRewards(self);
        /// <summary>
        /// Removing a hook does nothing here, unlike MonoMod's On events, which detach it.
        /// </summary>
        public static event Action<orig_DropRewards, G.BossGroup> DropRewards { add { var orig = dropRewards; dropRewards = self => value(orig, self); } remove { } }
        public static event Action<Action<G.BossGroup>, G.BossGroup> OnDefeatedServer { add { var orig = onDefeatedServer; onDefeatedServer = self => value(orig, self); } remove { } }
    }

    public static class Run
    {
        internal static Action<G.Run> beginStage = self => { };
        public static event Action<Action<G.Run>, G.Run> BeginStage { add { var orig = beginStage; beginStage = self => value(orig, self); } remove { } }
    }

    public static class SurvivorPodController
    {
        internal static Action<G.SurvivorPodController, GameObject> onPassengerExit = (self, passenger) => { };
        public static event Action<Action<G.SurvivorPodController, GameObject>, G.SurvivorPodController, GameObject> OnPassengerExit { add { var orig = onPassengerExit; onPassengerExit = (self, passenger) => value(orig, self, passenger); } remove { } }
    }
}

namespace On.RoR2.UI
{
    class Placeholder { }
}
