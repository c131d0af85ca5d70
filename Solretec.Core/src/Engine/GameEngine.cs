/*
 * Builds one game simulation out of content repositories and services, then advances it one player
 * at a time. The constructor creates shared services, registers event handlers on a single
 * dispatcher, and fixes the order in which the game systems run. Tick runs each system in that
 * order, then flushes the dispatcher and records the player's last-seen time. The activity and
 * thieving systems are also kept in fields, so the query methods read durations, capes, pouches
 * and catch chances from the same instances that tick.
 */
using Solretec.Core.Activities;
using Solretec.Core.Events;
using Solretec.Core.Services;
using Solretec.Core.Systems;

namespace Solretec.Core.Engine;

public sealed class GameEngine
{
    /// <summary>
    /// Each service or repository is created once and passed to every consumer that needs it. For
    /// example, the same inventory object reaches the consumable, potion, prayer, quest, activity,
    /// thieving, farming, auto-eat, auto-potion and combat code.
    /// </summary>
    public GameEngine()
    {
        var inventory = new InventoryService();
        // One XP table backs the skill, proficiency and companion services.
        var xpTable = new XpTableRepository();
        var skills = new SkillService(xpTable);
        var activityRepo = new ActivityDefinitionRepository();
        var thievingRepo = new ThievingDefinitionRepository();
        var farmingRepo = new FarmingDefinitionRepository();
        var enemyRepo = new EnemyDefinitionRepository();
        var questRepo = new QuestDefinitionRepository();
        var prayerRepo = new PrayerDefinitionRepository();
        var spellRepo = new SpellDefinitionRepository();
        var gatheringToolRepo = new GatheringToolDefinitionRepository();
        var skillCapeRepo = new SkillCapeDefinitionRepository();
        var pouchRepo = new PouchDefinitionRepository();
        var proficiencyService = new ProficiencyService(xpTable, new EquipmentDefinitionRepository());
        var skillTreeService = new SkillTreeService(activityRepo, null);
        var companionService = new CompanionService(xpTable);
        var companionRepo = new CompanionDefinitionRepository();
        var walletService = new WalletService();
        var consumableService = new ConsumableService(new ConsumableDefinitionRepository(), inventory);
        var potionService = new PotionService(new PotionEffectRepository(), inventory);
        var prayerService = new PrayerService(prayerRepo, new ConsumableDefinitionRepository(), inventory);

        _dispatcher = new GameEventDispatcher();

        // A single statistics handler is registered for each event type listed below, so that one
        // object receives all of these events through the dispatcher.
        var stats = new StatisticsHandler();
        _dispatcher.Register<ItemGainedEvent>(stats);
        _dispatcher.Register<ActivityProgressedEvent>(stats);
        _dispatcher.Register<SkillXpGainedEvent>(stats);
        _dispatcher.Register<LevelUpEvent>(stats);
        _dispatcher.Register<OfflineProgressCappedEvent>(stats);
        _dispatcher.Register<MonsterKilledEvent>(stats);
        _dispatcher.Register<DamageDealtEvent>(stats);
        _dispatcher.Register<DamageTakenEvent>(stats);
        _dispatcher.Register<PlayerDiedEvent>(stats);
        _dispatcher.Register<GoldGainedEvent>(stats);
        _dispatcher.Register<GoldSpentEvent>(stats);
        _dispatcher.Register<ItemBoughtEvent>(stats);
        _dispatcher.Register<ItemSoldEvent>(stats);
        _dispatcher.Register<ThievingSucceededEvent>(stats);
        _dispatcher.Register<ThievingCaughtEvent>(stats);
        _dispatcher.Register<AchievementUnlockedEvent>(stats);
        _dispatcher.Register<HuntingContractCompletedEvent>(stats);

        // Thieving-catch punishment: health drain + per-target stun applied to whichever player
        // just lost a pickpocket. The handler clamps to a one-point floor so a catch can't drop
        // the player to 0 HP from this path alone.
        _dispatcher.Register<ThievingCaughtEvent>(new ThievingCaughtHandler(skillCapeRepo));

        // Monster kills are registered with the statistics, quest and achievement handlers. The
        // quest service is given the same inventory, wallet and skill service that the systems
        // use.
        var questHandler = new QuestProgressHandler(new QuestService(questRepo, inventory, walletService, skills));
        _dispatcher.Register<MonsterKilledEvent>(questHandler);

        var achievementHandler = new AchievementHandler(new AchievementDefinitionRepository());
        _dispatcher.Register<MonsterKilledEvent>(achievementHandler);
        _dispatcher.Register<PlayerDiedEvent>(achievementHandler);
        _dispatcher.Register<DamageDealtEvent>(achievementHandler);
        _dispatcher.Register<SkillXpGainedEvent>(achievementHandler);
        _dispatcher.Register<LevelUpEvent>(achievementHandler);
        _dispatcher.Register<QuestTurnedInEvent>(achievementHandler);

        // The auto-eat system is both ticked on its own in the system list and passed to the
        // combat system, so both paths use one instance.
        var autoEatSystem = new AutoEatSystem(consumableService, inventory);
        var mythicWeaponEffectsRepo = new MythicWeaponEffectDefinitionRepository();
        var activitySystem = new ActivitySystem(activityRepo, inventory, skills, gatheringToolRepo, skillCapeRepo, pouchRepo, proficiencyService, null, skillTreeService, walletService, companionService, companionRepo);
        _activitySystem = activitySystem;

        var thievingSystem = new ThievingSystem(thievingRepo, inventory, skills, walletService, skillCapeRepo, gatheringToolRepo, skillTreeService);
        _thievingSystem = thievingSystem;

        // Systems tick in list order on every call to Tick, so reordering them changes what each
        // one sees. For example, auto-eat and auto-potion run after activity, thieving and farming
        // but before combat within the same tick.
        _systems =
        [
            new OfflineProgressSystem(),
            new ModifierCleanupSystem(),
            new StatusEffectSystem(),
            new PrayerDrainSystem(prayerRepo, skillCapeRepo, proficiencyService, prayerService),
            new PrayerWardSystem(prayerService),
            activitySystem,
            thievingSystem,
            new FarmingSystem(farmingRepo, inventory, skills, skillCapeRepo, proficiencyService, gatheringToolRepo, skillTreeService, walletService),
            autoEatSystem,
            new AutoPotionSystem(potionService, inventory),
            new CombatSystem(enemyRepo, inventory, skills, walletService, spellRepo, skillCapeRepo, autoEatSystem, mythicWeaponEffectsRepo)
        ];
    }

