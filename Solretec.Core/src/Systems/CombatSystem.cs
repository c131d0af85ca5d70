using Solretec.Core.Combat;
using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.Core.Systems;

/// <summary>
/// Plays out the fight CombatService.StartCombat set up: every attack due since the last tick, in
/// time order, with kills, loot, hunting contracts, respawns and the player's death.
/// </summary>
public sealed class CombatSystem : IGameSystem
{
    /// <summary>The enemy default; a player at speed 0 attacks this often.</summary>
    private const double BaseAttackIntervalSeconds = 2.4;
    private const string CoinsItemId = "coins";

    /// <summary>Kills of the target monster that complete a hunting contract (the Hunting page).</summary>
    public const int HuntingContractKills = 50;

    // Poison, burn, bleed and coatings: nothing in the content sizes them, so all share these.
    private const int StatusEffectDamagePerTick = 2;
    private static readonly TimeSpan StatusEffectTickInterval = TimeSpan.FromSeconds(3);
    private static readonly TimeSpan StatusEffectDuration = TimeSpan.FromSeconds(15);

    private readonly CombatStatsCalculator _calculator = new();
    private readonly IEnemyDefinitionRepository _enemies;
    private readonly InventoryService _inventory;
    private readonly SkillService _skills;
    private readonly WalletService _wallet;
    private readonly ISpellDefinitionRepository _spells;
    private readonly ISkillCapeDefinitionRepository _skillCapes;
    private readonly AutoEatSystem _autoEat;
    private readonly IMythicWeaponEffectDefinitionRepository _mythicEffects;
    private readonly CombatService _combat;
    private readonly HuntingService _hunting;
    private readonly Random _rng = new();

    public CombatSystem(
        IEnemyDefinitionRepository enemies,
        InventoryService inventory,
        SkillService skills,
        WalletService wallet,
        ISpellDefinitionRepository spells,
        ISkillCapeDefinitionRepository skillCapes,
        AutoEatSystem autoEat,
        IMythicWeaponEffectDefinitionRepository mythicEffects)
    {
        _enemies = enemies;
        _inventory = inventory;
        _skills = skills;
        _wallet = wallet;
        _spells = spells;
        // Kept for the cape's DeathItemLossReduction; no death cost exists yet for it to reduce.
        _skillCapes = skillCapes;
        _autoEat = autoEat;
        _mythicEffects = mythicEffects;
        // Their rules (stopping a fight, the wind-spell fallback, contract renewal) are reused
        // on the same inventory and wallet.
        _combat = new CombatService(enemies, inventory, wallet);
        _hunting = new HuntingService(inventory);
    }

    /// <summary>
    /// Seconds between player attacks: 2.4 s at speed 0, shorter as speed grows (1.2 s at 100).
    /// </summary>
    public static double PlayerAttackIntervalSeconds(int speed)
        => BaseAttackIntervalSeconds * 100.0 / (100.0 + Math.Max(0, speed));

    public void Tick(Player player, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        var combat = player.Combat;
        if (!combat.IsInCombat) return;

        int hitpointsLevel = player.Skills.All.TryGetValue("hitpoints", out var hpSkill) ? hpSkill.Level : 1;
        EffectiveCombatStats effective = _calculator.Calculate(player.CombatStats, hitpointsLevel, now);
        TimeSpan playerInterval = TimeSpan.FromSeconds(PlayerAttackIntervalSeconds(effective.Speed));

        // Each pass plays the earliest due step, so time replayed since the last tick stays in
        // order; the loop ends at now, at an unknown enemy or when the fight ends.
        while (combat.IsInCombat && combat.CurrentEnemyId is { } enemyId && _enemies.GetById(enemyId) is { } enemy)
        {
            if (combat.EnemyRespawnAt is { } respawnAt)
            {
                if (respawnAt > now) return;
                combat.EnemyRespawnAt = null;
                combat.PlayerNextAttackAt = respawnAt + playerInterval;
                combat.EnemyNextAttackAt = respawnAt + TimeSpan.FromSeconds(enemy.AttackSpeedSeconds);
                continue;
            }

            bool playerTurn = combat.PlayerNextAttackAt <= combat.EnemyNextAttackAt;
            DateTime at = playerTurn ? combat.PlayerNextAttackAt : combat.EnemyNextAttackAt;
            if (at > now) return;

            TickEnemyEffects(player, enemy, at);
            if (combat.CurrentEnemyHp > 0 && playerTurn)
            {
                PlayerAttack(player, enemy, effective, at);
                combat.PlayerNextAttackAt += playerInterval;
            }
            else if (combat.CurrentEnemyHp > 0)
            {
                EnemyAttack(player, enemy, effective, at);
                combat.EnemyNextAttackAt += TimeSpan.FromSeconds(enemy.AttackSpeedSeconds);
            }

            if (combat.CurrentEnemyHp <= 0)
            {
                EnemyKilled(player, enemy, at);
            }
            else if (combat.CurrentHealth <= 0)
            {
                player.Events.Add(new PlayerDiedEvent(player.Id, enemy.Id));
                _combat.StopCombat(player);
                // A run that ends in death loses its held loot.
                _combat.DiscardHeldLoot(player);
            }
        }
    }

