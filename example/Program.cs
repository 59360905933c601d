/*
 * Drives the Teleporter_Loot_Rarity plugin against the stubbed game: it loads the plugin, starts a
 * stage through Host, lets a passenger leave a pod, defeats a boss, submits tlr_debug and prints
 * the seat, droplets, pearl counts and chat lines that result. Host's static constructor fills the
 * pickup catalog, and BeginStage resets the shared static lists before building each stage.
 */
using RoR2;
using Console = System.Console;

int players = args.Length > 0 ? int.Parse(args[0]) : 2;
int bonusRewards = args.Length > 1 ? int.Parse(args[1]) : 1;
ulong seed = args.Length > 2 ? ulong.Parse(args[2]) : 1;

// The plugin is loaded first because the stubbed game methods used below only forward to On hook
// delegates, which do nothing unless something has been attached to them.
new Teleporter_Loot_Rarity.Teleporter_Loot_Rarity().Awake();
BossGroup boss = Host.BeginStage(players, seed);

SurvivorPodController pod = new() { vehicleSeat = new() { enabled = false } };
pod.OnPassengerExit(new());
Console.WriteLine($"Pod seat enabled: {pod.vehicleSeat.enabled}, scale: {pod.vehicleSeat.transform.localScale}");

boss.bonusRewardCount = bonusRewards;
boss.bossDropChance = 0.1f;
boss.bossDrops.Add(PickupCatalog.FindPickupIndex("ItemIndex.Knurl"));
boss.OnDefeatedServer();
PickupDropletController.droplets.ForEach(droplet => Console.WriteLine($"Droplet: {droplet.pickup} launched at {droplet.velocity}"));

RoR2.Console.instance.SubmitCmd("tlr_debug");
PlayerCharacterMasterController.instances.ForEach(player => Console.WriteLine($"Player: {player.master.inventory.GetItemCount(Host.pearl)} pearls at {player.master.GetBody().transform.position}"));
Chat.lines.ForEach(line => Console.WriteLine($"Chat: {line}"));

public static class Host
{
    public static ItemIndex pearl => PickupCatalog.FindPickupIndex("ItemIndex.ShinyPearl").itemIndex;

    static Host()
    {
        // The order sets each pickup's index: Syringe, Feather and Behemoth are 0 to 2, matching
        // the three tier lists, Knurl is 3 and ShinyPearl is 4.
        PickupCatalog.names.AddRange(["ItemIndex.Syringe", "ItemIndex.Feather", "ItemIndex.Behemoth", "ItemIndex.Knurl", "ItemIndex.ShinyPearl"]);
    }

    public static BossGroup BeginStage(int players, ulong seed)
    {
        UnityEngine.Networking.NetworkServer.active = true;
        Chat.lines.Clear();
        PickupDropletController.droplets.Clear();
        PlayerCharacterMasterController.instances.Clear();
        Run.instance = new() { availableTier1DropList = { new() { value = 0 } }, availableTier2DropList = { new() { value = 1 } }, availableTier3DropList = { new() { value = 2 } } };
        for (int i = 0; i < players; i++)
        {
            PlayerCharacterMasterController.instances.Add(new() { master = new() { body = new() } });
        }
        TeleporterInteraction.instance = new() { transform = { position = new(100, 0, 50) } };
        Run.instance.BeginStage();
        return new() { dropPosition = new(), rng = new(seed), bonusRewardCount = 1, scaleRewardsByPlayerCount = true };
    }
}
