using System.Text.Json;
using System.Text.Json.Nodes;
using Avalonia.Threading;
using Solretec.Core.Activities;
using Solretec.Core.Engine;
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.App;

/// <summary>
/// The running game: the engine ticking the current player once a second on the UI thread, the Core
/// services the pages call (built once, sharing one InventoryService and WalletService), and the saves,
/// one JSON file per player in <see cref="IAppPaths.PlayersDirectory"/>.
/// </summary>
public sealed class GameService
{
    private readonly string _localDirectory;
    private readonly string _neverMigratePath;
    private string _directory;
    private DispatcherTimer? _timer;
    private Task _saving = Task.CompletedTask;

    public GameService(IAppPaths paths)
    {
        _localDirectory = paths.PlayersDirectory;
        _neverMigratePath = paths.MigrationPreferencesFilePath;
        _directory = SignInServer.AccountName is null ? _localDirectory : SignInServer.CharactersDirectory;
        var xpTable = new XpTableRepository();
        var equipment = new EquipmentDefinitionRepository();
        var activities = new ActivityDefinitionRepository();
        var consumables = new ConsumableDefinitionRepository();
        Skills = new SkillService(xpTable);
        Activities = new ActivityService(activities);
        Quests = new QuestService(QuestDefinitions, Inventory, Wallet, Skills);
        Economy = new EconomyService(ItemDefinitions, equipment, Inventory, Wallet);
        Equipment = new EquipmentService(equipment, Inventory, new PouchDefinitionRepository());
        Cosmetics = new CosmeticService(ItemDefinitions, CosmeticDefinitions, Wallet);
        AccountUpgrades = new AccountUpgradeService(ItemDefinitions, new AccountUpgradeDefinitionRepository(), Wallet);
        AutoEatTiers = new AutoEatTierService(new AutoEatTierDefinitionRepository(), Wallet);
        OfflineExtensions = new OfflineExtensionService(Wallet);
        Farming = new FarmingService(new FarmingDefinitionRepository());
        Hunting = new HuntingService(Inventory);
        Thieving = new ThievingService(new ThievingDefinitionRepository());
        SkillTree = new SkillTreeService(activities, null, Inventory);
        Proficiency = new ProficiencyService(xpTable, equipment);
        Companions = new CompanionService(xpTable);
        Consumables = new ConsumableService(consumables, Inventory);
        Potions = new PotionService(new PotionEffectRepository(), Inventory);
        Prayer = new PrayerService(new PrayerDefinitionRepository(), consumables, Inventory);
        Loadouts = new CombatStyleLoadoutService(Prayer);
        Combat = new CombatService(EnemyDefinitions, Inventory, Wallet, Loadouts);
        Tools = new ToolLoadoutService(new GatheringToolDefinitionRepository(), Inventory);
    }

    /// <summary>The game the app runs; never null (tests put their own in).</summary>
    public static GameService Current { get; internal set; } = new(new DesktopAppPaths());

    public GameEngine Engine { get; } = new();

    /// <summary>The player being played: a blank, unsaved one until a character is chosen.</summary>
    public Player Player { get; private set; } = new();

    public bool HasPlayer { get; private set; }

    /// <summary>Raised after every tick and when the player changes.</summary>
    public event Action? Updated;

    public ItemDefinitionRepository ItemDefinitions { get; } = new();
    public EnemyDefinitionRepository EnemyDefinitions { get; } = new();
    public QuestDefinitionRepository QuestDefinitions { get; } = new();
    public AchievementDefinitionRepository AchievementDefinitions { get; } = new();
    public CosmeticDefinitionRepository CosmeticDefinitions { get; } = new();

    public InventoryService Inventory { get; } = new();
    public WalletService Wallet { get; } = new();
    public PlayerActivityService PlayerActivities { get; } = new();
    public SkillService Skills { get; }
    public ActivityService Activities { get; }
    public QuestService Quests { get; }
    public EconomyService Economy { get; }
    public EquipmentService Equipment { get; }
    public CosmeticService Cosmetics { get; }
    public AccountUpgradeService AccountUpgrades { get; }
    public AutoEatTierService AutoEatTiers { get; }
    public OfflineExtensionService OfflineExtensions { get; }
    public FarmingService Farming { get; }
    public HuntingService Hunting { get; }
    public ThievingService Thieving { get; }
    public SkillTreeService SkillTree { get; }
    public ProficiencyService Proficiency { get; }
    public CompanionService Companions { get; }
    public ConsumableService Consumables { get; }
    public PotionService Potions { get; }
    public PrayerService Prayer { get; }
    public CombatStyleLoadoutService Loadouts { get; }
    public CombatService Combat { get; }
    public ToolLoadoutService Tools { get; }

    public static int TotalLevel(Player player) => player.Skills.All.Values.Sum(s => s.Level);

    /// <summary>Every saved player; the one being played is returned as it stands, not as last saved.</summary>
    public IReadOnlyList<Player> LoadPlayers() => Load(_directory)
            .Select(p => HasPlayer && p.Id == Player.Id ? Player : p)
            .ToList();

    /// <summary>Creates, saves and selects a new player; its clocks start now, not at DateTime.MinValue.</summary>
    public Player CreatePlayer(string name)
    {
        var now = DateTime.UtcNow;
        var player = new Player { Id = Guid.NewGuid(), Name = name, CreatedAt = now, LastSeenAt = now };
        player.State.LastTickAt = now;
        Select(player);
        _ = SaveAsync();
        return player;
    }