    private void PlayerAttack(Player player, EnemyDef enemy, EffectiveCombatStats effective, DateTime at)
    {
        var combat = player.Combat;
        string? weaponId = player.Equipment.Slots.GetValueOrDefault(EquipmentSlot.Weapon);
        if (!CombatStyleWeaponRules.Matches(combat.SelectedStyle, weaponId) || EnemyImmunityRules.IsImmune(enemy, combat.SelectedStyle))
            return;

        int power = effective.AttackPower;
        int defenceBonus = enemy.MeleeDefenceBonus;
        double multiplier = 1.0;
        if (combat.SelectedStyle == PlayerCombatStyle.Ranged)
        {
            // Each shot uses one piece of the loaded ammunition; none left, no shot.
            if (player.Equipment.AmmoQuantity <= 0) return;
            player.Equipment.AmmoQuantity--;
            power = effective.RangedAttackPower;
            defenceBonus = enemy.RangedDefenceBonus;
        }
        else if (combat.SelectedStyle == PlayerCombatStyle.Magic)
        {
            // When the selected spell's runes run out, CombatService's rule picks the cheapest
            // affordable wind spell; with none, the cast fails.
            SpellDef? spell = combat.SelectedSpellId is { } spellId ? _spells.GetById(spellId) : null;
            if (spell is null || !spell.RuneCost.All(c => _inventory.HasAtLeast(player, c.ItemId, c.Quantity)))
            {
                if (!_combat.TrySwitchToCheapestAffordableWindSpell(player)) return;
                spell = _spells.GetById(combat.SelectedSpellId!)!;
            }

            foreach (var cost in spell.RuneCost)
                _inventory.RemoveItem(player, cost.ItemId, cost.Quantity);
            power = effective.MagicAttackPower;
            defenceBonus = enemy.MagicDefenceBonus;
            multiplier = spell.DamageMultiplier;
        }

        var mythic = weaponId is null ? null : _mythicEffects.GetByItemId(weaponId);
        int defence = mythic is { IgnoresDefence: true } ? 0 : enemy.DefenceLevel + defenceBonus;
        double triangle = CombatTriangleRules.HitChanceMultiplier(combat.SelectedStyle.ToGroup(), enemy.AttackStyle.ToGroup());
        int strikes = mythic is not null && _rng.NextDouble() < mythic.DoubleStrikeChance ? 2 : 1;
        for (int i = 0; i < strikes; i++)
        {
            if (_rng.NextDouble() >= HitChance(power, defence, triangle)) continue;

            int damage = Math.Max(1, (int)(RollHit(power) * multiplier));
            if (_rng.NextDouble() < effective.CritChance)
                damage = (int)(damage * effective.CritDamage);
            combat.CurrentEnemyHp -= damage;
            player.Events.Add(new DamageDealtEvent(player.Id, enemy.Id, damage));

            if (mythic is not null)
                combat.CurrentHealth = Math.Min(effective.Health, combat.CurrentHealth + (int)(damage * mythic.LifestealPercent));
            ApplyCoating(player, enemy, at);
        }
    }

    private void ApplyCoating(Player player, EnemyDef enemy, DateTime at)
    {
        var coating = player.WeaponCoating;
        if (coating.ItemId is null || coating.ChargesRemaining <= 0) return;

        bool immune = coating.Effect switch
        {
            StatusEffectType.Poisoned => enemy.ImmuneToPoison,
            StatusEffectType.Venomed => enemy.ImmuneToVenom,
            _ => false
        };
        if (!immune)
        {
            player.Combat.EnemyStatusEffects.Add(new EnemyStatusEffect
            {
                Id = Guid.NewGuid().ToString(),
                SourceId = coating.ItemId,
                Type = coating.Effect,
                DamagePerTick = StatusEffectDamagePerTick,
                TickInterval = StatusEffectTickInterval,
                NextTickAt = at + StatusEffectTickInterval,
                ExpiresAt = at + StatusEffectDuration
            });
        }

        // Every hit wears a charge; the coating is gone with the last one.
        if (--coating.ChargesRemaining <= 0)
            coating.ItemId = null;
    }

