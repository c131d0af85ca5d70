/*
 * Starts, retargets and stops a player's fight, and keeps all fight state in player.Combat.
 * StartCombat and SwitchEnemy both require a known enemy and a high enough slayer level.
 * StartCombat also computes effective stats so it can schedule the first attacks and refill
 * health. SetCombatStyle swaps in the stored loadout when the style group changes, and it keeps a
 * usable spell selected for magic. Held dungeon loot is handled by DungeonLootHold, using this
 * service's inventory and wallet.
 */
using Solretec.Core.Combat;
using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;
using Solretec.Core.Systems;

namespace Solretec.Core.Services;

public sealed class CombatService
{
    private readonly CombatStatsCalculator _calculator = new();
    private readonly IEnemyDefinitionRepository _enemies;
    private readonly InventoryService _inventory;
    private readonly WalletService _wallet;
    private readonly CombatStyleLoadoutService _loadouts;

    /// <summary>
    /// When a collaborator is omitted, a new default is created here. The default loadout service
    /// gets its own PrayerService and InventoryService, separate from _inventory.
    /// </summary>
    public CombatService(
        IEnemyDefinitionRepository enemies,
        InventoryService? inventory = null,
        WalletService? wallet = null,
        CombatStyleLoadoutService? loadouts = null)
    {
        _enemies = enemies;
        _inventory = inventory ?? new InventoryService();
        _wallet = wallet ?? new WalletService();
        _loadouts = loadouts ?? new CombatStyleLoadoutService(
            new PrayerService(
                new PrayerDefinitionRepository(),
                new ConsumableDefinitionRepository(),
                new InventoryService()));
    }

    public bool StartCombat(Player player, string enemyId, PlayerCombatStyle style, DateTime now, string? areaId = null)
    {
        ArgumentNullException.ThrowIfNull(player);

        var enemy = _enemies.GetById(enemyId);
        if (enemy is null)
        {
            return false;
        }

        if (!MeetsSlayerRequirement(player, enemy))
        {
            return false;
        }

        // A player without a hitpoints skill entry is treated as level 1.
        int hitpointsLevel = player.Skills.All.TryGetValue("hitpoints", out var hpSkill) ? hpSkill.Level : 1;
        EffectiveCombatStats effective = _calculator.Calculate(player.CombatStats, hitpointsLevel, now);

        player.Combat.IsInCombat = true;
        player.Combat.CurrentEnemyId = enemyId;
        player.Combat.CurrentAreaId = areaId;
        player.Combat.CurrentEnemyHp = enemy.MaxHp;
        player.Combat.EnemyStatusEffects.Clear();
        player.Combat.EnemyRespawnAt = null;
        player.Combat.SelectedStyle = style;
        player.Combat.CombatStartedAt = now;
        // Both sides first strike one full interval after now, so no hit lands at the moment
        // combat starts.
        player.Combat.PlayerNextAttackAt = now + TimeSpan.FromSeconds(CombatSystem.PlayerAttackIntervalSeconds(effective.Speed));
        player.Combat.EnemyNextAttackAt = now + TimeSpan.FromSeconds(enemy.AttackSpeedSeconds);

        // Health is refilled only when it is at or below 0, so a player who starts with partial
        // health keeps it.
        if (player.Combat.CurrentHealth <= 0)
        {
            player.Combat.CurrentHealth = effective.Health;
        }

        return true;
    }

    public bool SwitchEnemy(Player player, string enemyId, string? areaId = null)
    {
        ArgumentNullException.ThrowIfNull(player);

        var enemy = _enemies.GetById(enemyId);
        if (enemy is null)
        {
            return false;
        }

        if (!MeetsSlayerRequirement(player, enemy))
        {
            return false;
        }

        // Unlike StartCombat, this leaves attack timers, player health, style and IsInCombat as
        // they are; only the target and its HP and status effects are reset.
        player.Combat.CurrentEnemyId = enemyId;
        player.Combat.CurrentAreaId = areaId;
        player.Combat.CurrentEnemyHp = enemy.MaxHp;
        player.Combat.EnemyStatusEffects.Clear();
        return true;
    }

    public void StopCombat(Player player)
    {
        ArgumentNullException.ThrowIfNull(player);

        // Health, enemy HP and timers stay as they are; StartCombat resets them on the next fight.
        player.Combat.IsInCombat = false;
        player.Combat.CurrentEnemyId = null;
        player.Combat.CurrentAreaId = null;
    }