    private readonly GameEventDispatcher _dispatcher;

    private readonly List<IGameSystem> _systems;

    /// <summary>
    /// These retained system references are the same objects placed in the system list, so the
    /// query methods answer from the instances that also tick.
    /// </summary>
    private readonly ActivitySystem _activitySystem;

    public TimeSpan GetActivityEffectiveDuration(PlayerModel.Player player, string activityId, DateTime now)
        => _activitySystem.GetEffectiveDuration(player, activityId, now);

    /// <summary>
    /// The skill cape worn for <paramref name="skillId"/>, as the retained ActivitySystem sees it; null when none.
    /// </summary>
    public Content.Models.SkillCapeDef? GetEquippedCape(PlayerModel.Player player, string skillId)
        => _activitySystem.GetEquippedCape(player, skillId);

    /// <summary>
    /// The pouch in the ammo slot when it is bound to <paramref name="skillId"/>; null otherwise.
    /// </summary>
    public Content.Models.PouchDef? GetEquippedPouch(PlayerModel.Player player, string skillId)
        => _activitySystem.GetEquippedPouch(player, skillId);

    private readonly ThievingSystem _thievingSystem;

    public TimeSpan GetThievingEffectiveDuration(PlayerModel.Player player, string targetId, DateTime now)
        => _thievingSystem.GetEffectiveDuration(player, targetId, now);

    public double GetThievingCatchChance(PlayerModel.Player player, string targetId, DateTime now)
        => _thievingSystem.GetCatchChance(player, targetId, now);

    /// <summary>
    /// Lets callers add their own handlers alongside the built-in ones registered in the
    /// constructor. Unregister removes a handler through the same dispatcher.
    /// </summary>
    public void Register<TEvent>(IGameEventHandler<TEvent> handler) where TEvent : IGameEvent
        => _dispatcher.Register(handler);

    public void Unregister<TEvent>(IGameEventHandler<TEvent> handler) where TEvent : IGameEvent
        => _dispatcher.Unregister(handler);

    public void Tick(PlayerModel.Player player, DateTime now)
    {
        // A null player throws before any system runs, so a tick never partly applies.
        ArgumentNullException.ThrowIfNull(player);

        foreach (var system in _systems)
            system.Tick(player, now);

        // Flushing after the loop means the dispatcher is processed only once every system has
        // finished this tick.
        _dispatcher.FlushEvents(player);
        // LastSeenAt is written last, so every system and handler in this tick still reads the
        // previous value.
        player.LastSeenAt = now;
    }
}