    private static void TickEnemyEffects(Player player, EnemyDef enemy, DateTime until)
    {
        // Like StatusEffectSystem for the player, but an effect may finish the enemy off.
        foreach (EnemyStatusEffect effect in player.Combat.EnemyStatusEffects)
        {
            while (until >= effect.NextTickAt && effect.NextTickAt < effect.ExpiresAt)
            {
                player.Combat.CurrentEnemyHp -= effect.DamagePerTick;
                player.Events.Add(new DamageDealtEvent(player.Id, enemy.Id, effect.DamagePerTick));
                effect.NextTickAt += effect.TickInterval;
            }
        }

        player.Combat.EnemyStatusEffects.RemoveAll(e => until >= e.ExpiresAt);
    }

    private void EnemyAttack(Player player, EnemyDef enemy, EffectiveCombatStats effective, DateTime at)
    {
        var group = enemy.AttackStyle.ToGroup();
        (int accuracy, int maxHit) = group switch
        {
            CombatStyleGroup.Ranged => (enemy.RangedLevel, enemy.RangedStrength),
            CombatStyleGroup.Magic => (enemy.MagicLevel, enemy.MagicMaxHit),
            _ => (enemy.AttackLevel, enemy.StrengthLevel)
        };
        double triangle = CombatTriangleRules.HitChanceMultiplier(group, player.Combat.SelectedStyle.ToGroup());
        if (_rng.NextDouble() >= HitChance(accuracy, effective.Defense, triangle)) return;

        int damage = RollHit(maxHit);
        player.Combat.CurrentHealth -= damage;
        player.Events.Add(new DamageTakenEvent(player.Id, enemy.Id, damage));

        // A poison-preventing potion keeps poison off until it runs out.
        if (enemy.CanPoison && _rng.NextDouble() < enemy.PoisonChance && player.State.PoisonImmunityUntil <= at)
            Afflict(player, StatusEffectType.Poisoned, enemy.Id, at);
        if (enemy.CanBurn && _rng.NextDouble() < enemy.BurnChance)
            Afflict(player, StatusEffectType.Burning, enemy.Id, at);
        if (enemy.CanBleed && _rng.NextDouble() < enemy.BleedChance)
            Afflict(player, StatusEffectType.Bleeding, enemy.Id, at);

        _autoEat.TryAutoEat(player, effective, at);
    }

    private static void Afflict(Player player, StatusEffectType type, string enemyId, DateTime at)
        => player.StatusEffects.Add(new PlayerStatusEffect
        {
            Id = Guid.NewGuid().ToString(),
            SourceId = enemyId,
            Type = type,
            DamagePerTick = StatusEffectDamagePerTick,
            TickInterval = StatusEffectTickInterval,
            NextTickAt = at + StatusEffectTickInterval,
            ExpiresAt = at + StatusEffectDuration
        });

    private void EnemyKilled(Player player, EnemyDef enemy, DateTime at)
    {
        var combat = player.Combat;
        player.Events.Add(new MonsterKilledEvent(player.Id, enemy.Id));
        _skills.AddExperience(player, StyleSkillId(combat.SelectedStyle), enemy.EffectiveXpReward, at);
        // Whatever the style, Hitpoints gets a third of the kill's XP on top of the style skill's.
        _skills.AddExperience(player, "hitpoints", enemy.EffectiveXpReward / 3, at);

        foreach (DropEntry drop in enemy.AlwaysDrops)
            Deliver(player, drop.ItemId, RollQty(drop), "combat");
        foreach (DropEntry drop in enemy.LootTable)
        {
            if (_rng.NextDouble() < drop.Chance)
                Deliver(player, drop.ItemId, RollQty(drop), "combat");
        }

        // A contract-target kill counts toward the contract and trains Hunting by the style skill's XP.
        if (player.Hunting.TargetEnemyId == enemy.Id)
        {
            _skills.AddExperience(player, "hunting", enemy.EffectiveXpReward, at);
            if (++player.Hunting.KillsInContract >= HuntingContractKills)
                CompleteHuntingContract(player);
        }

        // The next enemy comes from the area's spawn table (the same one without an area) and
        // fights once the killed one's respawn time has passed.
        AreaDef? area = ContentDatabase.Areas.FirstOrDefault(a => a.Id == combat.CurrentAreaId);
        string nextId = PickWeighted(area?.SpawnTable ?? [], e => e.SpawnWeight)?.MobId ?? enemy.Id;
        combat.CurrentEnemyId = nextId;
        combat.CurrentEnemyHp = _enemies.GetById(nextId)?.MaxHp ?? 0;
        combat.EnemyStatusEffects.Clear();
        combat.EnemyRespawnAt = at + TimeSpan.FromSeconds(enemy.RespawnSeconds);
    }