    public void BeginLootHold(Player player) => DungeonLootHold.Begin(player);

    public void DiscardHeldLoot(Player player) => DungeonLootHold.Discard(player);

    public void ClaimHeldLoot(Player player) => DungeonLootHold.Claim(player, _inventory, _wallet);

    public void SetCombatStyle(Player player, PlayerCombatStyle style)
    {
        ArgumentNullException.ThrowIfNull(player);

        // The loadout is applied only when the group changes, so switching between styles in the
        // same group keeps the current prayers and auto-eat settings. SelectedStyle is set before
        // ApplyGroup runs.
        var oldGroup = player.Combat.SelectedStyle.ToGroup();
        player.Combat.SelectedStyle = style;
        var newGroup = style.ToGroup();

        if (oldGroup != newGroup)
        {
            _loadouts.ApplyGroup(player, newGroup);
        }

        // This runs after ApplyGroup, so the spell restored from the magic loadout is the one that
        // gets validated.
        if (style == PlayerCombatStyle.Magic)
        {
            EnsureSpellSelected(player);
        }
    }

    /// <summary>
    /// Keeps the current spell if it exists, is unlocked and can be paid for. Otherwise it picks
    /// the highest-level unlocked spell the player can afford, then the lowest-level unlocked spell
    /// even if unaffordable, and finally null. For example, with magic 10, spells at levels 1, 5
    /// and 13, and runes only for level 1, it picks the level 1 spell.
    /// </summary>
    private void EnsureSpellSelected(Player player)
    {
        int magicLevel = player.Skills.All.TryGetValue("magic", out var magicSkill) ? magicSkill.Level : 1;
        string? selectedId = player.Combat.SelectedSpellId;
        var selected = selectedId is null ? null : ContentDatabase.Spells.FirstOrDefault(s => s.Id == selectedId);
        if (selected is not null && selected.RequiredLevel <= magicLevel && CanAffordSpell(player, selected))
        {
            return;
        }

        var candidates = ContentDatabase.Spells.Where(s => s.RequiredLevel <= magicLevel).ToList();
        var pick = candidates
            .Where(s => CanAffordSpell(player, s))
            .MaxBy(s => s.RequiredLevel)
            ?? candidates.MinBy(s => s.RequiredLevel);

        player.Combat.SelectedSpellId = pick?.Id;
    }

    private bool CanAffordSpell(Player player, SpellDef spell)
    {
        // A spell with an empty RuneCost always counts as affordable.
        return spell.RuneCost.All(cost => _inventory.HasAtLeast(player, cost.ItemId, cost.Quantity));
    }

    /// <summary>
    /// Picks the lowest-level unlocked, affordable spell whose id starts with "wind_". When there
    /// is none, it returns false and leaves the selection unchanged.
    /// </summary>
    public bool TrySwitchToCheapestAffordableWindSpell(Player player)
    {
        ArgumentNullException.ThrowIfNull(player);

        int magicLevel = player.Skills.All.TryGetValue("magic", out var magicSkill) ? magicSkill.Level : 1;
        var candidate = ContentDatabase.Spells
            .Where(s => s.Id.StartsWith("wind_", StringComparison.Ordinal)
                && s.RequiredLevel <= magicLevel
                && CanAffordSpell(player, s))
            .MinBy(s => s.RequiredLevel);

        if (candidate is null)
        {
            return false;
        }

        player.Combat.SelectedSpellId = candidate.Id;
        return true;
    }

    public static bool MeetsSlayerRequirement(Player player, Content.Models.EnemyDef enemy)
    {
        // A requirement of zero or below skips the check. A missing slayer skill counts as level
        // 1.
        if (enemy.SlayerLevelRequired <= 0)
        {
            return true;
        }

        int slayerLevel = player.Skills.All.TryGetValue("slayer", out var s) ? s.Level : 1;
        return slayerLevel >= enemy.SlayerLevelRequired;
    }

    /// <summary>
    /// The id is stored without checking the level requirement or rune cost.
    /// </summary>
    public void SetSelectedSpell(Player player, string spellId)
    {
        ArgumentNullException.ThrowIfNull(player);
        player.Combat.SelectedSpellId = spellId;
    }
}