    /// <summary>
    /// Plays <paramref name="player"/> from now on; the previous player is saved first. A player other than the one
    /// being played is first caught up on the time since it was last seen, and what that gained is returned.
    /// </summary>
    public OfflineCatchUp? Select(Player player)
    {
        var caughtUp = HasPlayer && player == Player ? null : CatchUp(player, DateTime.UtcNow);
        if (HasPlayer && player != Player) _ = SaveAsync();
        Player = player;
        HasPlayer = true;
        _timer ??= new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Normal, (_, _) => Tick(DateTime.UtcNow));
        _timer.Start();
        Updated?.Invoke();
        return caughtUp;
    }

    public void DeletePlayer(Player player)
    {
        File.Delete(PathOf(player));
        if (player != Player) return;
        _timer?.Stop();
        Player = new();
        HasPlayer = false;
        Updated?.Invoke();
    }

    public void Tick(DateTime now)
    {
        Engine.Tick(Player, now);
        Updated?.Invoke();
    }

    /// <summary>
    /// Writes the current player as it is now. Writes run one after another on the thread pool, so blocking on
    /// the result, even on the UI thread, is safe.
    /// </summary>
    public Task SaveAsync() => HasPlayer ? SaveAsync(Player) : Task.CompletedTask;

    /// <summary>Writes <paramref name="player"/> as it is now, in the same queue as <see cref="SaveAsync()"/>.</summary>
    public Task SaveAsync(Player player)
    {
        var bytes = JsonSerializer.SerializeToUtf8Bytes(player);
        var path = PathOf(player);
        Directory.CreateDirectory(_directory);
        return _saving = _saving.ContinueWith(_ => File.WriteAllBytes(path, bytes), TaskScheduler.Default);
    }

    /// <summary>One engine tick replays the whole gap (capped by the Core), with the offline collector listening.</summary>
    private OfflineCatchUp CatchUp(Player player, DateTime now)
    {
        var collector = new OfflineSummaryCollector();
        var capped = false;
        var cappedHandler = new DelegateEventHandler<OfflineProgressCappedEvent>((_, _) => capped = true);
        Engine.Register<ItemGainedEvent>(collector);
        Engine.Register<GoldGainedEvent>(collector);
        Engine.Register<HuntingContractCompletedEvent>(collector);
        Engine.Register<FarmingHarvestBlockedEvent>(collector);
        Engine.Register(cappedHandler);
        var before = player.Skills.All.ToDictionary(s => s.Key, s => (s.Value.Level, s.Value.Experience));
        var away = now - player.LastSeenAt;
        Engine.Tick(player, now);
        Engine.Unregister<ItemGainedEvent>(collector);
        Engine.Unregister<GoldGainedEvent>(collector);
        Engine.Unregister<HuntingContractCompletedEvent>(collector);
        Engine.Unregister<FarmingHarvestBlockedEvent>(collector);
        Engine.Unregister(cappedHandler);
        return new(away, capped, before, collector);
    }

    /// <summary>Writes <paramref name="player"/> as it is now to a file of the player's choosing.</summary>
    public void Export(Player player, string path) => File.WriteAllBytes(path, JsonSerializer.SerializeToUtf8Bytes(player));

    /// <summary>Saves the character in an exported file as a new one: a new id, under <paramref name="name"/>.</summary>
    public Player Import(string path, string name)
    {
        var json = JsonNode.Parse(File.ReadAllBytes(path))!;
        json["Id"] = Guid.NewGuid();
        json["Name"] = name;
        var player = json.Deserialize<Player>()!;
        _ = SaveAsync(player);
        return player;
    }

    /// <summary>True while the saves are those of the account signed in to the sign-in server.</summary>
    public bool IsOnline => _directory != _localDirectory;

    /// <summary>Saves go to the signed-in account's characters, or back to the local ones; the current player is put down.</summary>
    public void UseOnlineSaves(bool online)
    {
        _ = SaveAsync();
        _timer?.Stop();
        Player = new();
        HasPlayer = false;
        _directory = online ? SignInServer.CharactersDirectory : _localDirectory;
        Updated?.Invoke();
    }

    /// <summary>The characters saved on this machine, whichever saves are in use.</summary>
    public IReadOnlyList<Player> LoadLocalPlayers() => Load(_localDirectory);

    /// <summary>Local characters never to offer for import into an online account.</summary>
    public IReadOnlyList<Guid> NeverMigrateIds() =>
        File.Exists(_neverMigratePath) ? JsonSerializer.Deserialize<List<Guid>>(File.ReadAllBytes(_neverMigratePath))! : [];

    public void NeverMigrate(Player player)
    {
        var ids = NeverMigrateIds().Append(player.Id).ToList();
        Directory.CreateDirectory(Path.GetDirectoryName(_neverMigratePath)!);
        File.WriteAllBytes(_neverMigratePath, JsonSerializer.SerializeToUtf8Bytes(ids));
    }

    private static List<Player> Load(string directory) => !Directory.Exists(directory) ? [] :
        Directory.GetFiles(directory, "*.json").Select(f => JsonSerializer.Deserialize<Player>(File.ReadAllBytes(f))!).ToList();

    private string PathOf(Player player) => Path.Combine(_directory, player.Id + ".json");
}