    /// <summary>
    /// Pays a finished contract as HuntingService describes it: gold per area level, one item
    /// drawn by weight from the area's reward pool and the area's guaranteed cloth; then renews
    /// it (paying the bait again) or ends it.
    /// </summary>
    private void CompleteHuntingContract(Player player)
    {
        var hunting = player.Hunting;
        AreaDef? area = ContentDatabase.Areas.FirstOrDefault(a => a.Id == hunting.TargetAreaId);
        if (area is null || hunting.TargetEnemyId is not { } enemyId) return;

        long gold = HuntingService.GoldPerAreaLevel * area.RecommendedCombatLevel;
        Deliver(player, CoinsItemId, (int)gold, "hunting");
        DropEntry? reward = PickWeighted(HuntingService.GetRewardPool(area, _enemies), p => p.weight).drop;
        int rewardQty = reward is null ? 0 : RollQty(reward);
        if (reward is not null)
            Deliver(player, reward.ItemId, rewardQty, "hunting");
        var cloth = HuntingService.GetGuaranteedClothReward(area);
        if (cloth is { } c)
            Deliver(player, c.itemId, c.qty, "hunting");

        hunting.LastRewardAreaId = area.Id;
        hunting.LastRewardGold = gold;
        hunting.LastRewardItemId = reward?.ItemId;
        hunting.LastRewardItemQty = rewardQty;
        hunting.LastGuaranteedItemId = cloth?.itemId;
        hunting.LastGuaranteedItemQty = cloth?.qty ?? 0;
        player.Events.Add(new HuntingContractCompletedEvent(player.Id, area.Id, enemyId));

        if (!hunting.AutoRenew)
        {
            _hunting.StopContract(player);
        }
        else if (!_hunting.StartContract(player, area.Id))
        {
            // No bait for the next round: auto-renew stops the contract.
            _hunting.StopContract(player);
            player.Events.Add(new HuntingAutoRenewStoppedEvent(player.Id, area.Id));
        }
    }

    /// <summary>
    /// Coins become gold; loot goes to the inventory, to the overflow when the bag is full, or to
    /// the dungeon hold's pending loot while one is held.
    /// </summary>
    private void Deliver(Player player, string itemId, int amount, string source)
    {
        if (player.Combat.IsHoldingLoot)
        {
            if (itemId == CoinsItemId)
                player.Combat.PendingGold += amount;
            else
                player.Combat.PendingLoot.Add(new() { ItemId = itemId, Amount = amount });
        }
        else if (itemId == CoinsItemId)
        {
            _wallet.AddGold(player, amount);
            player.Events.Add(new GoldGainedEvent(player.Id, amount, source));
        }
        else if (_inventory.HasSpaceFor(player, itemId))
        {
            _inventory.AddItem(player, itemId, amount);
            player.Events.Add(new ItemGainedEvent(player.Id, itemId, amount, source));
        }
        else
        {
            _inventory.AddToOverflow(player, itemId, amount);
            player.Events.Add(new ItemOverflowedEvent(player.Id, itemId, amount, source));
        }
    }

    private static string StyleSkillId(PlayerCombatStyle style) => style switch
    {
        PlayerCombatStyle.StrengthMelee => "strength",
        PlayerCombatStyle.DefensiveMelee => "defence",
        PlayerCombatStyle.Ranged => "ranged",
        PlayerCombatStyle.Magic => "magic",
        _ => "attack"
    };

    /// <summary>Accuracy against defence, scaled by the combat triangle; equal values give about one half.</summary>
    private static double HitChance(int accuracy, int defence, double triangle)
        => Math.Min(1.0, triangle * (accuracy + 1.0) / (accuracy + defence + 2.0));

    private int RollHit(int maxHit) => _rng.Next(1, Math.Max(1, maxHit) + 1);

    private int RollQty(DropEntry drop) => drop.MinQty == drop.MaxQty ? drop.MinQty : _rng.Next(drop.MinQty, drop.MaxQty + 1);

    private T? PickWeighted<T>(IReadOnlyList<T> entries, Func<T, double> weight)
    {
        double roll = _rng.NextDouble() * entries.Sum(weight);
        foreach (T entry in entries)
        {
            if (roll < weight(entry)) return entry;
            roll -= weight(entry);
        }

        return default;
    }
}
